using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

/// <summary>
/// The interstitial ad shown between scenes: loaded ahead, shown only once it is ready.
/// </summary>
public static class AdManager
{
	private const string InterstitialAdUnitId = "interstitial";
	private static IGoogleMobileAdsInterstitialClient _interstitial;

	public static void TryToLoadInterstitial()
	{
		if (_interstitial == null)
		{
			_interstitial = new DummyInterstitialClient();
			_interstitial.CreateInterstitialAd(InterstitialAdUnitId);
		}
		if (!_interstitial.IsLoaded())
			_interstitial.LoadAd(new AdRequest());
	}

	public static void TryToShowInterstitial()
	{
		if (_interstitial != null && _interstitial.IsLoaded())
			_interstitial.ShowInterstitial();
	}
}
