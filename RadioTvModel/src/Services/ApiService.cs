/*
 * Wraps the server's REST API and a few helper lookups in static methods. GeneralGet, GeneralPost,
 * GeneralDelete and GeneralPut each build a URL from urlBase, the "/RadioTv/v2" controller, the
 * request path and a query string, send it with a fresh HttpClient, and deserialize the body into
 * Response<T>. Each one reports reachability through ServerConnectedEvent, so a handler must be
 * attached before any of them runs. A server that cannot be reached comes back as a failed
 * Response<T> instead of an exception. Other helpers build EPG and icon URLs, fill in a user's
 * country from the caller's IP, probe a stream URL, and poll connection state on a timer.
 */
using Newtonsoft.Json;
using RadioTvModel.Models;
using RadioTvModel.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Timers;

namespace RadioTvModel.Services
{
    public static class ApiService
    {
        /// <summary>
        /// Read once, when the class is first used, so changing RADIOTV_API_URL later has no effect
        /// in this process.
        /// </summary>
        public static readonly string urlBase = Environment.GetEnvironmentVariable("RADIOTV_API_URL") ?? "http://radiotv-api.example";

        /// <summary>
        /// Placed between urlBase and every request path: the request "Guide" becomes
        /// {urlBase}/RadioTv/v2/Guide?.
        /// </summary>
        private static readonly string controller = "/RadioTv/v2";
        private static readonly string resourceUrl = $"{urlBase}/public/resources";

        /// <summary>
        /// Set by CheckStatusServerConnection and cleared by its own tick once the server is
        /// connected.
        /// </summary>
        private static Timer timerCheckStatus;

        /// <summary>
        /// Invoked directly by every request method, so with no subscriber those methods throw
        /// NullReferenceException.
        /// </summary>
        public static event IsServerConnectedEventDelegate ServerConnectedEvent;

        /// <summary>
        /// Builds the guide URL from the same base and controller that the general requests use.
        /// </summary>
        public static string GetEPGUrl()
        {
            return urlBase + controller + "/DataBases/db_australiatv/Guide";
        }

        public static void CheckStatusServerConnection()
        {
            // AutoReset keeps it firing every 5000 ms until the handler stops it, and Enabled
            // starts it at once.
            timerCheckStatus = new Timer(5000) { AutoReset = true, Enabled = true };
            timerCheckStatus.Elapsed += (sender, e) => {
                // A tick does nothing until MainViewModel reports the server as connected, and the
                // first tick that sees this stops and disposes the timer. System.Timers raises
                // Elapsed on a thread-pool thread, so this read does not run on the UI thread.
                if (MainViewModel.GetInstance().IsServerConnected)
                {
                    timerCheckStatus.Stop();
                    timerCheckStatus.Dispose();
                    timerCheckStatus = null;
                }
            };
        }

        #region General Requests
        /// <summary>
        /// Sends a GET to {urlBase}/RadioTv/v2/{Request}?{query}. Unlike the other verbs, any reply
        /// that gets this far, even an HTTP error, raises ServerConnectedEvent(true), so a reply of
        /// any kind counts as the server being reachable.
        /// </summary>
        public static async Task<Response<T>> GeneralGet<T>(Dictionary<string, string> Parameters, string Request)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    string url = urlBase + controller + "/" + Request;
                    string parameters = string.Empty;
                    // Pairs are joined as given, with no escaping: {a:1, b:2} gives "a=1&b=2".
                    // Null Parameters leaves the query empty, but the '?' is still appended.
                    if (Parameters != null)
                        parameters = string.Join("&", Parameters.Select(kv => kv.Key + "=" + kv.Value));
                    url = url + '?' + parameters;
                    var result = await client.GetAsync(url);
                    var response = JsonConvert.DeserializeObject<Response<T>>(await result.Content.ReadAsStringAsync());

                    // A synthetic failure is built when the body is empty or null JSON, whatever
                    // the status. A non-JSON body makes JsonConvert throw instead, which the catch
                    // does not handle.
                    if (response is null)
                    {
                        response = new Response<T>
                        {
                            IsSucces = false,
                            Message = result.ReasonPhrase
                        };
                    }

