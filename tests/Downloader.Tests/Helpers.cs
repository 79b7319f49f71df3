/*
 * Supplies the test fixtures: a loopback HTTP server and helpers that drive IntegratedWebViewForm.
 * The server serves registered pages, fake PNG bodies, 404s and a login cookie, and logs each
 * request as its path plus Cookie header. A Site is built by serializing an anonymous object to a
 * temp JSON file. Pump runs the WinForms message loop until a condition holds or a deadline
 * passes, and Open, Run and the tests build on it. The assembly attribute makes the tests run one
 * at a time.
 */
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using Obremex.Download;
using Obremex.Download.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obremex.Download.Tests
{
    /// <summary>
    /// A web server on 127.0.0.1: the pages given, a small image for any other .png but missing.png,
    /// 404 else; /login sets a cookie. It notes each request's path and cookie.
    /// </summary>
    sealed class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly Dictionary<string, string> Pages = new Dictionary<string, string>();
        public readonly List<string> Requests = new List<string>();
        public readonly string Url;

        public Server()
        {
            // Binding to port 0 lets the OS pick a free port; the probe is stopped once its port
            // number is read for the HttpListener prefix.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(serve) { IsBackground = true }.Start();
        }

        private void serve()
        {
            while (true)
            {
                HttpListenerContext c;
                // GetContext throws once Dispose closes the listener, and that ends this loop and
                // its thread.
                try { c = listener.GetContext(); } catch (Exception) { return; }
                string path = c.Request.Url.AbsolutePath, html;
                // Entries read "path cookie". With no Cookie header the null concatenates as
                // empty, giving "/p1 " with a trailing space, which is the exact form Count
                // matches.
                lock (Requests) Requests.Add(path + " " + c.Request.Headers["Cookie"]);
                byte[] body = new byte[0];
                // The cookie is added on top of whatever /login serves, and with Path=/ later
                // requests to any page carry "sid=1".
                if (path == "/login") c.Response.AppendHeader("Set-Cookie", "sid=1; Path=/");
                if (Pages.TryGetValue(path, out html))
                {
                    c.Response.ContentType = "text/html; charset=utf-8";
                    body = Encoding.UTF8.GetBytes(html);
                }
                else if (path.EndsWith(".png") && !path.EndsWith("missing.png"))
                {
                    // The body is just the path's ASCII text, such as "/img/b.png", not image
                    // data; missing.png falls through to a 404 with an empty body.
                    c.Response.ContentType = "image/png";
                    body = Encoding.ASCII.GetBytes(path);
                }
                else c.Response.StatusCode = 404;
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        }

        public int Count(string request)
        {
            // Matching is exact, so "/p1 " counts only requests made without a cookie; the lock
            // guards against the serving thread adding entries meanwhile.
            lock (Requests) return Requests.FindAll(q => q == request).Count;
        }

        public void Dispose() => listener.Close();
    }

    static class Ui
    {
        /// <summary>A site from a template written from the object given, as the start makes it.</summary>
        public static Site Site(object template)
        {
            string file = System.IO.Path.GetTempFileName();
            File.WriteAllText(file, JsonConvert.SerializeObject(template));
            return new Site(file) { Parent = new Core.Task() };
        }

        public static IntegratedWebViewForm Open(Site site)
        {
            var form = new IntegratedWebViewForm();
            form.SetSite(site);
            form.Show();
            // Waits up to the default 20 seconds for the browser control to get its CoreWebView2;
            // the result is not checked, so the form is returned either way.
            Pump(() => Web(form).CoreWebView2 != null);
            return form;
        }

        public static Control Find(Form form, string name) => form.Controls.Find(name, true)[0];

        public static WebView2 Web(Form form) => (WebView2)Find(form, "webView21");

        public static void Click(Form form, string button) => ((Button)Find(form, button)).PerformClick();

        /// <summary>Runs the window's events until the condition holds; false after the time runs out.</summary>
        public static bool Pump(Func<bool> until, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // The condition is tested before any pumping, so one that is already true returns at
            // once, while Pump(() => false, n) just runs events for n seconds and returns false.
            while (!until())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>Enters the lines, starts the run and waits for its end.</summary>
        public static string Run(Form form, params string[] lines)
        {
            Find(form, "tbxUrls").Text = string.Join("\r\n", lines);
            Click(form, "btnBegin");
            // Waits up to 60 seconds for the completion message; on a timeout the whole log
            // becomes the assertion message.
            Assert.True(Pump(() => Find(form, "tbxLog").Text.Contains("所有任务已完成，请打开目录查看结果"), 60), Find(form, "tbxLog").Text);
            return Find(form, "tbxLog").Text;
        }

        /// <summary>What the stand-in browser writes to the console while the action runs.</summary>
        public static string Console(Action action)
        {
            TextWriter old = System.Console.Out;
            var text = new StringWriter();
            System.Console.SetOut(TextWriter.Synchronized(text));
            try { action(); } finally { System.Console.SetOut(old); }
            return text.ToString();
        }
    }
}
