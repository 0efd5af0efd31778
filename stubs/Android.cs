// Stand-in for Mono.Android, which no registry serves here: the members the app calls, on a phone
// of 720x1280 px whose renderer draws nothing. Pixels are SkiaSharp's; what the phone shows the
// user (toasts, started activities) is printed as one line.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using SkiaSharp;

namespace Android.App
{
    /// <summary>
    /// Imitates the Android classes the app touches: Instrumentation runs an activity's OnCreate,
    /// back and Finish set IsFinishing for the phone to poll, and the one Looper queue, shared by
    /// all posts, is drained only by Loop.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Context
    {
        public Window Window { get; } = new Window();
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        internal void PerformCreate(Bundle bundle) { OnCreate(bundle); }

        public virtual void OnBackPressed() { Finish(); }

        public virtual void Finish()
        {
            // Only the flag is set; Android's finish also goes on to pause and destroy the
            // activity, and no such callback runs here.
            IsFinishing = true;
            Console.WriteLine("activity: finished");
        }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();

        public override void StartActivity(Intent intent)
        {
            // Android throws an AndroidRuntimeException here; this stub throws
            // InvalidOperationException.
            if ((intent.Flags & ActivityFlags.NewTask) == 0)
                throw new InvalidOperationException("Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag.");
            base.StartActivity(intent);
        }
    }

    /// <summary>The system's hand on an activity: the phone launches activities through it.</summary>
    public class Instrumentation
    {
        public void CallActivityOnCreate(Activity activity, Bundle icicle) { activity.PerformCreate(icicle); }
    }
}

namespace Android.Content
{
    public class Context
    {
        public virtual void StartActivity(Intent intent) { Console.WriteLine("start activity: " + intent); }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        NewTask = 0x10000000
    }

    public class Intent
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        public Intent(string action) { Action = action; }

        public string Action { get; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public IDictionary<string, object> Extras { get; } = new Dictionary<string, object>();

        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent PutExtra(string name, object value) { Extras[name] = value; return this; }

        public static Intent CreateChooser(Intent target, string title)
        {
            return new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);
        }

        public override string ToString()
        {
            // Android's toString shows only "(has extras)" and drops flg when no flag is set; this
            // one always shows flg and lists each extra as key=value.
            return "Intent { act=" + Action + (Type == null ? "" : " typ=" + Type) + " flg=0x" + ((int)Flags).ToString("x")
                + " (" + string.Join(", ", Extras.Select(e => e.Key + "=" + e.Value)) + ") }";
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) { return new Uri(uriString); }
        public override string ToString() { return text; }
    }
}

namespace Android.OS
{
    public class Bundle { }

    public static class Environment
    {
        /// <summary>As on Android, the path comes from the EXTERNAL_STORAGE variable.</summary>
        public static Java.IO.File ExternalStorageDirectory
        {
            get { return new Java.IO.File(System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE")); }
        }
    }

    /// <summary>
    /// The main thread's queue: work posted to the UI thread (await continuations, Forms'
    /// BeginInvokeOnMainThread) waits here until the phone lets time pass with Loop.
    /// </summary>
    public sealed class Looper : SynchronizationContext
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        public static Looper MainLooper { get; } = new Looper();

        public override void Post(SendOrPostCallback d, object state) { queue.Add(() => d(state)); }

        /// <summary>Runs the posted work on the calling thread for the given time.</summary>
        public static void Loop(TimeSpan time)
        {
            // Android's Looper.loop has no time limit and runs until the looper quits. Here work
            // posted while looping runs too, and a zero time runs what is queued without waiting.
            DateTime end = DateTime.UtcNow + time;
            Action work;
            while (queue.TryTake(out work, end > DateTime.UtcNow ? end - DateTime.UtcNow : TimeSpan.Zero))
                work();
        }
    }
}

namespace Java.IO
{
    public class File
    {
        readonly string path;
        public File(string path) { this.path = path; }
        public string AbsolutePath { get { return System.IO.Path.GetFullPath(path); } }
    }
}

namespace Android.Views
{
    public class View
    {
        Bitmap cache;

        public View(Context context) { }

        internal View(int width, int height) { Width = width; Height = height; }

        public int Width { get; }
        public int Height { get; }
        public bool DrawingCacheEnabled { get; set; }

        /// <summary>The renderer draws nothing, so the cache is a blank bitmap of the view's size.</summary>
        public void BuildDrawingCache(bool autoScale) { cache = Bitmap.CreateBitmap(Width, Height); }

        public Bitmap GetDrawingCache(bool autoScale)
        {
            if (cache == null && DrawingCacheEnabled) BuildDrawingCache(autoScale);
            return cache;
        }

        public void DestroyDrawingCache() { cache = null; }
    }

    public class Window
    {
        public View DecorView { get; } = new View(720, 1280);
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
    }

    public class WindowManagerLayoutParams
    {
        public WindowManagerFlags Flags { get; set; }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Fullscreen = 0x400
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short, Long }

    public class Toast
    {
        readonly string text;
        Toast(string text) { this.text = text; }

        /// <summary>
        /// Context and duration are ignored.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(text); }

        public void Show() { Console.WriteLine("toast: " + text); }
    }
}

namespace Android.Graphics
{
    public class Bitmap
    {
        public enum CompressFormat { Jpeg, Png, Webp }

        SKBitmap pixels;

        Bitmap(SKBitmap pixels) { this.pixels = pixels; }

        internal static Bitmap From(SKBitmap pixels) { return pixels == null ? null : new Bitmap(pixels); }

        public int Width { get { return pixels.Width; } }
        public int Height { get { return pixels.Height; } }

        internal static Bitmap CreateBitmap(int width, int height) { return new Bitmap(new SKBitmap(width, height)); }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height)
        {
            if (x < 0 || y < 0 || width <= 0 || height <= 0 || x + width > source.Width || y + height > source.Height)
                throw new ArgumentException("x, y, width and height must lie within the source bitmap");
            using (var subset = new SKBitmap())
            {
                source.pixels.ExtractSubset(subset, SKRectI.Create(x, y, width, height));
                return new Bitmap(subset.Copy());
            }
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (dstWidth <= 0 || dstHeight <= 0)
                throw new ArgumentException("width and height must be > 0");
            return new Bitmap(src.pixels.Resize(src.pixels.Info.WithSize(dstWidth, dstHeight), filter ? SKFilterQuality.Medium : SKFilterQuality.None));
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            var encoded = format == CompressFormat.Png ? SKEncodedImageFormat.Png : format == CompressFormat.Jpeg ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Webp;
            using (SKData data = pixels.Encode(encoded, quality))
                data.SaveTo(stream);
            // A fixed true, where Android's Compress reports whether the write succeeded.
            return true;
        }

        public void Recycle() { pixels.Dispose(); }
    }

    public class BitmapFactory
    {
        public class Options
        {
            public bool InPurgeable { get; set; }
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            return Bitmap.From(SKBitmap.Decode(new MemoryStream(data, offset, length)));
        }

        public static Bitmap DecodeFile(string pathName, Options opts) { return Bitmap.From(SKBitmap.Decode(pathName)); }
    }
}
