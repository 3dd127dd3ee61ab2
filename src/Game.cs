/*
 * Holds the shared manager references and sets the app up once. Initialize is guarded so that
 * later calls do nothing and return false. On its first call it keeps the screen awake, caps the
 * frame rate, reschedules reminder notifications and creates one GameObject per manager, which the
 * rest of the game reaches through these static fields.
 */
using UnityEngine;

public static class Game {

	public static SoundManager _soundManager = null;
	public static SaveManager _saveManager;
	public static SocialManager _socialManager;
	public static AdsManager _adsManager;
	public static PaymentsManager _paymentsManager;
	public static MenuManager.MenuScreen _menuScreen;

	/// <summary>
	/// Set by the debug panel itself when it starts, not by Initialize.
	/// </summary>
	public static DebugPanel _debugPanel;

	private static bool _initialized = false;

	public static bool Initialize()
	{
		if(_initialized)
		{
			return false;
		}

		_initialized = true;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 60;

		ResetNotifications();

		_soundManager = new GameObject("SoundManager").AddComponent<SoundManager>();
		_saveManager = new GameObject("SaveManager").AddComponent<SaveManager>();
		_socialManager = new GameObject("SocialManager").AddComponent<SocialManager>();
		_adsManager = new GameObject("AdsManager").AddComponent<AdsManager>();
		_paymentsManager = new GameObject("PaymentsManager").AddComponent<PaymentsManager>();

		_menuScreen = MenuManager.MenuScreen.MAINMENU;

		return true;
	}

	public static void ResetNotifications()
	{
		// Clears ids 0 to 2 before the same three ids are scheduled again below.
		NotificationManager.CancelNotification(0);
		NotificationManager.CancelNotification(1);
		NotificationManager.CancelNotification(2);

		// The products are the seconds in 1, 5 and 15 days: 86400, 432000 and 1296000.
		long[] delays = new long[]{24*60*60, 5*24*60*60, 15*24*60*60};

		string[] messages = new string[]{
			"Hey, Come Back! I need to get fit!",
			"Hey, You haven't helped me in a while, I'm getting fat!",
			"Wanna hit the gym? I'm waiting for you!"
		};

		Color32 color = new Color32(0xff, 0xff, 0xff, 0xff);

		// Integer Random.Range excludes its upper bound, so i is 0, 1 or 2.
		int i = Random.Range(0, 3);

		// Each case is a rotation of the message list, so every message is sent once and only its
		// delay changes; case 1 sends message 1 after one day, message 2 after five and message 0
		// after fifteen.
		switch(i)
		{
			case 0:
				NotificationManager.SendNotification(0, delays[0], "Fit the Fat", messages[0], color,
				true, true, true, "app_icon");
				NotificationManager.SendNotification(1, delays[1], "Fit the Fat", messages[1], color,
				true, true, true, "app_icon");
				NotificationManager.SendNotification(2, delays[2], "Fit the Fat", messages[2], color,
				true, true, true, "app_icon");
				break;
			case 1:
				NotificationManager.SendNotification(0, delays[0], "Fit the Fat", messages[1], color,
				true, true, true, "app_icon");
				NotificationManager.SendNotification(1, delays[1], "Fit the Fat", messages[2], color,
				true, true, true, "app_icon");
				NotificationManager.SendNotification(2, delays[2], "Fit the Fat", messages[0], color,
				true, true, true, "app_icon");
				break;
			default:
				NotificationManager.SendNotification(0, delays[0], "Fit the Fat", messages[2], color,
				true, true, true, "app_icon");
				NotificationManager.SendNotification(1, delays[1], "Fit the Fat", messages[0], color,
				true, true, true, "app_icon");
				NotificationManager.SendNotification(2, delays[2], "Fit the Fat", messages[1], color,
				true, true, true, "app_icon");
				break;
		}
	}
}
