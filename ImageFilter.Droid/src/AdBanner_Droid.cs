/*
 * Renders the shared AdBanner element on Android as an AdMob AdView. When the element is first
 * attached, its Size is mapped to an AdSize, the ad unit is set, an ad request is started, and the
 * view becomes the native control.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Gms.Ads;
using ImageFilter;
using ImageFilter.Droid;

[assembly: ExportRenderer(typeof(AdBanner), typeof(AdBanner_Droid))]

namespace ImageFilter.Droid
{
	public class AdBanner_Droid : ViewRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
		{
			base.OnElementChanged(e);
			// A null old element marks the first attachment, and the AdView is built and loaded
			// only then.
			if (e.OldElement == null)
			{
				var adView = new AdView(this.Context);

				switch (((AdBanner)this.Element).Size)
				{
					case AdBanner.Sizes.Banner:
						adView.AdSize = AdSize.Banner;
						break;
					case AdBanner.Sizes.LargeBanner:
						adView.AdSize = AdSize.LargeBanner;
						break;
					case AdBanner.Sizes.MediumRectangle:
						adView.AdSize = AdSize.MediumRectangle;
						break;
					case AdBanner.Sizes.FullBanner:
						adView.AdSize = AdSize.FullBanner;
						break;
					case AdBanner.Sizes.Leaderboard:
						adView.AdSize = AdSize.Leaderboard;
						break;
					case AdBanner.Sizes.SmartBanner:
						adView.AdSize = AdSize.SmartBanner;
						break;
					// Any Size value not listed above falls back to the standard banner.
					default:
						adView.AdSize = AdSize.Banner;
						break;
				}

				adView.AdUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

				var requestbuilder = new AdRequest.Builder();

				adView.LoadAd(requestbuilder.Build());

				SetNativeControl(adView);
			}
		}
	}
}
