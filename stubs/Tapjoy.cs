// Stand-in for the Tapjoy offerwall SDK (an ad service that is not rebuilt here): it connects by
// itself on the frame after a handler subscribes, as the SDK's auto-connect does; currency is
// earned only when a test raises it.
using System;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		static Action connectSuccess;

		public static bool IsConnected { get; private set; }

		public static event Action OnConnectSuccess
		{
			add
			{
				connectSuccess += value;
				Host.Engine.Later(Connect);
			}
			remove { connectSuccess -= value; }
		}

		public static event Action OnConnectFailure;

		public static event Action<string, int> OnEarnedCurrency;

		static void Connect()
		{
			if (IsConnected) return;
			IsConnected = true;
			connectSuccess?.Invoke();
		}

		/// <summary>A test's own call: the offerwall reports currency earned.</summary>
		public static void EarnCurrency(string currencyName, int amount) { OnEarnedCurrency?.Invoke(currencyName, amount); }

		public static void TrackPurchaseInGooglePlayStore(string skuDetails, string purchaseData, string dataSignature, string campaignId)
		{
			UnityEngine.Debug.Log("Tapjoy tracked purchase: " + skuDetails);
		}
	}

	public class TJPlacement
	{
		readonly string name;
		bool ready;

		TJPlacement(string name) { this.name = name; }

		public static event Action<TJPlacement, string> OnRequestFailure;

		public static TJPlacement CreatePlacement(string placementName) { return new TJPlacement(placementName); }

		public void RequestContent() { ready = true; }

		public bool IsContentReady() { return ready; }

		public bool IsContentAvailable() { return ready; }

		public void ShowContent() { UnityEngine.Debug.Log("Offerwall " + name + " opened"); }
	}
}