                    ServerConnectedEvent(true);
                    return response;
                }
            }
            catch (Exception web) when (web is WebException || web is HttpRequestException)
            {
                // A server out of reach (HttpClient's HttpRequestException, or a WebException of
                // ConnectFailure) is reported as disconnected; a WebException of any other status
                // still returns a failure but raises no event.
                // ServerConnectedEvent must have a subscriber, or this call throws.
                if (web is HttpRequestException || ((WebException)web).Status == WebExceptionStatus.ConnectFailure)
                    ServerConnectedEvent(false);
                return new Response<T>
                {
                    IsSucces = false,
                    Message = web.Message,
                };
            }
        }

        /// <summary>
        /// Sends a POST with Model serialized as the JSON body; the query Parameters are optional.
        /// Here the event carries the response's own IsSucces flag, so a reply that decodes to
        /// IsSucces false, or an empty body, reports the server as disconnected.
        /// </summary>
        public static async Task<Response<T>> GeneralPost<T>(object Model, string Request, Dictionary<string, string> Parameters = null)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    var stringContent = new StringContent(JsonConvert.SerializeObject(Model), Encoding.UTF8, "application/json");
                    // The '?' is added even when there are no parameters, giving for example
                    // ".../Users?".
                    string url = urlBase + controller + "/" + Request + '?';
                    if (Parameters != null)
                    {
                        var parameters = string.Join("&", Parameters.Select(kv => kv.Key + "=" + kv.Value));
                        url += parameters;
                    }
                    var result = await client.PostAsync(url, stringContent);
                    var response = JsonConvert.DeserializeObject<Response<T>>(await result.Content.ReadAsStringAsync());

                    if (response is null)
                    {
                        response = new Response<T>
                        {
                            IsSucces = false,
                            Message = result.ReasonPhrase
                        };
                    }

                    ServerConnectedEvent(response.IsSucces);
                    return response;
                }
            }
            catch (Exception web) when (web is WebException || web is HttpRequestException)
            {
                // Same handling as in GeneralGet: an unreachable server raises false, and any
                // other WebException status returns a failure without an event.
                if (web is HttpRequestException || ((WebException)web).Status == WebExceptionStatus.ConnectFailure)
                    ServerConnectedEvent(false);
                return new Response<T>
                {
                    IsSucces = false,
                    Message = web.Message,
                };
            }

        }

        /// <summary>
        /// Sends a DELETE with a query. Parameters is required here, because null makes Select
        /// throw ArgumentNullException, which the catch filter does not match, so it reaches the
        /// caller.
        /// </summary>
        public static async Task<Response<T>> GeneralDelete<T>(Dictionary<string, string> Parameters, string Request)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    string parameters = string.Join("&", Parameters.Select(kv => kv.Key + "=" + kv.Value));
                    string url = urlBase + controller + "/" + Request + '?' + parameters;
                    var result = await client.DeleteAsync(url);
                    var response = JsonConvert.DeserializeObject<Response<T>>(await result.Content.ReadAsStringAsync());

                    if (response is null)
                    {
                        response = new Response<T>
                        {
                            IsSucces = false,
                            Message = result.ReasonPhrase
                        };
                    }

                    // As in GeneralPost, the connection state follows IsSucces rather than whether
                    // any reply arrived.
                    ServerConnectedEvent(response.IsSucces);
                    return response;
                }
            }
            catch (Exception web) when (web is WebException || web is HttpRequestException)
            {
                if (web is HttpRequestException || ((WebException)web).Status == WebExceptionStatus.ConnectFailure)
                    ServerConnectedEvent(false);
                return new Response<T>
                {
                    IsSucces = false,
                    Message = web.Message,
                };
            }
        }

        /// <summary>
        /// Same as GeneralPost but sends a PUT; the URL, body and event rules match.
        /// </summary>
        public static async Task<Response<T>> GeneralPut<T>(object Model, string Request, Dictionary<string, string> Parameters = null)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    var stringContent = new StringContent(JsonConvert.SerializeObject(Model), Encoding.UTF8, "application/json");
                    string url = urlBase + controller + "/" + Request + '?';
                    if (Parameters != null)
                    {
                        var parameters = string.Join("&", Parameters.Select(kv => kv.Key + "=" + kv.Value));
                        url += parameters;
                    }
                    var result = await client.PutAsync(url, stringContent);
                    var response = JsonConvert.DeserializeObject<Response<T>>(await result.Content.ReadAsStringAsync());

                    if (response is null)
                    {
                        response = new Response<T>
                        {
                            IsSucces = false,
                            Message = result.ReasonPhrase
                        };
                    }
                    ServerConnectedEvent(response.IsSucces);
                    return response;
                }
            }
            catch (Exception web) when (web is WebException || web is HttpRequestException)
            {
                if (web is HttpRequestException || ((WebException)web).Status == WebExceptionStatus.ConnectFailure)
                    ServerConnectedEvent(false);
                return new Response<T>
                {
                    IsSucces = false,
                    Message = web.Message,
                };
            }

        }
        #endregion

        #region Constants
        /// <summary>
        /// Maps a stored icon path onto the CDN by dropping its first two characters:
        /// "~/Logos/a.png" gives ".../Resources/RadioTv/Logos/a.png". Null, empty or blank input
        /// returns an empty string, and a one-character path makes Substring throw.
        /// </summary>
        public static string GetIconUrl(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return string.Empty;

            return $"https://cdn.radiotv.example/Resources/RadioTv{path.Substring(2)}";
        }
        #endregion

        #region User
        /// <summary>
        /// Sets user.Location to the country that ip-api.com reports for the caller's public IP,
        /// then returns the same instance. A non-success status or any exception, from the network
        /// or from reading the JSON, returns the user unchanged.
        /// </summary>
        public static async Task<User> SetCountryUser(User user)
        {
            // Call api web to gets country name from ip
            try
            {
                using (var client = new HttpClient())
                {
                    var result = await client.GetAsync("http://ip-api.com/json/");
                    if (!result.IsSuccessStatusCode)
                        return user;
                    var location = JsonConvert.DeserializeObject<Location>(await result.Content.ReadAsStringAsync());
                    user.Location = location.country;
                    return user;
                }
            }
            catch (Exception)
            {
                return user;
            }
        }
        #endregion

        /// <summary>
        /// Sends a blocking HEAD request and returns true only when the server answers 200 OK and
        /// the URL's extension contains "m3u". Any exception returns false, including the
        /// WebException that HttpWebRequest raises for error statuses and a URL that cannot be
        /// created.
        /// </summary>
        public static bool CheckUrl(string url)
        {
            try
            {
                var request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "HEAD";
                var response = request.GetResponse() as HttpWebResponse;
                response.Close();
                // A success code other than 200, such as 204, also returns false.
                if (response.StatusCode != HttpStatusCode.OK) 
                    return false;

                if(Path.GetExtension(url).Contains("m3u"))
                    return true;
                else 
                    return false;
            }
            catch 
            {        
                return false; 
            }
        }
    }
}
