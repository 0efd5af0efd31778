/*
 * Contract to show or hide the status bar; ProcessPage hides it.
 */
namespace ImageFilter
{
    public interface IStatusBar
    {
        void ShowStatusBar();
        void HideStatusBar();
    }
}
