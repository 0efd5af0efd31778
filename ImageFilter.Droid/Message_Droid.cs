/*
 * Shows IMessage alerts as Android toasts on the application context, registered with the
 * Xamarin.Forms dependency service; the two methods differ only in toast duration.
 */
using Android.App;
using Android.Widget;
using ImageFilter.Droid;

[assembly: Xamarin.Forms.Dependency(typeof(Message_Droid))]
namespace ImageFilter.Droid
{
    public class Message_Droid : IMessage
    {
        public void ShortAlert(string message)
        {
            Toast.MakeText(Application.Context, message, ToastLength.Short).Show();
        }

        public void LongAlert(string message)
        {
            Toast.MakeText(Application.Context, message, ToastLength.Long).Show();
        }
    }
}
