/*
 * Declares a one-method contract, ShowAd, taking no input and returning nothing.
 */
namespace ImageFilter
{
    public interface IAdInterstitial
    {
        void ShowAd();
    }
}
