/*
 * Opens the Android share chooser for a file on disk. The MIME type is picked from the file's
 * extension, and the path is sent as a file URI along with the message and subject. The chooser is
 * started from the application context.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Widget;
using ImageFilter.Droid;

[assembly: Xamarin.Forms.Dependency(typeof(Share))]
namespace ImageFilter.Droid
{
  public class Share : IShare
  {
    readonly Context _context;
    public Share()
    {
      _context = Application.Context;
    }

    public Task Show(string title, string message, string filePath)
    {
      // Takes the text after the last dot and lower-cases it, so "/x/Pic.PNG" gives "png". A path
      // with no dot yields the whole path, which falls to the octet-stream default.
      string extension = filePath.Substring(filePath.LastIndexOf(".") + 1).ToLower();
      string datatype = string.Empty;
      switch (extension)
      {
        case "pdf":
          datatype = "application/pdf";
          break;
        case "png":
          datatype = "image/png";
          break;
        case "jpg":
          datatype = "image/jpg";
          break;
        default:
          datatype = "application/octet-stream";
          break;
      }
      var intent = new Intent(Intent.ActionSend);
      intent.SetType(datatype);
      intent.PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse("file://" + filePath));
      intent.PutExtra(Intent.ExtraText, message ?? string.Empty);
      intent.PutExtra(Intent.ExtraSubject, title ?? string.Empty);
      var chooserIntent = Android.Content.Intent.CreateChooser(intent, title ?? string.Empty);
      chooserIntent.SetFlags(ActivityFlags.GrantReadUriPermission);
      // Starting an activity from the application context rather than an activity requires the
      // NewTask flag.
      chooserIntent.SetFlags(ActivityFlags.NewTask);
      _context.StartActivity(chooserIntent);
      // The returned task is already complete and does not wait for the user's choice.
      return Task.FromResult(true);
    }
  }
}
