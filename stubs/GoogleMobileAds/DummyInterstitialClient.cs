// Stand-in for the Google Mobile Ads SDK's interstitial client: no network; LoadAd makes an ad ready, ShowInterstitial logs it.
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
	internal class DummyInterstitialClient : IGoogleMobileAdsInterstitialClient
	{
		private string _adUnitId;
		private bool _isLoaded;

		public void CreateInterstitialAd(string adUnitId) { _adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) { _isLoaded = true; }
		public bool IsLoaded() { return _isLoaded; }
		public void DestroyInterstitial() { }
		public void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey) { }

		public void ShowInterstitial()
		{
			Debug.Log("Interstitial ad shown: " + _adUnitId);
			_isLoaded = false;
		}
	}
}
