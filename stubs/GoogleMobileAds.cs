// Stand-in for Google Mobile Ads (Android.Gms.Ads), which no registry serves here: no ad network is
// reached; each ad prints what it loads and shows.
using System;
using Android.Content;

namespace Android.Gms.Ads
{
    /// <summary>
    /// Sizes here are names without dimensions, and LoadAd prints even with no size or unit id set,
    /// where the Google Mobile Ads SDK throws.
    /// </summary>
    public class AdSize
    {
        readonly string name;
        AdSize(string name) { this.name = name; }

        public static readonly AdSize Banner = new AdSize("BANNER 320x50");
        public static readonly AdSize LargeBanner = new AdSize("LARGE_BANNER 320x100");
        public static readonly AdSize MediumRectangle = new AdSize("MEDIUM_RECTANGLE 300x250");
        public static readonly AdSize FullBanner = new AdSize("FULL_BANNER 468x60");
        public static readonly AdSize Leaderboard = new AdSize("LEADERBOARD 728x90");
        public static readonly AdSize SmartBanner = new AdSize("SMART_BANNER");

        public override string ToString() { return name; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdView : Android.Views.View
    {
        public AdView(Context context) : base(context) { }

        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }

        public void LoadAd(AdRequest request) { Console.WriteLine("ad: banner " + AdSize + " loads " + AdUnitId); }
    }

    public class InterstitialAd
    {
        public InterstitialAd(Context context) { }

        public string AdUnitId { get; set; }

        public void LoadAd(AdRequest request) { Console.WriteLine("ad: interstitial loads " + AdUnitId); }

        public void Show() { Console.WriteLine("ad: interstitial shown " + AdUnitId); }
    }
}
