// Stands in for the phone and its user: starts an app's launcher activity as Android does, answers the
// app's dialogs with the answers a caller queued (else cancels them, as the back key would), and writes
// each screen shown and each dialog to stdout.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AndroidHost
{
    public static partial class Phone
    {
        private static readonly object gate = new object();
        private static readonly List<string> lines = new List<string>();
        private static readonly Queue<Action<string>> waiting = new Queue<Action<string>>();

        // Answers for the next dialogs, oldest first: for an alert "yes"/"no" or a button's text, for an
        // action sheet a button's text, for a prompt the text typed (the cancel button's text cancels).
        public static ConcurrentQueue<string> Answers { get; } = new ConcurrentQueue<string>();

        // When true, a dialog with no queued answer waits for the next Answer() instead of being cancelled.
        public static bool WaitForAnswers { get; set; }

        public static Activity Activity { get; private set; }

        // Every line written to stdout, without the "[phone] " prefix.
        public static string[] Lines
        {
            get { lock (lines) return lines.ToArray(); }
        }

        // Starts the activity marked [Activity(MainLauncher = true)]: OnCreate, OnStart, OnResume.
        public static Activity Start(Assembly appAssembly)
        {
            SetSystemLanguage();
            var type = appAssembly.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t)
                && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("No [Activity(MainLauncher = true)] in " + appAssembly.GetName().Name);
            Activity = (Activity)Activator.CreateInstance(type);
            Run(() =>
            {
                Activity.PerformCreate(null);
                Activity.PerformStart();
                Activity.PerformResume();
            });
            if (PrintScreens)
            {
                StartPrintingScreens();
            }
            return Activity;
        }

        // A phone always has a language: LC_ALL's or LANG's (de_DE.UTF-8 gives de-DE), else en-US.
        private static void SetSystemLanguage()
        {
            if (!CultureInfo.CurrentUICulture.Equals(CultureInfo.InvariantCulture))
            {
                return;
            }
            var name = (Environment.GetEnvironmentVariable("LC_ALL") ?? Environment.GetEnvironmentVariable("LANG") ?? "")
                .Split('.', '@')[0].Replace('_', '-');
            CultureInfo culture;
            try
            {
                culture = name.Length < 2 || name == "POSIX" ? new CultureInfo("en-US") : new CultureInfo(name);
            }
            catch (CultureNotFoundException)
            {
                culture = new CultureInfo("en-US");
            }
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = culture;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = culture;
        }

        private static OSAppTheme theme = OSAppTheme.Light;

        // The phone's light or dark mode; a change reaches the running app as the system's theme change.
        public static OSAppTheme Theme
        {
            get => theme;
            set
            {
                theme = value;
                Xamarin.Forms.Application.Current?.TriggerThemeChanged(new AppThemeChangedEventArgs(value));
            }
        }

        // The home key, and coming back to the app.
        public static void Background() => Run(() =>
        {
            Activity.PerformPause();
            Activity.PerformStop();
        });

        public static void Foreground() => Run(() =>
        {
            Activity.PerformRestart();
            Activity.PerformStart();
            Activity.PerformResume();
        });

        // The back key: the top page handles it, else a modal closes, else the app goes to the background.
        public static bool Back()
        {
            var handled = true;
            Run(() =>
            {
                var navigation = Xamarin.Forms.Application.Current.NavigationProxy;
                var top = navigation.ModalStack.LastOrDefault() ?? Xamarin.Forms.Application.Current.MainPage;
                if (top.SendBackButtonPressed())
                {
                    return;
                }
                if (navigation.ModalStack.Count > 0)
                {
                    navigation.PopModalAsync();
                    return;
                }
                Background();
                handled = false;
            });
            return handled;
        }

        // Answers the dialog waiting for an answer, else queues the answer for the next dialog.
        public static void Answer(string text)
        {
            Action<string> reply = null;
            lock (gate)
            {
                if (!waiting.TryDequeue(out reply))
                {
                    Answers.Enqueue(text);
                }
            }
            reply?.Invoke(text);
        }

        // No more answers will come: dialogs waiting, and later ones, are cancelled.
        public static void EndInput()
        {
            Action<string>[] rest;
            lock (gate)
            {
                WaitForAnswers = false;
                rest = waiting.ToArray();
                waiting.Clear();
            }
            foreach (var reply in rest)
            {
                reply(null);
            }
        }

        internal static void Write(string line)
        {
            lock (lines)
            {
                lines.Add(line);
                Console.WriteLine("[phone] " + line);
            }
        }

        // Runs app code from the phone's side; what would crash the app is written instead.
        // Work for the main thread: one piece at a time, as on a phone's main thread, whose
        // SynchronizationContext is current meanwhile, so the app's awaits come back to the main thread.
        static readonly object mainThread = new object();
        static readonly SynchronizationContext mainContext = new MainThreadContext();

        internal static void Run(Action action)
        {
            var context = SynchronizationContext.Current;
            try
            {
                lock (mainThread)
                {
                    SynchronizationContext.SetSynchronizationContext(mainContext);
                    action();
                }
            }
            catch (Exception e)
            {
                Write("crash: " + e);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        // The main thread's context, as Android's UI thread has: work posted to it runs there later.
        private sealed class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => ThreadPool.QueueUserWorkItem(_ => Run(() => d(state)));
        }

        internal static void ListenForDialogs()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(gate, Page.AlertSignalName, (page, a) =>
                Ask($"alert: \"{a.Title}\" \"{a.Message}\"", new[] { a.Accept, a.Cancel },
                    answer => answer == null ? null : new[] { a.Accept, "yes", "ok" }.Any(x => a.Accept != null && Same(x, answer)) ? a.Accept : a.Cancel,
                    chosen => a.SetResult(chosen != null && chosen == a.Accept)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(gate, Page.ActionSheetSignalName, (page, a) =>
            {
                var buttons = (a.Buttons ?? new string[0]).Append(a.Destruction).Append(a.Cancel).ToArray();
                Ask($"action sheet: \"{a.Title}\"", buttons, answer => buttons.FirstOrDefault(b => Same(b, answer)), a.SetResult);
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(gate, Page.PromptSignalName, (page, a) =>
                Ask($"prompt: \"{a.Title}\" \"{a.Message}\"", new[] { a.Accept, a.Cancel },
                    answer => answer == null || Same(answer, a.Cancel) ? null : a.MaxLength > 0 && answer.Length > a.MaxLength ? answer.Substring(0, a.MaxLength) : answer,
                    a.SetResult));
        }

        // Writes the dialog; then, given the next answer (null: none), writes what was chosen and closes it.
        private static void Ask(string dialog, string[] buttons, Func<string, string> choose, Action<string> close)
        {
            Write(dialog + " [" + string.Join(" | ", buttons.Where(b => b != null)) + "]");
            void reply(string answer)
            {
                var chosen = choose(answer);
                Write("answer: " + (chosen == null ? "(cancelled)" : "\"" + chosen + "\""));
                close(chosen);
            }
            string next;
            lock (gate)
            {
                if (!Answers.TryDequeue(out next) && WaitForAnswers)
                {
                    waiting.Enqueue(reply);
                    return;
                }
            }
            reply(next);
        }

        private static bool Same(string a, string b) => a != null && b != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
    }
}
