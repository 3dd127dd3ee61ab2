// Stand-in for the phone's local notifications (a device that is not rebuilt here): it keeps the
// scheduled reminders and prints them.
using System.Collections.Generic;
using UnityEngine;

public static class NotificationManager
{
	public static readonly SortedDictionary<int, (long delay, string title, string message)> Scheduled = new SortedDictionary<int, (long, string, string)>();

	public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor,
		bool sound, bool vibrate, bool lights, string bigIcon)
	{
		Scheduled[id] = (delay, title, message);
		Debug.Log("Notification " + id + " in " + delay + " s: " + title + ": " + message);
	}

	public static void CancelNotification(int id) { Scheduled.Remove(id); }
}
