/*
 * Wraps one Android interstitial ad and registers it with the Xamarin.Forms dependency service.
 * The constructor sets the unit id and loads the first ad, and each ShowAd call displays the
 * current ad and then requests a replacement.
 */
using Android.App;
using Android.Gms.Ads;
using ImageFilter.Droid;

[assembly: Xamarin.Forms.Dependency(typeof(AdInterstitial_Droid))]
namespace ImageFilter.Droid
{
    public class AdInterstitial_Droid : IAdInterstitial
    {
        InterstitialAd interstitialAd;

        public AdInterstitial_Droid()
        {
            interstitialAd = new InterstitialAd(Application.Context);
            interstitialAd.AdUnitId = StaticData.AdInterId;
            LoadAd();
        }

        /// <summary>
        /// Each call sends a fresh default request.
        /// </summary>
        void LoadAd()
        {
            var requestbuilder = new AdRequest.Builder();
            interstitialAd.LoadAd(requestbuilder.Build());
        }

        /// <summary>
        /// Shows the loaded ad and loads the next one.
        /// </summary>
        public void ShowAd()
        {
            interstitialAd.Show();
            LoadAd();
        }
    }
}
