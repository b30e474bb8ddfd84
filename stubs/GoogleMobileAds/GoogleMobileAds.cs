// Stand-in for Google Mobile Ads (AdMob): a banner view that records whether it is loaded and shown.
namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class BannerView
	{
		public bool loaded { get; private set; }
		public bool shown { get; private set; }
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
		public void LoadAd(AdRequest request) => loaded = shown = true;
		public void Show() => shown = true;
		public void Hide() => shown = false;
	}
}
