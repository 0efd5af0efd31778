using Xamarin.Forms;
using Android.App;
using Android.Views;
using ImageFilter.Droid;

[assembly: Dependency(typeof(StatusBarImplementation))]
namespace ImageFilter.Droid
{
    public class StatusBarImplementation : IStatusBar
    {
        /// <summary>
        /// Holds the window flags from the most recent HideStatusBar call. ShowStatusBar restores
        /// exactly these flags.
        /// </summary>
        private WindowManagerFlags _originalFlags;
        public void HideStatusBar()
        {
            var activity = (Activity)Forms.Context;
            WindowManagerLayoutParams attrs = activity.Window.Attributes;
            // Calling Hide twice in a row records flags that already include Fullscreen, so a
            // later Show would not restore the bar.
            _originalFlags = attrs.Flags;
            attrs.Flags |= WindowManagerFlags.Fullscreen;
            activity.Window.Attributes = attrs;
        }

        public void ShowStatusBar()
        {
            var activity = (Activity)Forms.Context;
            WindowManagerLayoutParams attrs = activity.Window.Attributes;
            // If Show runs before any Hide, the flags field is still its default, so every window
            // flag is cleared.
            attrs.Flags = _originalFlags;
            activity.Window.Attributes = attrs;
        }
    }
}
