// Stand-in for the Heyzap ads SDK (an ad service that is not rebuilt here): a rewarded video is
// loaded by Fetch on the next frame and used up by Show; an interstitial shows and
// is closed on the next frame.
using System;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start(string publisherId, int flags) { UnityEngine.Debug.Log("Heyzap started"); }

		/// <summary>No ad stays open, so the back key is never taken.</summary>
		public static bool OnBackPressed() { return false; }
	}

	public static class HZInterstitialAd
	{
		static Action<string, string> listener = delegate { };

		public static void SetDisplayListener(Action<string, string> displayListener) { listener = displayListener; }

		/// <summary>The ad shows, and is closed on the next frame.</summary>
		public static void Show()
		{
			listener("show", null);
			Host.Engine.Later(() => listener("hide", null));
		}
	}

	public static class HZIncentivizedAd
	{
		static Action<string, string> listener = delegate { };
		static bool loaded;

		public static void SetDisplayListener(Action<string, string> displayListener) { listener = displayListener; }

		public static bool IsAvailable() { return loaded; }

		/// <summary>The ad loads at the start of the next frame.</summary>
		public static void Fetch()
		{
			Host.Engine.Later(() =>
			{
				loaded = true;
				listener("available", null);
			});
		}

		public static void Show()
		{
			loaded = false;
			listener("show", null);
			listener("incentivized_result_complete", null);
			listener("hide", null);
		}
	}
}
