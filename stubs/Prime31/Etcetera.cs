// Stand-in for Prime31's Etcetera plug-in for Android (device dialogs, web view, progress dialog, SMS and mail composers):
// the dialogs are printed to Host.log; the open alert waits in pendingAlert until answerAlert/cancelAlert closes it.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	public class Alert
	{
		public string title, message;
		public string[] buttons;
	}

	// The open alert, or null.
	public static Alert pendingAlert;
	public static string lastWebViewUrl;
	// Title and message of the shown progress dialog, or null when hidden.
	public static string progressDialog;
	public static string lastSmsText;
	// "to / subject / body" of the last mail composer.
	public static string lastEmail;
	public static bool smsAvailable = true;

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		var a = new Alert { title = title, message = message };
		a.buttons = string.IsNullOrEmpty(negativeButton) ? new[] { positiveButton } : new[] { positiveButton, negativeButton };
		pendingAlert = a;
		string line = "[alert] " + title + ": " + message;
		foreach (string b in a.buttons) line += " [" + b + "]";
		Host.log.WriteLine(line);
	}

	// The user presses the button with this text: closes the alert, raises alertButtonClickedEvent.
	public static void answerAlert(string buttonText)
	{
		if (pendingAlert == null) return;
		pendingAlert = null;
		Host.log.WriteLine("[alert answered] " + buttonText);
		EtceteraAndroidManager.raiseAlertButtonClicked(buttonText);
	}

	// The user dismisses the alert (back key): closes it, raises alertCancelledEvent.
	public static void cancelAlert()
	{
		if (pendingAlert == null) return;
		pendingAlert = null;
		Host.log.WriteLine("[alert cancelled]");
		EtceteraAndroidManager.raiseAlertCancelled();
	}

	public static void showWebView(string url)
	{
		lastWebViewUrl = url;
		Host.log.WriteLine("[web view] " + url);
	}

	public static void showProgressDialog(string title, string message)
	{
		progressDialog = title + ": " + message;
		Host.log.WriteLine("[progress] " + progressDialog);
	}

	public static void hideProgressDialog()
	{
		if (progressDialog != null) Host.log.WriteLine("[progress hidden]");
		progressDialog = null;
	}

	public static bool isSMSComposerAvailable()
	{
		return smsAvailable;
	}

	public static void showSMSComposer(string text)
	{
		lastSmsText = text;
		Host.log.WriteLine("[sms] " + text);
	}

	public static void showEmailComposer(string toAddress, string subject, string body, bool isHTML)
	{
		lastEmail = toAddress + " / " + subject + " / " + body;
		Host.log.WriteLine("[mail] " + lastEmail);
	}

	// Closes everything and forgets what was shown (between tests).
	public static void reset()
	{
		pendingAlert = null;
		lastWebViewUrl = progressDialog = lastSmsText = lastEmail = null;
		smsAvailable = true;
	}
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action alertCancelledEvent;
	// Text prompts: the scripts open none, so these are never raised.
	public static event Action<string> promptFinishedWithTextEvent;
	public static event Action promptCancelledEvent;

	internal static void raiseAlertButtonClicked(string button) { alertButtonClickedEvent?.Invoke(button); }
	internal static void raiseAlertCancelled() { alertCancelledEvent?.Invoke(); }
}
