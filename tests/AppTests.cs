/*
 * Drives the Android app end to end through its activity. Each test instance points external
 * storage at a unique temp folder, captures console output as the screen, and creates the
 * activity. Helpers write a 300×200 PNG, answer the image picker through console input, and tap
 * named views. Tests run one at a time because they share the console, the environment and the
 * current application.
 */
using System;
using System.IO;
using System.Threading;
using Android.App;
using Android.OS;
using ImageFilter.Droid;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImageFilter.Tests
{
    /// <summary>Each test launches the app as the phone does and drives it by touch.</summary>
    public class AppTests : IDisposable
    {
        /// <summary>
        /// Collects everything written to the console, which the assertions search for alerts,
        /// toasts, ad events and started intents.
        /// </summary>
        readonly StringWriter screen = new StringWriter();
        /// <summary>
        /// Unique for each test instance, so tests do not see each other's files; it is removed in
        /// Dispose.
        /// </summary>
        readonly string storage = Path.Combine(Path.GetTempPath(), "imagefilter-" + Guid.NewGuid());
        readonly MainActivity activity = new MainActivity();

        // The test host keeps a pool thread blocked on its socket; with few cores the pool then holds
        // back a timer's continuation past the half second the waits below allow.
        static AppTests() { ThreadPool.SetMinThreads(16, 16); }

        /// <summary>
        /// Storage and console are redirected before OnCreate, so the banner load logged at
        /// start-up is captured and saves land in the temp folder.
        /// </summary>
        public AppTests()
        {
            System.Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", storage);
            Console.SetOut(screen);
            new Instrumentation().CallActivityOnCreate(activity, null);
        }

        public void Dispose()
        {
            // Tests that never write a photo leave no folder, hence the check.
            if (Directory.Exists(storage)) Directory.Delete(storage, true);
        }

        /// <summary>
        /// The cast relies on App making a NavigationPage its main page.
        /// </summary>
        static NavigationPage Navigation { get { return (NavigationPage)Xamarin.Forms.Application.Current.MainPage; } }

        static T Find<T>(string name) where T : Element { return Navigation.RootPage.FindByName<T>(name); }

        string Photo()
        {
            Directory.CreateDirectory(storage);
            // A blank 300×200 PNG; its 200-pixel height is what the crop test exceeds with 201.
            string path = Path.Combine(storage, "photo.png");
            using (var bitmap = new SKBitmap(300, 200))
            using (var data = bitmap.Encode(SKEncodedImageFormat.Png, 100))
                File.WriteAllBytes(path, data.ToArray());
            return path;
        }

        void Pick(string answer)
        {
            // The picker reads its answer from console input, so the line is queued before the
            // tap; an empty line acts as a cancelled pick.
            Console.SetIn(new StringReader(answer + "\n"));
            activity.Tap("addimg");
        }

        string PickFilterAndSave()
        {
            Pick(Photo());
            // Chooses filter t5, then the save button, whose name is matched with its casing
            // exactly as written.
            activity.Tap("t5");
            activity.Tap("Save To DIsk");
            // Lets 2.5 seconds of queued work run so the save finishes and its path is stored
            // under the share key.
            Looper.Loop(TimeSpan.FromSeconds(2.5));
            return (string)Xamarin.Forms.Application.Current.Properties["share"];
        }

        [Fact]
        public void Start_shows_home_in_a_navigation_page_and_loads_the_banner()
        {
            Assert.IsType<HomePage>(Navigation.CurrentPage);
            Assert.Contains("ad: banner BANNER 320x50 loads", screen.ToString());
        }

        [Fact]
        public void Picked_photo_is_previewed_at_1000_square_with_the_filter_bar()
        {
            Pick(Photo());

            // A 300×200 pick must come back as a 1000×1000 preview.
            var source = (StreamImageSource)Find<Image>("sel_img").Source;
#pragma warning disable xUnit1031 // the preview's stream is handed back at once; the Looper owns the thread
            using (var preview = SKBitmap.Decode(source.Stream(CancellationToken.None).Result))
#pragma warning restore xUnit1031
                Assert.Equal(new SKSizeI(1000, 1000), preview.Info.Size);
            Assert.True(Find<Grid>("gg").IsVisible && Find<Grid>("g2").IsVisible);
            Assert.False(Find<Image>("add_img").IsVisible);
        }

        [Fact]
        public void Cancelled_pick_alerts_and_brings_back_the_add_image()
        {
            Pick("");

            Assert.Contains("alert: Message: Not Selected [Okay]", screen.ToString());
            Assert.True(Find<Image>("add_img").IsVisible);
            Assert.False(Find<Grid>("gg").IsVisible);
        }

        [Fact]
        public void Filter_shows_its_overlays_and_the_save_bar()
        {
            Pick(Photo());
            activity.Tap("t3");

            Assert.Equal("F30", ((FileImageSource)Find<Image>("f1").Source).File);
            Assert.Equal("F31", ((FileImageSource)Find<Image>("f2").Source).File);
            Assert.True(Find<Grid>("g3").IsVisible);
        }

        [Fact]
        public void Save_writes_the_cropped_screen_and_home_offers_share()
        {
            string path = PickFilterAndSave();

            // The saved JPG goes to an Image Filter folder under the redirected storage and is
            // 720×720, whatever the 300×200 input.
            Assert.Equal(Path.Combine(storage, "Image Filter"), Path.GetDirectoryName(path));
            Assert.Matches(@"^Image\d+\.jpg$", Path.GetFileName(path));
            using (var saved = SKBitmap.Decode(path))
                Assert.Equal(new SKSizeI(720, 720), saved.Info.Size);
            Assert.IsType<HomePage>(Navigation.CurrentPage);
            Assert.Contains("ad: interstitial shown", screen.ToString());
            Assert.Contains("toast: Saved!", screen.ToString());
            Assert.True(Find<Grid>("g4").IsVisible && Find<Image>("g5").IsVisible);
            Assert.False(Find<Grid>("g3").IsVisible);
        }

        [Fact]
        public void Save_without_a_filter_alerts_select_image_first()
        {
            Pick(Photo());
            // Taps the second child of g3 through its first recognizer, with no filter chosen yet.
            var save = (View)Find<Grid>("g3").Children[1];
            ((TapGestureRecognizer)save.GestureRecognizers[0]).SendTapped(save);

            Assert.Contains("alert: Message: Select Image First [OKAY]", screen.ToString());
            // Only the home page stays on the stack, so no page was pushed.
            Assert.Single(Navigation.Navigation.NavigationStack);
        }

        [Fact]
        public void Crop_taller_than_the_image_gives_back_its_input()
        {
            byte[] photo = File.ReadAllBytes(Photo());

            // Asking for height 201 from a 200-pixel-tall image must return the same array
            // instance, not a copy.
            Assert.Same(photo, DependencyService.Get<IMediaService>().GetCrop(photo, 300, 201));
        }

        [Fact]
        public void Share_after_save_starts_a_chooser_for_the_saved_jpg()
        {
            string path = PickFilterAndSave();
            activity.Tap("Share");

            string shown = screen.ToString();
            Assert.Contains("start activity: Intent { act=android.intent.action.CHOOSER flg=0x10000000", shown);
            Assert.Contains("typ=image/jpg", shown);
            Assert.Contains("android.intent.extra.STREAM=file://" + path, shown);
        }

        [Theory]
        [InlineData("/a/b.pdf", "application/pdf")]
        [InlineData("/a/b.PNG", "image/png")]
        [InlineData("/a/b.jpg", "image/jpg")]
        [InlineData("/a/b", "application/octet-stream")]
        public void Share_type_follows_the_extension(string path, string type)
        {
            DependencyService.Get<IShare>().Show("title", "message", path);

            // The trailing space makes the match exact, so image/jpg cannot pass as a prefix of a
            // longer type.
            Assert.Contains("typ=" + type + " ", screen.ToString());
        }

        [Fact]
        public void Start_over_brings_back_the_add_image()
        {
            PickFilterAndSave();
            activity.Tap("g5");

            Assert.True(Find<Image>("add_img").IsVisible);
            Assert.False(Find<Grid>("gg").IsVisible || Find<Grid>("g4").IsVisible || Find<Image>("g5").IsVisible);
        }

        [Fact]
        public void Back_twice_within_two_seconds_closes_the_activity()
        {
            // The first back press only warns with a toast and leaves the activity running.
            activity.OnBackPressed();
            Assert.False(activity.IsFinishing);
            Assert.Contains("toast: Press once again to exit!", screen.ToString());

            // One second is inside the two-second window, so the second press finishes the
            // activity.
            Looper.Loop(TimeSpan.FromSeconds(1));
            activity.OnBackPressed();
            Assert.True(activity.IsFinishing);
        }

        [Fact]
        public void Back_twice_more_than_two_seconds_apart_keeps_the_activity()
        {
            activity.OnBackPressed();
            // 2.5 seconds passes the window, so the next press counts as a first press again.
            Looper.Loop(TimeSpan.FromSeconds(2.5));
            activity.OnBackPressed();

            Assert.False(activity.IsFinishing);
        }
    }
}
