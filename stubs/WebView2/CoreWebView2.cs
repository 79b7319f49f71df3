// Stand-in for the WebView2 runtime (Microsoft.Web.WebView2.Core), which is Microsoft Edge, a Windows
// browser these machines lack. Navigate fetches the document over HTTP (or file:) with the user agent
// and a cookie jar, and raises the browser's events on the UI thread. There is no JavaScript engine:
// what needs one is written to the console, one line each.
using AngleSharp.Html.Dom;
using AngleSharp.Html.Parser;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2EnvironmentOptions
    {
        public string Language { get; set; }
    }

    public class CoreWebView2Environment
    {
        /// <summary>
        /// This gives fixed text; WebView2 gives the version of the installed runtime.
        /// </summary>
        public static string GetAvailableBrowserVersionString() => "stand-in 1.0";

        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder, string userDataFolder, CoreWebView2EnvironmentOptions options)
        {
            // All three arguments are ignored here, unlike WebView2, which uses the folders and
            // options.
            return Task.FromResult(new CoreWebView2Environment());
        }
    }

    public class CoreWebView2Settings
    {
        public string UserAgent { get; set; } = "Mozilla/5.0 (WebView2 stand-in)";
    }

    [Flags]
    public enum CoreWebView2BrowsingDataKinds
    {
        IndexedDb = 1,
        LocalStorage = 2,
        WebSql = 4,
        CacheStorage = 8,
        Cookies = 16,
    }

    public class CoreWebView2Profile
    {
        internal CookieContainer cookies = new CookieContainer();

        public Task ClearBrowsingDataAsync(CoreWebView2BrowsingDataKinds dataKinds)
        {
            if ((dataKinds & CoreWebView2BrowsingDataKinds.Cookies) != 0)
            {
                // Only cookies are cleared, as no other browsing data is kept here; WebView2
                // clears every kind asked for.
                cookies = new CookieContainer();
            }
            return Task.FromResult(0);
        }
    }

    public class CoreWebView2
    {
        private readonly WinForms.WebView2 owner;
        private readonly Dictionary<string, object> hostObjects = new Dictionary<string, object>();
        private int navigation;
        internal IHtmlDocument document;

        internal CoreWebView2(WinForms.WebView2 owner)
        {
            this.owner = owner;
        }

        public CoreWebView2Settings Settings { get; } = new CoreWebView2Settings();
        public CoreWebView2Profile Profile { get; } = new CoreWebView2Profile();
        public string Source { get; private set; } = "";

        public event EventHandler<CoreWebView2NavigationStartingEventArgs> NavigationStarting;
        public event EventHandler<CoreWebView2WebResourceResponseReceivedEventArgs> WebResourceResponseReceived;
        public event EventHandler<CoreWebView2DOMContentLoadedEventArgs> DOMContentLoaded;
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;
        // No status bar: never raised.
        public event EventHandler<object> StatusBarTextChanged { add { } remove { } }

        public void Navigate(string uri)
        {
            int id = ++navigation;
            Source = uri;
            NavigationStarting?.Invoke(this, new CoreWebView2NavigationStartingEventArgs());
            string userAgent = Settings.UserAgent;
            CookieContainer cookies = Profile.cookies;
            // Only the document itself is fetched, so WebResourceResponseReceived comes once per
            // navigation, where WebView2 raises it for each resource the page loads.
            Task.Run(() => fetch(uri, userAgent, cookies))
                .ContinueWith(t => owner.BeginInvoke((Action)(() => loaded(id, uri, t.Result))));
        }

        // A newer navigation, or Stop, drops the answer of this one.
        internal void stop() => navigation++;

        private static CoreWebView2WebResourceResponseView fetch(string uri, string userAgent, CookieContainer cookies)
        {
            var response = new CoreWebView2WebResourceResponseView();
            try
            {
                WebRequest request = WebRequest.Create(uri);
                var http = request as HttpWebRequest;
                if (http != null)
                {
                    http.UserAgent = userAgent;
                    http.CookieContainer = cookies;
                }
                WebResponse answer;
                try
                {
                    answer = request.GetResponse();
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    answer = ex.Response;
                }
                using (answer)
                using (var body = new MemoryStream())
                {
                    answer.GetResponseStream().CopyTo(body);
                    response.content = body.ToArray();
                    response.StatusCode = (int)(http != null ? ((HttpWebResponse)answer).StatusCode : HttpStatusCode.OK);
                    for (int i = 0; http != null && i < answer.Headers.Count; i++)
                    {
                        response.Headers.values[answer.Headers.GetKey(i)] = answer.Headers.Get(i);
                    }
                }
            }
            catch (Exception ex)
            {
                response.error = ex.Message;
            }
            return response;
        }

        private void loaded(int id, string uri, CoreWebView2WebResourceResponseView response)
        {
            if (id != navigation)
            {
                return;
            }
            document = new HtmlParser().ParseDocument(new MemoryStream(response.content));
            owner.show(uri + "\r\n\r\n" + (response.error ?? document.Body?.TextContent));
            if (response.error == null)
            {
                var request = new CoreWebView2WebResourceRequest { Uri = uri };
                WebResourceResponseReceived?.Invoke(this, new CoreWebView2WebResourceResponseReceivedEventArgs { Request = request, Response = response });
            }
            DOMContentLoaded?.Invoke(this, new CoreWebView2DOMContentLoadedEventArgs());
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs());
        }

        public Task<string> ExecuteScriptAsync(string javaScript)
        {
            Console.WriteLine("ExecuteScript: " + javaScript);
            // The script is not run, and the result is always null, where WebView2 returns the
            // script's result as JSON.
            return Task.FromResult("null");
        }

        public Task<string> AddScriptToExecuteOnDocumentCreatedAsync(string javaScript)
        {
            Console.WriteLine("AddScriptToExecuteOnDocumentCreated: " + javaScript);
            // This is a fixed id, and the script is never run on any document.
            return Task.FromResult("1");
        }

        public Task<string> CallDevToolsProtocolMethodAsync(string methodName, string parametersAsJson)
        {
            Console.WriteLine("CallDevToolsProtocolMethod: " + methodName + " " + parametersAsJson);
            // No call is made, and the answer is always an empty object.
            return Task.FromResult("{}");
        }

        public void OpenDevToolsWindow() => Console.WriteLine("OpenDevToolsWindow");

        /// <summary>
        /// The object is stored but never reachable from a page, as no script runs here.
        /// </summary>
        public void AddHostObjectToScript(string name, object rawObject) => hostObjects[name] = rawObject;
    }

    public class CoreWebView2NavigationStartingEventArgs : EventArgs { }
    public class CoreWebView2NavigationCompletedEventArgs : EventArgs { }
    public class CoreWebView2DOMContentLoadedEventArgs : EventArgs { }
    public class CoreWebView2WebResourceRequestedEventArgs : EventArgs { }

    public class CoreWebView2WebResourceResponseReceivedEventArgs : EventArgs
    {
        public CoreWebView2WebResourceRequest Request { get; internal set; }
        public CoreWebView2WebResourceResponseView Response { get; internal set; }
    }

    public class CoreWebView2WebResourceRequest
    {
        public string Uri { get; internal set; }
        public string Method { get; internal set; } = "GET";
        // A navigation sends no body.
        public Stream Content { get; internal set; }
    }

    public class CoreWebView2WebResourceResponseView
    {
        internal byte[] content = new byte[0];
        internal string error;

        public int StatusCode { get; internal set; }
        public CoreWebView2HttpResponseHeaders Headers { get; } = new CoreWebView2HttpResponseHeaders();

        public Task<Stream> GetContentAsync() => Task.FromResult<Stream>(new MemoryStream(content));
    }

    public class CoreWebView2HttpResponseHeaders
    {
        internal readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public bool Contains(string name) => values.ContainsKey(name);

        public string GetHeader(string name) => values[name];
    }
}
