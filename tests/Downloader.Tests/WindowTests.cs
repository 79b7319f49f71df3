/*
 * Runs the download window end to end through its buttons. For each test, xUnit builds a new
 * instance with a fresh Server serving /p1 and /p2 and a GUID-named temp folder set as the save
 * folder, then calls Dispose to close the server and delete the folder. Each test opens
 * IntegratedWebViewForm on a Site and pumps events. Results are read from the files written, the
 * log, button texts, the server's request log and what the browser control prints to the console.
 */
using MiniExcelLibs;
using Obremex.CommonLib.App;
using Obremex.Download.Core;
using Obremex.Framework.UI.WinForm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Obremex.Download.Tests
{
    /// <summary>
    /// The window's jobs, through its own buttons, with the stand-in browser and a local server.
    /// </summary>
    public class WindowTests : IDisposable
    {
        private readonly Server server = new Server();
        private readonly string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public WindowTests()
        {
            Global.config.setValue("ResourceSaveFolder", folder, false);
            // /p1 mixes a relative source with a root one in single quotes, so its downloads are
            // a.png and /img/b.png, saved by file name as b.png.
            server.Pages["/p1"] = "<html><head><title>One</title></head><body><img src=\"a.png\"><img src='/img/b.png'></body></html>";
            server.Pages["/p2"] = "<html><head><title>Two</title></head><body><img src=\"c.png\"><img src=\"d.png\"></body></html>";
        }

        public void Dispose()
        {
            server.Dispose();
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        private Site images() => new Site(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "templates", "images.json")) { Parent = new Core.Task() };

        /// <summary>
        /// Reads the first sheet using its header row and returns the 标题 column, which holds the
        /// page titles.
        /// </summary>
        private static List<string> titles(string xlsx) =>
            MiniExcel.Query(xlsx, useHeaderRow: true).Cast<IDictionary<string, object>>().Select(q => (string)q["标题"]).ToList();

        [Fact]
        public void OpeningLoadsTheTemplateAndItsHelpPage()
        {
            server.Pages["/help"] = "<html><body>how to use it</body></html>";
            using (var form = Ui.Open(Ui.Site(new { Name = "Help site", HelpUrl = server.Url + "help" })))
            {
                // The caption starts with the site name and a space, and the combo boxes show
                // their defaults of 1 and 500.
                Assert.StartsWith("Help site ", form.Text);
                Assert.Equal("1", Ui.Find(form, "cbxSeconds").Text);
                Assert.Equal("500", Ui.Find(form, "cbxDistance").Text);
                // The browser control shows the loaded page's text in its first child, so the help
                // page appears there after opening.
                Assert.True(Ui.Pump(() => Ui.Web(form).Controls[0].Text.Contains("how to use it")));
                Ui.Click(form, "btnViewHelp");
                // Opening loaded the help page once, and the help button loads it a second time.
                Assert.True(Ui.Pump(() => server.Count("/help ") == 2));
            }
        }

        [Fact]
        public void BatchDownloadsTheImagesAndExportsOneRowPerPage()
        {
            Site site = images();
            using (var form = Ui.Open(site))
            {
                // A leading {a, b} gives the second line the input parameters a and b and leaves
                // the rest as its address.
                string log = Ui.Run(form, server.Url + "p1", "{a, b}" + server.Url + "p2");

                Assert.Contains("计划执行2条任务", log);
                Assert.Equal(new[] { "a", "b" }, site.SelectedSets[1].InputParams);
                Assert.Equal(server.Url + "p2", site.SelectedSets[1].Url);
                // All four images land in the folder under their last path segment, and the single
                // workbook holds one row per page in run order.
                Assert.Equal(new[] { "a.png", "b.png", "c.png", "d.png" }, Directory.GetFiles(folder, "*.png").Select(System.IO.Path.GetFileName).OrderBy(q => q));
                Assert.Equal(new[] { "One", "Two" }, titles(Directory.GetFiles(folder, "*.xlsx").Single()));
                Assert.Equal("开始", Ui.Find(form, "btnBegin").Text);
            }
        }

        [Fact]
        public void SplitSaveWritesEachAddresssRowToItsOwnFile()
        {
            using (var form = Ui.Open(images()))
            {
                ((CheckBox)Ui.Find(form, "cbxSplitExcel")).Checked = true;
                try
                {
                    // Ticking the box has already written IsExcelSplitSave to config.ini beside
                    // the binaries; the finally unticks it so that later tests see it off.
                    Assert.True(new Config(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini")).getBoolValue("IsExcelSplitSave", false));
                    Ui.Run(form, server.Url + "p1", server.Url + "p2");
                }
                finally
                {
                    ((CheckBox)Ui.Find(form, "cbxSplitExcel")).Checked = false;
                }
                string[] files = Directory.GetFiles(folder, "*.xlsx").OrderBy(q => q).ToArray();
                // With split save each address gets its own workbook, and sorting by name puts the
                // workbook for One first.
                Assert.Equal(2, files.Length);
                Assert.Equal(new[] { "One" }, titles(files[0]));
                Assert.Equal(new[] { "Two" }, titles(files[1]));
            }
        }

        [Fact]
        public void SkipMovesOnAndBeginAgainStops()
        {
            // /never$ matches neither page, so no set reaches a key address, and the first set
            // stays current until it is skipped.
            var site = Ui.Site(new { Name = "never key", PerSetDelay = 100, KeyUrls = new[] { new { Pattern = "/never$" } } });
            using (var form = Ui.Open(site))
            {
                Ui.Find(form, "tbxUrls").Text = server.Url + "p1\r\n" + server.Url + "p2";
                Ui.Click(form, "btnBegin");
                // Index counts from 1, so this waits for the first address to become current.
                Assert.True(Ui.Pump(() => form.curSet != null && form.curSet.Index == 1));
                Ui.Click(form, "btnSkipCurrent");
                Assert.True(Ui.Pump(() => form.curSet.Index == 2 && server.Count("/p2 ") == 1));
                Assert.Equal("停止", Ui.Find(form, "btnBegin").Text);
                // While the run is going the begin button reads 停止; clicking it stops the run,
                // restores 开始 and logs completion.
                Ui.Click(form, "btnBegin");
                Assert.True(Ui.Pump(() => Ui.Find(form, "btnBegin").Text == "开始"));
                Assert.Contains("所有任务已完成", Ui.Find(form, "tbxLog").Text);
            }
        }

        [Fact]
        public void UploadCallbackSetsTheFileOnTheInputAndSubmits()
        {
            server.Pages["/upload"] = "<html><body><form><input type=\"file\" name=\"f\"></form></body></html>";
            var site = Ui.Site(new
            {
                Name = "upload",
                PerSetDelay = 100,
                BrowserScripts = new Dictionary<string, string> { ["upload_input_controll_script"] = "input[type=file]", ["upload_submit_script"] = "document.forms[0].submit();" },
                Callbacks = new Dictionary<string, string>
                {
                    ["is.auto.fileupload"] = "function (url) { return String(url).indexOf('/upload') > 0; }",
                    ["set.getinput"] = "function (set) { return set.InputParams[0]; }",
                },
            });
            using (var form = Ui.Open(site))
            {
                string console = Ui.Console(() =>
                {
                    // The braces give the set the input /tmp/photo.jpg. set.getinput returns it as
                    // the file for the input that upload_input_controll_script selects.
                    Ui.Find(form, "tbxUrls").Text = "{/tmp/photo.jpg}" + server.Url + "upload";
                    Ui.Click(form, "btnBegin");
                    Assert.True(Ui.Pump(() => server.Count("/upload ") == 1));
                    // The page has arrived; two more seconds of events let the form set the file
                    // and submit before the console is restored.
                    Ui.Pump(() => false, 2);
                });
                Assert.Contains("DOM.setFileInputFiles: /tmp/photo.jpg -> node", console);
                Assert.Contains("ExecuteScript: document.forms[0].submit();", console);
                Ui.Click(form, "btnBegin");
                Assert.True(Ui.Pump(() => Ui.Find(form, "btnBegin").Text == "开始"));
            }
        }

        [Fact]
        public void TimerScrollsThePageAndRunsTheTemplatesScriptOnce()
        {
            // The timer callback keeps a done flag on this, so it sets run_script_commond to greet
            // only once; Assert.Single then shows the script ran once over three seconds of ticks.
            var site = Ui.Site(new
            {
                Name = "scroll",
                AutoScrollPage = true,
                BrowserScripts = new Dictionary<string, string> { ["greet"] = "greet();" },
                Callbacks = new Dictionary<string, string> { ["browser.timer"] = "function (set) { if (!this.done) { this.done = true; site.run_script_commond = 'greet'; } }" },
            });
            string console = Ui.Console(() =>
            {
                using (var form = Ui.Open(site)) Ui.Pump(() => false, 3);
            });
            // With no ScrollMode, auto-scroll runs window.scrollBy with the default distance of
            // 500.
            Assert.Contains("ExecuteScript: window.scrollBy(0, 500);", console);
            Assert.Single(console.Split('\n'), q => q.Trim() == "ExecuteScript: greet();");

            console = Ui.Console(() =>
            {
                // ScrollMode devtools scrolls through a DevTools mouse event instead, so scrollBy
                // never appears.
                using (var form = Ui.Open(Ui.Site(new { Name = "wheel", AutoScrollPage = true, ScrollMode = "devtools" }))) Ui.Pump(() => false, 2);
            });
            Assert.Contains("CallDevToolsProtocolMethod: Input.dispatchMouseEvent", console);
            Assert.DoesNotContain("scrollBy", console);
        }

        [Fact]
        public void BrowserButtonsLoadTheAddressAndClearTheCookies()
        {
            server.Pages["/login"] = "<html><body>sign in</body></html>";
            using (var form = Ui.Open(Ui.Site(new { Name = "buttons", LoginUrl = server.Url + "login" })))
            {
                Ui.Click(form, "btnLogin");
                Assert.True(Ui.Pump(() => Ui.Web(form).Controls[0].Text.Contains("sign in")));
                // The leading blank line and space are skipped, so refresh loads the first real
                // address, /p1.
                Ui.Find(form, "tbxUrls").Text = "\r\n " + server.Url + "p1\r\n" + server.Url + "p2";
                Ui.Click(form, "btnRefresh");
                Assert.True(Ui.Pump(() => Ui.Web(form).Controls[0].Text.StartsWith(server.Url + "p1")));
                // The cookie that /login set went with that request.
                Assert.Equal(1, server.Count("/p1 sid=1"));
                Ui.Click(form, "btnClearCookie");
                // After the cookies are cleared, a request for /p1 arrives without the cookie.
                Assert.True(Ui.Pump(() => server.Count("/p1 ") == 1));
                Assert.Contains("OpenDevToolsWindow", Ui.Console(() => Ui.Click(form, "btnDevTools")));
            }
        }

        [Fact]
        public void LanguageFileSetsTheWindowsTexts()
        {
            string lang = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lang");
            Directory.CreateDirectory(lang);
            // Each key is the form's type name, a dot, and a control name or a message key.
            File.WriteAllText(System.IO.Path.Combine(lang, "test.ini"), "IntegratedWebViewForm.btnBegin=Start\nIntegratedWebViewForm.folder.noexist=No folder\n");
            Global.config.setValue("Language", "test", false);
            try
            {
                using (var form = Ui.Open(Ui.Site(new { Name = "lang" })))
                {
                    Assert.Equal("Start", Ui.Find(form, "btnBegin").Text);
                    // btnClose has no entry in the file, so it keeps its built-in text.
                    Assert.Equal("关闭", Ui.Find(form, "btnClose").Text);
                    Assert.Equal("No folder", WinFormHelper.s(form, "folder.noexist", "x"));
                    // WinFormHelper.s falls back to the given default when the key is missing.
                    Assert.Equal("x", WinFormHelper.s(form, "other", "x"));
                }
            }
            finally
            {
                // Clears the language setting so later windows open with their built-in texts.
                Global.config.setValue("Language", "", false);
            }
        }
    }
}
