/*
 * Shows one temporary notification at a time as a ListView built from a Resources prefab, holding
 * an image and localized text. The static field keeps the current list, and while it exists
 * further calls are ignored.
 */
using UnityEngine;

public class NotificationManager {
	
	private static ListView notification;
	
	public static string resourcePath = "notification";
	public static void setResourcePath (string path) {
		resourcePath = path;
	}
	
	public static string notificationType = "listViewNotification";
	public static void setNotificationType (string type) {
		notificationType = type;
	}
	
	public static void showNotification (string imageName, string textId, float seconds) {
		// Unity's == treats a destroyed object as null, so a new notification is allowed once
		// destroyAfter has removed the previous list.
		if (notification == null) {
			NotificationData data	= new NotificationData();
			// The image is read from resourcePath/images/imageName, e.g.
			// "notification/images/star" with the default path.
			data.image				= Resources.Load(resourcePath + "/images/" + imageName) as Texture2D;
			
			langManager.instance.swapFonts();
			data.text				= langManager.instance.getText("dbox", textId, string.Empty);
			notification			= ListView.createListView(notificationType);
			notification.addElement(data);
			notification.updatePosition();
			notification.destroyListAfter(seconds);
			//play sfx
			if (notification.audio) {notification.audio.Play();}
		}
	}
	
	public class NotificationData {
		public	Texture2D	image;
		public	string		text;
	}
}
