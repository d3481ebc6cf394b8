using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AndroidHost;
using Newtonsoft.Json;
using RadioTvModel.Droid;
using RadioTvModel.ViewModels;
using Xamarin.Forms;

namespace RadioTvModel.Tests
{
    /// <summary>
    /// Starts the API stand-in on a free loopback port and the app through its MainActivity on the phone stand-in,
    /// once for the whole run, as a user starts it.
    /// </summary>
    public static class AppHost
    {
        static readonly object gate = new object();
        static readonly Lazy<string> phonesApi = new Lazy<string>(StartServer);

        public static string ApiUrl { get; private set; }

        /// <summary>
        /// The API stand-in of the second phones RunPhone starts: one of their own, so what they send and are sent
        /// leaves the app's server as it was.
        /// </summary>
        public static string PhonesApiUrl => phonesApi.Value;

        public static Android.App.Activity Activity { get; private set; }

        public static MainViewModel Main => MainViewModel.GetInstance();

        public static string RepoRoot
        {
            get
            {
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "RadioTvModel.sln")))
                {
                    dir = dir.Parent;
                }
                return dir.FullName;
            }
        }

        /// <summary>
        /// The build output of a project of the solution, in the configuration the tests were built in.
        /// </summary>
        public static string Output(string project, string file) => Path.Combine(RepoRoot, project, "bin",
            new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net10.0", file);

        public static void Start()
        {
            lock (gate)
            {
                if (Activity != null)
                {
                    return;
                }

                ApiUrl = StartServer();
                Environment.SetEnvironmentVariable("RADIOTV_API_URL", ApiUrl);
                Activity = Phone.Start(typeof(MainActivity).Assembly);
                Until(() => Main.Status == StatusApp.Loaded && Main.HomePageViewModel.HomeItems.Any(x => x.RadioTvs?.Count > 0), 30);
            }
        }

        static string StartServer()
        {
            var url = new TaskCompletionSource<string>();
            var server = Process.Start(new ProcessStartInfo("dotnet", $"\"{Output("stubs/ApiServer", "ApiServer.dll")}\" --urls http://127.0.0.1:0")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false
            });
            server.OutputDataReceived += (sender, e) =>
            {
                var at = e.Data?.IndexOf("http://") ?? -1;
                if (at >= 0)
                {
                    url.TrySetResult(e.Data.Substring(at).Trim());
                }
            };
            server.BeginOutputReadLine();
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => server.Kill();
            if (!url.Task.Wait(TimeSpan.FromSeconds(30)))
            {
                throw new TimeoutException("the API stand-in did not start");
            }
            return url.Task.Result;
        }

        /// <summary>
        /// Brings the started app back to its home page with no dialog answer left over, as a user closing every
        /// screen would.
        /// </summary>
        public static void Home()
        {
            Start();
            AcceptPrivacy();
            while (Phone.Answers.TryDequeue(out _))
            {
            }
            while (App.Navigator.Navigation.ModalStack.Count > 0)
            {
                App.Navigator.Navigation.PopModalAsync(false).Wait();
            }
            App.Navigator.PopToRootAsync(false).Wait();
        }

        /// <summary>
        /// The user taps the link the privacy page shows.
        /// </summary>
        public static void AcceptPrivacy()
        {
            if (!(Top is Views.PolicyPage))
            {
                return;
            }

            var shown = Phone.ScreenText().First(x => x.StartsWith("web: "));
            Phone.FollowLink(System.Text.RegularExpressions.Regex.Match(shown, @"links: ([^\s\]]+)").Groups[1].Value);
            Until(() => !(Top is Views.PolicyPage));
        }

        /// <summary>
        /// Taps the side menu's entry for this page or action.
        /// </summary>
        public static void OpenMenu(Services.Pages page) =>
            Main.MenuPageViewModel.MenuSelected = Main.MenuPageViewModel.MenuItems.First(x => x.Page == page);

        /// <summary>
        /// Starts the app once more, from the start, on a second phone (the Phone program) whose data folder holds these
        /// preferences, against the API stand-in at PhonesApiUrl, with these lines typed for its dialogs. It runs until a
        /// line it writes satisfies done (at most 30 s); gives all it wrote and its preferences then.
        /// </summary>
        public static (string Output, Dictionary<string, string> Preferences) RunPhone(Dictionary<string, string> preferences,
            Func<string, bool> done, params string[] answers)
        {
            var data = Directory.CreateTempSubdirectory().FullName;
            var file = Path.Combine(data, "RadioTvModel", "preferences.json");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonConvert.SerializeObject(preferences));
            var start = new ProcessStartInfo("dotnet", $"\"{Output("stubs/Phone", "Phone.dll")}\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            start.Environment["XDG_DATA_HOME"] = data;
            start.Environment["RADIOTV_API_URL"] = PhonesApiUrl;
            var output = new StringBuilder();
            var finished = new ManualResetEventSlim();
            using (var phone = Process.Start(start))
            {
                phone.OutputDataReceived += (sender, e) =>
                {
                    output.AppendLine(e.Data);
                    if (e.Data != null && done(e.Data))
                    {
                        finished.Set();
                    }
                };
                phone.BeginOutputReadLine();
                answers.ToList().ForEach(phone.StandardInput.WriteLine);
                finished.Wait(TimeSpan.FromSeconds(30));
                phone.StandardInput.Close();
                phone.WaitForExit();
            }
            return (output.ToString(), JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)));
        }

        public static void Until(Func<bool> condition, int seconds = 15)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("waited " + seconds + " s in vain");
                }
                Thread.Sleep(50);
            }
        }

        public static string Get(string path)
        {
            using (var client = new HttpClient())
            {
                return client.GetStringAsync(ApiUrl + path).Result;
            }
        }

        public static void Put(string path)
        {
            using (var client = new HttpClient())
            {
                client.PutAsync(ApiUrl + path, null).Result.EnsureSuccessStatusCode();
            }
        }

        /// <summary>
        /// The page on top: the top modal page, else the page shown in the detail's navigation stack.
        /// </summary>
        public static Page Top => App.Navigator.Navigation.ModalStack.LastOrDefault() ?? App.Navigator.CurrentPage;
    }
}
