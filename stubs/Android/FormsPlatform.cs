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

    /// <summary>The activity a Forms app derives its MainActivity from.</summary>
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

        protected override void OnStart()
        {
            base.OnStart();
            if (application == null)
            {
                return;
            }
            if (started)
            {
                application.SendResume();
            }
            else
            {
                started = true;
                application.SendStart();
            }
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
    /// <summary>What the renderers do for pages: which pages are on screen, and their Appearing/Disappearing.</summary>
    internal sealed class Screens
    {
        private readonly Application app;
        private readonly HashSet<Page> shown = new HashSet<Page>();
        private readonly HashSet<Page> hooked = new HashSet<Page>();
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

        /// <summary>The activity is in front: its content is attached, so the top page appears.</summary>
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
                    Appear(page);
                }
            }
        }

        private bool Mark(Page page)
        {
            if (!shown.Add(page))
            {
                return false;
            }
            if (hooked.Add(page))
            {
                page.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == "CurrentPage" || e.PropertyName == "Detail" || e.PropertyName == "Flyout")
                    {
                        Sync(page);
                    }
                };
            }
            children[page] = Current(page);
            if (!(page is FlyoutPage) && !(page is IPageContainer<Page>))
            {
                bool menu = page.Parent is FlyoutPage flyout && flyout.Flyout == page;
                Phone.Write($"screen: {page.GetType().Name} \"{page.Title}\"" + (menu ? " (flyout)" : ""));
            }
            // Dialogs the page asked for before it was shown come now.
            page.IsPlatformEnabled = true;
            foreach (var child in children[page])
            {
                Mark(child);
            }
            return true;
        }

        private static void Appear(Page page)
        {
            page.SendAppearing();
            foreach (var child in Current(page))
            {
                Appear(child);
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

        private void Sync(Page container)
        {
            lock (shown)
            {
                if (!shown.Contains(container))
                {
                    return;
                }
                var before = children[container];
                var now = Current(container);
                children[container] = now;
                foreach (var page in before.Except(now))
                {
                    Hide(page);
                }
                foreach (var page in now.Except(before))
                {
                    Show(page);
                }
            }
        }
    }

    internal sealed class PlatformServices : IPlatformServices
    {
        private static readonly HttpClient http = new HttpClient();
        private static readonly HashSet<Timer> timers = new HashSet<Timer>();

        public bool IsInvokeRequired => false;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <summary>Runs the action at once on the calling thread (there is no UI loop here).</summary>
        public void BeginInvokeOnMainThread(Action action) => Phone.Run(action);

        public Ticker CreateTicker() => new TimerTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            bool input = typeof(Entry).IsAssignableFrom(targetElementType) || typeof(Editor).IsAssignableFrom(targetElementType);
            return size switch
            {
                NamedSize.Micro => 10,
                NamedSize.Small => 14,
                NamedSize.Medium => 17,
                NamedSize.Large => 22,
                NamedSize.Body => 16,
                NamedSize.Caption => 12,
                NamedSize.Header => 96,
                NamedSize.Title => 24,
                NamedSize.Subtitle => 16,
                _ => input ? 18 : 14
            };
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync(cancellationToken) : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("No isolated storage on this phone stand-in");

        public void OpenUriAction(Uri uri) => Phone.Write("open uri: " + uri);

        public void QuitApplication() => Phone.Write("quit");

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

        /// <summary>Calls back after each interval, one call at a time, until the callback returns false.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                bool again = false;
                Phone.Run(() => again = callback());
                lock (timers)
                {
                    if (again)
                    {
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    }
                    else
                    {
                        timers.Remove(timer);
                        timer.Dispose();
                    }
                }
            });
            lock (timers)
            {
                timers.Add(timer);
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            }
        }
    }

    /// <summary>The frame clock animations run on: a tick every 16 ms while any animation runs.</summary>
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
        public override Size PixelScreenSize => new Size(1080, 2340);
        public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 2340 / ScalingFactor);
        public override double ScalingFactor => 2.75;
    }

    internal sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
