/*
 * Captures the current activity's whole window as PNG bytes. It builds the decor view's drawing
 * cache, compresses the resulting bitmap into a memory stream, and destroys the cache once the
 * bytes are copied out.
 */
using System;
using Android.App;
using Android.Graphics;
using Xamarin.Forms;
using ImageFilter.Droid;

[assembly: Dependency(typeof(ScreenshotManager))]
namespace ImageFilter.Droid
{
  public class ScreenshotManager : IScreenshotManager
  {
    public static Activity Activity { get; set; }

    public byte[] Capture()
    {
        // The static Activity is reset from the Forms context on every call, so any value set
        // earlier is replaced.
        Activity = (MainActivity)Forms.Context;
      if (Activity == null) 
        throw new Exception("You have to set ScreenshotManager.Activity in your Android project");

      var view = Activity.Window.DecorView;
      view.DrawingCacheEnabled = true;
      view.BuildDrawingCache(true);
      var bmp = view.GetDrawingCache(true);
      view.DrawingCacheEnabled = true;

      byte[] bitmapData;

      using (var stream = new System.IO.MemoryStream())
      {
        // PNG is lossless, so Android ignores the quality argument of 0.
        bmp.Compress(Bitmap.CompressFormat.Png, 0, stream);
        bitmapData = stream.ToArray();
      }

      view.DestroyDrawingCache();

      return bitmapData;
    }


  }
}
