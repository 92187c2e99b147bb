// Stand-in for the local notifications wrapper: logs and keeps the scheduled list until cancelled.
using System.Collections.Generic;
using UnityEngine;

public class LocalNotificationController
{
	public class Notification
	{
		public double fireSeconds;
	}

	/// <summary>
	/// The notifications scheduled and not cancelled.
	/// </summary>
	public static List<Notification> ScheduledNotifications = new List<Notification>();

	public void Initialize()
	{
		Debug.Log("Notifications: initialized");
	}

	public void CreateLocalNotification(int id, string title, string text, double fireSeconds, bool repeat)
	{
		Notification notification = new Notification();
		notification.fireSeconds = fireSeconds;
		ScheduledNotifications.Add(notification);
		Debug.Log("Notifications: scheduled " + id + " \"" + text + "\" in " + fireSeconds + " s");
	}

	public void CancelNotifications()
	{
		ScheduledNotifications.Clear();
		Debug.Log("Notifications: cancelled all");
	}
}
