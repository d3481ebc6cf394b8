// Stands in for the phone and its user: starts an app's launcher activity as Android does, answers the
// app's dialogs with the answers a caller queued (else cancels them, as the back key would), and writes
// each screen shown and each dialog to stdout.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AndroidHost
{
    public static class Phone
    {
        private static readonly object gate = new object();
        private static readonly List<string> lines = new List<string>();
        private static readonly Queue<Action<string>> waiting = new Queue<Action<string>>();

        /// <summary>
        /// Answers for the next dialogs, oldest first: for an alert "yes"/"no" or a button's text, for an
        /// action sheet a button's text, for a prompt the text typed (the cancel button's text cancels).
        /// </summary>
        public static ConcurrentQueue<string> Answers { get; } = new ConcurrentQueue<string>();

        /// <summary>When true, a dialog with no queued answer waits for the next Answer() instead of being cancelled.</summary>
        public static bool WaitForAnswers { get; set; }

        /// <summary>The activity started last.</summary>
        public static Activity Activity { get; private set; }

        /// <summary>Every line written to stdout, without the "[phone] " prefix.</summary>
        public static string[] Lines
        {
            get { lock (lines) return lines.ToArray(); }
        }

        /// <summary>Starts the activity marked [Activity(MainLauncher = true)] in the assembly: OnCreate, OnStart, OnResume.</summary>
        public static Activity Start(Assembly appAssembly)
        {
            var type = appAssembly.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract
                && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("No [Activity(MainLauncher = true)] in " + appAssembly.GetName().Name);
            Activity = (Activity)Activator.CreateInstance(type);
            Activity.PerformCreate(null);
            Activity.PerformStart();
            Activity.PerformResume();
            return Activity;
        }

        /// <summary>The user leaves the app (home key): OnPause, OnStop.</summary>
        public static void Background()
        {
            Activity.PerformPause();
            Activity.PerformStop();
        }

        /// <summary>The user comes back to the app: OnRestart, OnStart, OnResume.</summary>
        public static void Foreground()
        {
            Activity.PerformRestart();
            Activity.PerformStart();
            Activity.PerformResume();
        }

        /// <summary>The back key: the top page handles it, else a modal is closed, else the app goes to the background.</summary>
        public static bool Back()
        {
            var app = Xamarin.Forms.Application.Current;
            var modals = app.NavigationProxy.ModalStack;
            if (modals.Count > 0)
            {
                if (!modals[modals.Count - 1].SendBackButtonPressed())
                {
                    app.NavigationProxy.PopModalAsync();
                }
                return true;
            }
            if (app.MainPage.SendBackButtonPressed())
            {
                return true;
            }
            Background();
            return false;
        }

        /// <summary>Gives the answer to the dialog waiting for one, else queues it for the next dialog.</summary>
        public static void Answer(string text)
        {
            Action<string> reply = null;
            lock (gate)
            {
                if (waiting.Count > 0)
                {
                    reply = waiting.Dequeue();
                }
                else
                {
                    Answers.Enqueue(text);
                }
            }
            reply?.Invoke(text);
        }

        /// <summary>No more answers will come: dialogs waiting, and later ones, are cancelled.</summary>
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

        /// <summary>Runs app code from the phone's side; an exception there is what crashes an app, so it is written.</summary>
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Write("crash: " + e);
            }
        }

        internal static void ListenForDialogs()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(gate, Page.AlertSignalName, (page, a) =>
            {
                Write($"alert: \"{a.Title}\" \"{a.Message}\" [{Join(a.Accept, a.Cancel)}]");
                Ask(answer =>
                {
                    bool accepted = answer != null && a.Accept != null
                        && new[] { a.Accept, "yes", "y", "ok" }.Any(x => Same(x, answer));
                    Write("answer: " + (answer == null ? "(cancelled)" : accepted ? a.Accept : a.Cancel));
                    a.SetResult(accepted);
                });
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(gate, Page.ActionSheetSignalName, (page, a) =>
            {
                var buttons = (a.Buttons ?? new string[0]).Append(a.Destruction).Append(a.Cancel).Where(b => b != null).ToArray();
                Write($"action sheet: \"{a.Title}\" [{Join(buttons)}]");
                Ask(answer =>
                {
                    var button = buttons.FirstOrDefault(b => Same(b, answer));
                    Write("answer: " + (button ?? "(cancelled)"));
                    a.SetResult(button);
                });
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(gate, Page.PromptSignalName, (page, a) =>
            {
                Write($"prompt: \"{a.Title}\" \"{a.Message}\" [{Join(a.Accept, a.Cancel)}]");
                Ask(answer =>
                {
                    var text = answer == null || Same(answer, a.Cancel) ? null
                        : a.MaxLength > 0 && answer.Length > a.MaxLength ? answer.Substring(0, a.MaxLength) : answer;
                    Write("answer: " + (text == null ? "(cancelled)" : "\"" + text + "\""));
                    a.SetResult(text);
                });
            });
        }

        private static void Ask(Action<string> reply)
        {
            string answer;
            lock (gate)
            {
                if (!Answers.TryDequeue(out answer) && WaitForAnswers)
                {
                    waiting.Enqueue(reply);
                    return;
                }
            }
            reply(answer);
        }

        private static bool Same(string a, string b) => a != null && b != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);

        private static string Join(params string[] buttons) => string.Join(" | ", buttons.Where(b => b != null));
    }
}
