// Stands in for the Xamarin.Forms Android platform (Xamarin.Forms.Platform.Android): Forms.Init, the
// activity base that loads a Forms Application, Color.ToAndroid, Device's platform services, and what
// renderers do for pages: enable them and send Appearing/Disappearing as they come on and off screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AndroidHost;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            if (IsInitialized)
            {
                return;
            }
            Device.PlatformServices = new PlatformServices();
            Device.Info = new ScreenInfo();
            // The idiom is always Phone here, whatever the screen, while the real Forms.Init picks
            // it from the device's configuration, so a large screen gets Tablet there.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Registrar.RegisterAll(new Type[0]);
            Phone.ListenForDialogs();
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            return new global::Android.Graphics.Color(Channel(self.R), Channel(self.G), Channel(self.B), Channel(self.A));
        }

        private static int Channel(double value) => (int)Math.Round(Math.Clamp(value, 0, 1) * 255);
    }

    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        private Application application;
        private Screens screens;
        private bool started;

        protected void LoadApplication(Application application)
        {
            if (!Forms.IsInitialized)
            {
                throw new InvalidOperationException("Call Forms.Init() before LoadApplication()");
            }
            Application.SetCurrentApplication(application);
            this.application = application;
            screens = new Screens(application);
        }

        // The first start after OnCreate starts the app; a start after OnRestart resumes it.
        protected override void OnStart()
        {
            base.OnStart();
            if (started)
            {
                application?.SendResume();
            }
            else
            {
                application?.SendStart();
            }
            started = application != null;
        }

        protected override void OnResume()
        {
            base.OnResume();
            screens?.Resume();
        }

        protected override void OnStop()
        {
            base.OnStop();
            application?.SendSleep();
        }
    }
}

namespace AndroidHost
{
    // What the renderers do for pages: which pages are on screen, and their Appearing/Disappearing.
    internal sealed class Screens
    {
        private readonly Application app;
        private readonly HashSet<Page> shown = new HashSet<Page>();
        private readonly Dictionary<Page, Page[]> children = new Dictionary<Page, Page[]>();
        private bool live;

        public Screens(Application app)
        {
            this.app = app;
            app.PropertyChanging += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) Hide(app.MainPage); };
            app.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) Show(Top()); };
            app.ModalPushing += (s, e) => Hide(Top());
            app.ModalPushed += (s, e) => Show(e.Modal);
            app.ModalPopped += (s, e) =>
            {
                Hide(e.Modal);
                Show(Top());
            };
        }

        // The activity is in front: its content is attached, so the top page appears.
        public void Resume()
        {
            live = true;
            Show(Top());
        }

        private Page Top()
        {
            var modals = app.NavigationProxy.ModalStack;
            return modals.Count > 0 ? modals[modals.Count - 1] : app.MainPage;
        }

        private static Page[] Current(Page page)
        {
            var pages = page switch
            {
                FlyoutPage flyout => new[] { flyout.Flyout, flyout.Detail },
                IPageContainer<Page> container => new[] { container.CurrentPage },
                _ => new Page[0]
            };
            return pages.Where(p => p != null).ToArray();
        }

        private void Show(Page page)
        {
            lock (shown)
            {
                if (live && page != null && Mark(page))
                {
                    Visit(page, p => p.SendAppearing());
                    // Dialogs the pages asked for before they were on screen come now.
                    Visit(page, p => p.IsPlatformEnabled = true);
                }
            }
        }

        private bool Mark(Page page)
        {
            if (!shown.Add(page))
            {
                return false;
            }
            page.PropertyChanged -= Changed;
            page.PropertyChanged += Changed;
            children[page] = Current(page);
            if (!(page is FlyoutPage) && !(page is IPageContainer<Page>))
            {
                bool menu = page.Parent is FlyoutPage flyout && flyout.Flyout == page;
                Phone.Write($"screen: {page.GetType().Name} \"{page.Title}\"" + (menu ? " (flyout)" : ""));
            }
            foreach (var child in children[page])
            {
                Mark(child);
            }
            return true;
        }

        private static void Visit(Page page, Action<Page> action)
        {
            action(page);
            foreach (var child in Current(page))
            {
                Visit(child, action);
            }
        }

        private void Hide(Page page)
        {
            lock (shown)
            {
                if (page == null || !shown.Remove(page))
                {
                    return;
                }
                foreach (var child in children[page])
                {
                    Hide(child);
                }
                children.Remove(page);
                page.SendDisappearing();
            }
        }

        // A shown container changed its current page (a push or pop, a tab, a flyout's detail).
        private void Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var container = (Page)sender;
            lock (shown)
            {
                if (!shown.Contains(container) || !new[] { "CurrentPage", "Detail", "Flyout" }.Contains(e.PropertyName))
                {
                    return;
                }
                var now = Current(container);
                foreach (var page in children[container].Except(now))
                {
                    Hide(page);
                }
                children[container] = now;
                foreach (var page in now)
                {
                    Show(page);
                }
            }
        }
    }

    internal sealed class PlatformServices : IPlatformServices
    {
        private static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => false;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => Phone.Theme;

        // At once, on the calling thread: there is no UI loop here.
        public void BeginInvokeOnMainThread(Action action) => Phone.Run(action);

        public Ticker CreateTicker() => new TimerTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            // Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption (sp)
            return new double[] { 14, 10, 14, 17, 22, 16, 96, 24, 16, 12 }[(int)size];
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync(cancellationToken) : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();

        /// <summary>
        /// Only writes the address, while Xamarin.Forms on Android starts a view intent for it so
        /// that another app opens the link.
        /// </summary>
        public void OpenUriAction(Uri uri) => Phone.Write("open uri: " + uri);

        public void QuitApplication() => Phone.Write("quit");

        /// <summary>
        /// Every view measures as zero here, since there is no renderer to ask, unlike Android,
        /// where the view's renderer measures its native control within the given constraints.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

        // Calls back after each interval, one call at a time, until the callback returns false.
        public async void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            for (bool again = true; again;)
            {
                await Task.Delay(interval).ConfigureAwait(false);
                again = false;
                Phone.Run(() => again = callback());
            }
        }
    }

    // The frame clock animations run on: a tick every 16 ms while any animation runs.
    internal sealed class TimerTicker : Ticker
    {
        private Timer timer;
        private int busy;

        protected override void EnableTimer()
        {
            timer = new Timer(_ =>
            {
                if (Interlocked.Exchange(ref busy, 1) == 0)
                {
                    Phone.Run(() => SendSignals(-1));
                    busy = 0;
                }
            }, null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    internal sealed class ScreenInfo : DeviceInfo
    {
        /// <summary>
        /// A fixed screen of 1080 by 2340 pixels at a scale of 2.75, which gives about 392.7 by
        /// 850.9 units, whatever the host. Real Forms reads the display's metrics and updates them
        /// when the phone rotates.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 2340);
        public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 2340 / ScalingFactor);
        public override double ScalingFactor => 2.75;
    }

    internal sealed class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// Empty here, so keys from Device.Styles such as BodyStyle or TitleStyle find nothing,
        /// while the Android provider fills them from the theme's text appearances.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// The app's private storage (Forms keeps its image cache there): a folder under the app data folder.
    /// </summary>
    internal sealed class AppStorage : IIsolatedStorageFile
    {
        static readonly string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RadioTvModel", "store");

        static string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
