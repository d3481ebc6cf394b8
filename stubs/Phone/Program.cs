// Stands in for the phone's home screen and its user: starts the app's launcher activity the way Android
// does (OnCreate, OnStart, OnResume), then takes each line of its input as the user's answer to the next
// dialog (a dialog waits for it), or, when it is an address ("/..." or "http..."), as a tap on that link of
// the web view shown, until the input ends; dialogs after that are cancelled. It writes what
// the screen shows each time that changes.
using System;
using System.Reflection;
using AndroidHost;

namespace PhoneLauncher
{
    public static class Program
    {
        /// <param name="args">Optional: the name of the app's assembly (default RadioTvModel.Droid).</param>
        public static int Main(string[] args)
        {
            var app = Assembly.Load(args.Length > 0 ? args[0] : "RadioTvModel.Droid");
            Phone.WaitForAnswers = true;
            Phone.PrintScreens = true;
            Phone.Start(app);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!(line.StartsWith("/") || line.StartsWith("http")) || !Phone.FollowLink(line))
                {
                    Phone.Answer(line);
                }
            }
            Phone.EndInput();
            return 0;
        }
    }
}
