// Stand-in for the WebView2 control (Microsoft.Web.WebView2.WinForms), whose runtime, Microsoft Edge,
// these machines lack. It renders nothing: it shows the address and the text of the loaded page.
using Microsoft.Web.WebView2.Core;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control, ISupportInitialize
    {
        private readonly TextBox page = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };

        public WebView2()
        {
            Controls.Add(page);
        }

        public bool AllowExternalDrop { get; set; }
        public object CreationProperties { get; set; }
        public Color DefaultBackgroundColor { get; set; }
        public double ZoomFactor { get; set; } = 1;
        public CoreWebView2 CoreWebView2 { get; private set; }

        public Uri Source => string.IsNullOrEmpty(CoreWebView2?.Source) ? null : new Uri(CoreWebView2.Source);

        /// <summary>
        /// This stub ignores the environment and returns a finished task at once; the real control
        /// starts the Edge runtime asynchronously before CoreWebView2 is set.
        /// </summary>
        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment)
        {
            if (CoreWebView2 == null)
            {
                CoreWebView2 = new CoreWebView2(this);
            }
            return Task.FromResult(0);
        }

        public void Reload()
        {
            if (!string.IsNullOrEmpty(CoreWebView2?.Source))
            {
                CoreWebView2.Navigate(CoreWebView2.Source);
            }
        }

        public void Stop() => CoreWebView2?.stop();

        internal void show(string text) => page.Text = text;

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
