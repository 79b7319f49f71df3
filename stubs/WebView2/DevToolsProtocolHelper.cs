// Stand-in for the DevTools protocol helper of WebView2 (Microsoft Edge): the DOM calls look in the
// page that the stand-in browser loaded; what it cannot carry out is written to the console.
using AngleSharp.Dom;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.Web.WebView2.Core.DevToolsProtocolExtension
{
    public static class CoreWebView2Extensions
    {
        public static DevToolsProtocolHelper GetDevToolsProtocolHelper(this CoreWebView2 coreWebView2)
        {
            return new DevToolsProtocolHelper { DOM = new DOM(coreWebView2) };
        }
    }

    public class DevToolsProtocolHelper
    {
        public DOM DOM { get; internal set; }
    }

    // The document is node 1; an element is node 2 and on, by its place in the page.
    public class DOM
    {
        private readonly CoreWebView2 core;

        internal DOM(CoreWebView2 core)
        {
            this.core = core;
        }

        public class Node
        {
            public int NodeId { get; internal set; }
        }

        public Task<Node> GetDocumentAsync() => Task.FromResult(new Node { NodeId = 1 });

        public Task<int> QuerySelectorAsync(int nodeId, string selector)
        {
            IElement element = core.document?.QuerySelector(selector);
            return Task.FromResult(element == null ? 0 : core.document.All.ToList().IndexOf(element) + 2);
        }

        public Task SetFileInputFilesAsync(string[] files, int nodeId)
        {
            Console.WriteLine("DOM.setFileInputFiles: " + string.Join(", ", files) + " -> node " + nodeId + " " + core.document.All[nodeId - 2].OuterHtml);
            return Task.FromResult(0);
        }
    }
}
