// Stand-in for the Google Mobile Ads SDK's ad request: carries nothing.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
	}
}
