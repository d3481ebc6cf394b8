// Stands in for Xamarin.Essentials Share, Email, Launcher and Browser: each request is recorded and printed.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message = null) : base(message) { }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; } = new List<string>();
    }

    public static class Share
    {
        public static List<ShareTextRequest> Requests { get; } = new List<ShareTextRequest>();

        public static Task RequestAsync(ShareTextRequest request)
        {
            // Only records and prints the request; Xamarin.Essentials shows the system share sheet
            // instead.
            Record.Add(Requests, request, $"share: {request.Title} | {request.Text} | {request.Uri}");
            return Task.CompletedTask;
        }
    }

    public static class Email
    {
        public static List<EmailMessage> Messages { get; } = new List<EmailMessage>();

        public static Task ComposeAsync(EmailMessage message)
        {
            Record.Add(Messages, message, $"email: {string.Join(",", message.To ?? new List<string>())} | {message.Subject} | {message.Body}");
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static List<Uri> Opened { get; } = new List<Uri>();

        public static Task<bool> TryOpenAsync(Uri uri)
        {
            Record.Add(Opened, uri, $"open: {uri}");
            // Always reports success in this stub, unlike Xamarin.Essentials, where TryOpenAsync
            // gives false when no app on the device can open the URI.
            return Task.FromResult(true);
        }
    }

    public static class Browser
    {
        public static List<string> Opened { get; } = new List<string>();

        public static Task OpenAsync(string uri)
        {
            Record.Add(Opened, uri, $"open: {uri}");
            return Task.CompletedTask;
        }
    }

    static class Record
    {
        public static void Add<T>(List<T> list, T item, string line)
        {
            lock (list)
            {
                list.Add(item);
            }
            Console.WriteLine(line);
        }
    }
}
