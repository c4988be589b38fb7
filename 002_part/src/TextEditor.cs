using UnityEngine;

public class TextEditor : Singleton<TextEditor> {
	// the host can set the input data + headline and have to provide a callback function
		
		[SerializeField]
		[Space("Objects....")]
		private bool space0;

		public GameObject textEditorGUI;
		public UILabel headlineField; 
		public UILabel textField;
		public GameObject buttonOk;

		private GameObject hostC;
		private string functionC;
		private string inputText;

		

    public override void  Init()
	{
		if (initialized) {
			return;
		}
		
		// instance.initialized is public
		// since last init of the class should set
		// initialized = true from the instances init method
		initialized = true;
	}
	
	// Use this for initialization
	void Awake () {
		
		// init the singleton class
		Init ();
	}

		/// <summary>
		/// The caller gets a reply through SendMessage on host with the method named by function;
		/// write decides whether the OK button appears.
		/// </summary>
		public void openTextEditor (string text, string headline, GameObject host, string function, bool write)
		{
				DebugManager.cBug (this, "openTextEditor");

				// Kept so a close without saving can return the text as it was passed in.
				inputText = text;
				hostC = host;
				functionC = function; 

				textEditorGUI.SetActive (true);
				// Update the EditorScreen, show this text
				headlineField.text = headline; 
				textField.text = text;
				if (write) {
						buttonOk.SetActive (true);
				} else {
						buttonOk.SetActive (false);
				}
    
		}
	
		public void closeWithoutSave ()
		{
				DebugManager.cBug (this, "TextEditor - closeWithoutSave");
				textEditorGUI.SetActive (false);
				// The host always gets a reply, here the original text; with RequireReceiver a
				// missing method logs an error.
				hostC.SendMessage (functionC, inputText, SendMessageOptions.RequireReceiver);
		
		}
	
		public void closeAndSave ()
		{
				DebugManager.cBug (this, "TextEditor - closeAndSave"); 
				textEditorGUI.SetActive (false);
				// Sends whatever the label holds now, so edits made in the view are returned.
				hostC.SendMessage (functionC, textField.text, SendMessageOptions.RequireReceiver);
		}
}
