// The phone's part: it launches the app's launcher activity as the system does, then plays the user
// from standard input (tap TARGET, back, wait SECONDS) until the activity finishes or the input ends.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Looper = Android.OS.Looper;
using Xamarin.Forms.Platform.Android;

namespace ImageFilter.Example
{
    /// <summary>
    /// Sets EXTERNAL_STORAGE to sdcard under the current directory unless already set, then creates
    /// the launcher activity through Instrumentation and runs each command against it, draining
    /// queued main-thread work after every one.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            if (Environment.GetEnvironmentVariable("EXTERNAL_STORAGE") == null)
                Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", Path.GetFullPath("sdcard"));
            Console.WriteLine("phone: external storage at " + Environment.GetEnvironmentVariable("EXTERNAL_STORAGE"));

            // First throws if no type has MainLauncher set, and the cast below needs that type to
            // derive from FormsAppCompatActivity.
            Type launcher = Assembly.Load("ImageFilter.Droid").GetTypes()
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var activity = (FormsAppCompatActivity)Activator.CreateInstance(launcher);
            new Instrumentation().CallActivityOnCreate(activity, null);

            string line;
            while (!activity.IsFinishing && (line = Console.ReadLine()) != null)
            {
                // At most two parts, so a tap target with spaces stays whole: "tap Pick a photo"
                // gives "tap" and "Pick a photo".
                string[] words = line.Trim().Split(new[] { ' ' }, 2);
                Console.WriteLine("> " + line.Trim());
                switch (words[0])
                {
                    case "tap": activity.Tap(words.Length > 1 ? words[1] : ""); break;
                    case "back": activity.OnBackPressed(); break;
                    case "wait": Looper.Loop(TimeSpan.FromSeconds(double.Parse(words[1], CultureInfo.InvariantCulture))); break;
                    case "": break;
                    default: Console.WriteLine("commands: tap TARGET, back, wait SECONDS"); break;
                }
                // Runs posted work, and any work that it posts in turn, without waiting, so await
                // continuations finish before the next read.
                Looper.Loop(TimeSpan.Zero);
            }
        }
    }
}
