/*
 * Holds the share title and message as instance fields and the ad unit ids as constants.
 */
namespace ImageFilter
{
    public class StaticData
    {
        public string ShareTitle = "Box Photo Effect";
        public string ShareMessage = "Boxy Effect by https://store.example/apps/photo-editor";

        public const string AdInterId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        public const string AdbannerId = "YOUR_BANNER_AD_UNIT_ID";

    }
}
