// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android), which no registry
// serves here. The real Xamarin.Forms runs over it: pages are laid out at the screen's size in Forms
// units, renderers are made for the elements that have one, alerts are printed and answered with
// their button, and the phone's touch and back key reach the shown page. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    /// <summary>
    /// Init points Forms at the activity, makes Looper the synchronization context and the
    /// main-thread dispatcher, and registers exported renderers; LoadApplication then shows the
    /// main page and, when it is a NavigationPage, each page pushed or uncovered by a pop, sending
    /// the page that leaves disappearing first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        /// <summary>Screen pixels per Forms unit.</summary>
        const double Density = 2;

        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            SynchronizationContext.SetSynchronizationContext(Looper.MainLooper);
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) }, default(InitializationFlags));
            MessagingCenter.Unsubscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine("alert: " + alert.Title + ": " + alert.Message + " [" + alert.Cancel + "]");
                alert.SetResult(false);
            });
        }

        internal static Size ScreenSize
        {
            get
            {
                var decor = ((Activity)Context).Window.DecorView;
                // Density is fixed at 2, so the 720x1280 decor view is 360x640 units; Forms on
                // Android uses the device's density.
                return new Size(decor.Width / Density, decor.Height / Density);
            }
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() { return new ResourceDictionary(); }
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired { get { return false; } }
            public OSAppTheme RequestedTheme { get { return OSAppTheme.Light; } }
            public string RuntimePlatform { get { return Device.Android; } }

            public void BeginInvokeOnMainThread(Action action) { Looper.MainLooper.Post(state => action(), null); }
            public Assembly[] GetAssemblies() { return AppDomain.CurrentDomain.GetAssemblies(); }
            /// <summary>
            /// Every NamedSize gives 14 here; Forms on Android gives each its own size.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) { return 14; }
            public Color GetNamedColor(string name) { return Color.Default; }
            /// <summary>
            /// Native views measure as zero; Forms on Android measures the platform view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) { return new SizeRequest(Size.Zero); }

            /// <summary>
            /// This and the next seven methods throw NotSupportedException, where Forms on Android
            /// provides tickers, hashing, downloads, storage, opening links and timers.
            /// </summary>
            public Ticker CreateTicker() { throw new NotSupportedException(); }
            public string GetHash(string input) { throw new NotSupportedException(); }
            public string GetMD5Hash(string input) { throw new NotSupportedException(); }
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) { throw new NotSupportedException(); }
            public IIsolatedStorageFile GetUserStoreForApplication() { throw new NotSupportedException(); }
            public void OpenUriAction(Uri uri) { throw new NotSupportedException(); }
            public void StartTimer(TimeSpan interval, Func<bool> callback) { throw new NotSupportedException(); }
            public void QuitApplication() { throw new NotSupportedException(); }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        Application application;
        readonly HashSet<Element> rendered = new HashSet<Element>();

        Page CurrentPage
        {
            get { return (application.MainPage as NavigationPage)?.CurrentPage ?? application.MainPage; }
        }

        /// <summary>
        /// Only a NavigationPage that is MainPage at this call is followed; setting MainPage later
        /// shows nothing new, unlike Forms on Android.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            this.application = application;
            var navigation = application.MainPage as NavigationPage;
            if (navigation != null)
            {
                navigation.Pushed += (sender, e) =>
                {
                    var stack = navigation.Navigation.NavigationStack;
                    stack[stack.Count - 2].SendDisappearing();
                    Show(e.Page);
                };
                navigation.Popped += (sender, e) => { e.Page.SendDisappearing(); Show(navigation.CurrentPage); };
            }
            Show(application.MainPage);
        }

        /// <summary>Lays the page out at the screen's size, renders its elements and sends it appearing.</summary>
        void Show(Page page)
        {
            foreach (var element in Descendants(page))
            {
                var visual = element as VisualElement;
                if (visual != null) visual.IsPlatformEnabled = true;
                if (rendered.Add(element))
                    (Registrar.Registered.GetHandlerForObject<IRegisterable>(element) as ViewRenderer)?.SetElement(visual);
            }
            page.Layout(new Rectangle(Point.Zero, Forms.ScreenSize));
            page.SendAppearing();
        }

        static IEnumerable<Element> Descendants(Element element)
        {
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var descendant in Descendants(child))
                    yield return descendant;
        }

        public override void OnBackPressed()
        {
            if (!application.MainPage.SendBackButtonPressed())
                base.OnBackPressed();
        }

        /// <summary>
        /// The touch: taps the shown element named by its x:Name, image file or label text, which
        /// fires the nearest tap recognizer up its parents.
        /// </summary>
        public void Tap(string target)
        {
            foreach (var view in Descendants(CurrentPage).OfType<View>().Where(v => IsShown(v) && Names(v, target)))
            {
                for (Element element = view; element != null; element = element.Parent)
                {
                    var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (tap != null)
                    {
                        tap.SendTapped((View)element);
                        return;
                    }
                }
            }
            Console.WriteLine("tap: nothing to tap at " + target);
        }

        static bool IsShown(VisualElement view)
        {
            for (Element element = view; element != null; element = element.Parent)
                if (element is VisualElement && !((VisualElement)element).IsVisible) return false;
            return true;
        }

        static bool Names(View view, string target)
        {
            return view.StyleId == target
                || ((view as Image)?.Source as FileImageSource)?.File == target
                || (view as Label)?.Text == target;
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class ViewRenderer : IRegisterable
    {
        protected Context Context { get { return Forms.Context; } }
        public View Element { get; private set; }
        public global::Android.Views.View Control { get; private set; }

        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (View)element;
            OnElementChanged(new ElementChangedEventArgs<View>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<View> e) { }

        protected void SetNativeControl(global::Android.Views.View control) { Control = control; }
    }
}
