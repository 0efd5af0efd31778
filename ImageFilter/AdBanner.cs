using Xamarin.Forms;

namespace ImageFilter
{
    /// <summary>
    /// A banner ad; each platform's renderer shows an ad of the given size.
    /// </summary>
    public class AdBanner : View
    {
        public enum Sizes { Standardbanner, Banner, LargeBanner, MediumRectangle, FullBanner, Leaderboard, SmartBanner }

        public Sizes Size { get; set; }
    }
}
