// Stand-in for the Google Mobile Ads SDK's banner size: the banner client interface names it; nothing here shows banners.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
	}
}
