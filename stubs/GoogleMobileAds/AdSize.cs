// Stand-in for the Google Mobile Ads SDK's banner size: width and height only.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public AdSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; private set; }
		public int Height { get; private set; }
	}
}
