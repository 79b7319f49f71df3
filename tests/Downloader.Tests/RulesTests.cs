/*
 * Tests the Site and Config rules without opening the window. It covers key-address matching,
 * content-type filtering, JavaScript callbacks from the template, resource extraction into Photos
 * and data rows, page callbacks through ScriptCallbackObject, and the download retry count. Most
 * tests share one template, which has a search address, two key patterns and a post-parameter
 * check; the last test downloads from a local Server.
 */
using Obremex.CommonLib.App;
using Obremex.Download.Album;
using Obremex.Download.Core;
using Obremex.Download.Engine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Obremex.Download.Tests
{
    /// <summary>
    /// The rules that the window's jobs rest on.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// The first key pattern takes "src" values from JSON and has no fields. The second takes
        /// img sources plus a title field. The callback accepts post data that contains "page=".
        /// </summary>
        private static Site site() => Ui.Site(new
        {
            Name = "rules",
            SetUrl = "http://example.test/search?q={0}",
            KeyUrls = new[]
            {
                new { Pattern = "/api/list", ResourcePattern = "\"src\":\"([^\"]+)\"", Fields = new Dictionary<string, string>() },
                new { Pattern = "/page/", ResourcePattern = "<img src=\"([^\"]*)\"", Fields = new Dictionary<string, string> { ["title"] = "<title>(.*?)</title>" } },
            },
            Callbacks = new Dictionary<string, string> { ["verify.post.params"] = "function (set, url, data) { return data.indexOf('page=') >= 0; }" },
        });

        [Fact]
        public void SettingsRoundTripThroughTheFile()
        {
            string file = System.IO.Path.GetTempFileName();
            var config = new Config(file);
            // As the assertions show, a new Config on the same file reads back the value set with
            // true, while the value set with false is seen only by this instance.
            config.setValue("ResourceSaveFolder", "d:\\saved", true);
            config.setBoolValue("IsExcelSplitSave", true, false);
            Assert.True(config.getBoolValue("IsExcelSplitSave", false));

            var again = new Config(file);
            Assert.Equal("d:\\saved", again.getValue("ResourceSaveFolder"));
            Assert.False(again.getBoolValue("IsExcelSplitSave", false));
            Assert.Equal("", again.getValue("missing"));
            // A stored value that is not a number gives the default, here 7.
            Assert.Equal(7, again.getIntValue("ResourceSaveFolder", 7));
        }

        [Fact]
        public void KeyAddressesContentTypesAndCallbacks()
        {
            Site s = site();
            // The matching KeyUrl object itself comes back; /page/1 matches only the second
            // pattern.
            Assert.Same(s.CurrentTemplate.KeyUrls[1], s.get_entity("http://example.test/page/1"));
            Assert.Null(s.get_entity("http://example.test/other"));
            Assert.Equal("http://example.test/search?q=cats", s.get_set_url("cats"));

            Assert.True(s.browser_allow("text/html; charset=utf-8", ""));
            Assert.True(s.browser_allow("application/json", ""));
            Assert.True(s.browser_allow("application/x-javascript", ""));
            Assert.False(s.browser_allow("image/svg+xml", ""));
            Assert.False(s.browser_allow("font/woff2", ""));
            Assert.False(s.browser_allow("video/mp4", ""));

            Assert.Null(s.callback_function("set.start", new Set()));
            Assert.Equal("", s.get_browser_script_string("none"));
            Assert.True(s.verify_post_params(new Set(), "u", "page=2"));
            Assert.False(s.verify_post_params(new Set(), "u", "other=2"));
        }

        [Fact]
        public void ResourceAddressesAreMadeAbsoluteOnceAndFieldsMakeARow()
        {
            Site s = site();
            var set = new Set { Parent = s, Url = "http://example.test/page/1/" };
            // From set Url .../page/1/, x.png becomes .../page/1/x.png and /y.png resolves to the
            // site root; the second x.png and the empty src add nothing, which leaves two photos.
            string html = "<title>Cats</title><img src=\"x.png\"><img src=\"/y.png\"><img src=\"x.png\"><img src=\"\">";

            Assert.True(s.browser_callback(set, set.Url, html));
            Assert.Equal(new[] { "http://example.test/page/1/x.png", "http://example.test/y.png" }, set.Photos.Select(q => q.Url));
            Assert.Equal("Cats", s.Parent.DataPackages.Cells[0]["title"]);
            Assert.Equal(1, s.Parent.DataPackages.rows);
            // The result is false when no resource is found, or when the address matches no key
            // pattern even with the same html.
            Assert.False(s.browser_callback(set, set.Url, "<p>nothing</p>"));
            Assert.False(s.browser_callback(set, "http://example.test/other", html));
        }

        [Fact]
        public void PageCallbacksReadTheCurrentSet()
        {
            Site s = site();
            var set = new Set { Parent = s, Url = "http://example.test/api/list" };
            s.callback_set_start(set);
            var page = new IntegratedWebViewForm.ScriptCallbackObject(s);

            // Each array item is searched with the /api/list resource pattern: a.jpg resolves
            // against /api/list to /api/a.jpg, and "{}" yields nothing.
            page.ReceiveHtmlData("[\"{\\\"src\\\":\\\"a.jpg\\\"}\", \"{}\"]");
            Assert.Equal(SetStatus.Loaded, set.Status);
            Assert.Equal("http://example.test/api/a.jpg", set.Photos.Single().Url);
            page.DoCmd("all");
            Assert.True(s.IsRequestedAll);
        }

        [Fact]
        public void FailingDownloadIsRetriedThenFailed()
        {
            using (var server = new Server())
            {
                var photo = new Photo(server.Url + "missing.png");
                DownloadManager.Instance.Enqueue(photo, true);
                Assert.True(Ui.Pump(() => photo.Status == DownloadStatus.Failed));
                // Three requests without a cookie show that the 404ing file was tried three times
                // before it was marked Failed.
                Assert.Equal(3, server.Count("/missing.png "));
            }
        }
    }
}
