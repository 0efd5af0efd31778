/*
 * Android launcher activity that initialises Xamarin.Forms with itself and the saved state, and
 * only then builds and loads the shared App.
 */
using Android.App;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace ImageFilter.Droid
{
    [Activity(Label = "Image Filter", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App());
        }
    }
}
