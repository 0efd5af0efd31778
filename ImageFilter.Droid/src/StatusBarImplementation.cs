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
        /// Holds the window flags from the most recent HideStatusBar call. ShowStatusBar brings these
        /// flags back and clears Fullscreen.
        /// </summary>
        private WindowManagerFlags _originalFlags;
        public void HideStatusBar()
        {
            var activity = (Activity)Forms.Context;
            WindowManagerLayoutParams attrs = activity.Window.Attributes;
            _originalFlags = attrs.Flags;
            attrs.Flags |= WindowManagerFlags.Fullscreen;
            activity.Window.Attributes = attrs;
        }

        public void ShowStatusBar()
        {
            var activity = (Activity)Forms.Context;
            WindowManagerLayoutParams attrs = activity.Window.Attributes;
            // The window's current flags are kept, so a Show before any Hide clears nothing else.
            attrs.Flags = (attrs.Flags | _originalFlags) & ~WindowManagerFlags.Fullscreen;
            activity.Window.Attributes = attrs;
        }
    }
}
