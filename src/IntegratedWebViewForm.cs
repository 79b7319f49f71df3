/*
 * Drives an embedded WebView2 browser through a list of URLs, captures the network responses that
 * the Site object asks for, and hands that content to the Site for extraction before queuing
 * downloads and exporting data. btnBegin_Click turns each non-blank line of the URL box into a Set
 * and starts DoWork on a background thread. For each Set, DoWork publishes it through curSet and
 * is_need_load, then polls until the Set's Status changes. timer1_Tick runs on the UI thread: it
 * sees the flag and navigates, runs pending scripts, copies queued log lines into the log box and
 * scrolls the page. CoreWebView2_WebResourceResponseReceived decodes matching responses and calls
 * site.browser_callback; on success it sets the Set to Loaded, which lets DoWork move on.
 * InitializeAsync has to finish first, because LoadUrl does nothing while CoreWebView2 is still
 * null.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Core.DevToolsProtocolExtension;
using Obremex.CommonLib.App;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Model;
using Obremex.CommonLib.Util;
using Obremex.Download.Album;
using Obremex.Download.Core;
using Obremex.Download.Engine;
using Obremex.Framework.Cloud;
using Obremex.Framework.UI.WinForm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obremex.Download
{
    public partial class IntegratedWebViewForm : Form
    {
        public bool isEnableShow;
        /// <summary>
        /// timer1_Tick polls this command; SetUserAgent is turned back into Nothing and makes the
        /// browser navigate to ShowUrl.
        /// </summary>
        public BrowserCmd browserCmd;
        public string RequestData = "";
        public Site site;
        protected string _btn_old_text = "";
        public bool isDisableConfirmButton;
        /// <summary>
        /// Time of the last automatic scroll; timer1_Tick compares it with the configured interval
        /// in seconds and updates it only when it actually scrolls.
        /// </summary>
        DateTime dtLastScrollOverTime = DateTime.Now;
        DateTime dtEnter;
        /// <summary>
        /// The Set being collected. DoWork writes it on the worker thread, while timer1_Tick, the
        /// response handler, the upload routine and the skip button read it on the UI thread. Until
        /// the first run it is null, and those handlers then return at once.
        /// </summary>
        public Set curSet;
        /// <summary>
        /// Handoff flag for navigation. DoWork sets it for each new Set, and the response handler
        /// sets it when the Site marks a Set NeedReload; timer1_Tick clears it and navigates to
        /// curSet.Url.
        /// </summary>
        bool is_need_load = false;
        /// <summary>
        /// Assigned in InitializeAsync only after EnsureCoreWebView2Async succeeds;
        /// AutomatedFileUpload uses it for DOM queries through the DevTools protocol.
        /// </summary>
        private DevToolsProtocolHelper devToolsHelper;
        private CoreWebView2Environment environment;
        public Selection selection;
        /// <summary>
        /// The cookie container, cookie table and URL list are created here, so callers can fill
        /// them before the form is shown.
        /// </summary>
        public IntegratedWebViewForm()
        {
            this.StartPosition = FormStartPosition.CenterScreen;
            InitializeComponent();

            cc = new System.Net.CookieContainer();
            cookies = new Hashtable();
            CookieUrls = new List<string>();
        }

        public string LoginSuccessFlag { get; set; }
        public CookieContainer cc { get; set; }
        public string ShowUrl { get; set; }
        public string LoginUrl { get; set; }
        public string CookieUrl { get; set; }
        public List<string> CookieUrls { get; set; }
        public string Headers { get; set; }
        public string LoginTip { get; set; }
        public bool IsHttps { get; set; }
        public Hashtable cookies { get; set; }
        public string Domain { get; set; }
        public string Flag { get; set; }

        /// <summary>
        /// Has to be called before the form loads, because InitializeAsync, timer1_Tick and the
        /// button handlers use site without checking it for null.
        /// </summary>
        public void SetSite(Site s) => site = s;

        private void setTip(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
            }
        }

        /// <summary>
        /// InitializeAsync is async void and is not awaited, so everything below runs while the
        /// browser environment is still being created. Navigation requested in the meantime is
        /// dropped by LoadUrl.
        /// </summary>
        private void WebLoginForm_Load(object sender, EventArgs e)
        {
            InitializeAsync();

            if (Global.config.getBoolValue("InnerBrowser.IsShowMax", false))
            {
                this.WindowState = FormWindowState.Maximized;
            }

            #region 初始化滚动设置
            // Fixed choices for the auto-scroll interval in seconds; the Name and Value of each
            // entry are the same text.
            List<Dictionary> seconds = new List<Dictionary>();
            seconds.Add(new Dictionary() { Name = "1", Value = "1" });
            seconds.Add(new Dictionary() { Name = "2", Value = "2" });
            seconds.Add(new Dictionary() { Name = "3", Value = "3" });
            seconds.Add(new Dictionary() { Name = "4", Value = "4" });
            seconds.Add(new Dictionary() { Name = "5", Value = "5" });
            seconds.Add(new Dictionary() { Name = "8", Value = "8" });
            seconds.Add(new Dictionary() { Name = "10", Value = "10" });
            seconds.Add(new Dictionary() { Name = "15", Value = "15" });
            seconds.Add(new Dictionary() { Name = "20", Value = "20" });
            seconds.Add(new Dictionary() { Name = "30", Value = "30" });
            this.cbxSeconds.DataSource = seconds;
            this.cbxSeconds.ValueMember = "Value";
            this.cbxSeconds.DisplayMember = "Name";
            // The saved text is applied after DataSource is bound so that the stored choice is
            // selected. The TextChanged handler is attached only afterwards, so this first
            // assignment is not written back to the config.
            this.cbxSeconds.Text = Global.config.getStringValue("WebView2.AutoScroll.Seconds", "1");
            this.cbxSeconds.TextChanged += cbxSeconds_TextChanged;

            List<Dictionary> distances = new List<Dictionary>();
            distances.Add(new Dictionary() { Name = "50", Value = "50" });
            distances.Add(new Dictionary() { Name = "100", Value = "100" });
            distances.Add(new Dictionary() { Name = "200", Value = "200" });
            distances.Add(new Dictionary() { Name = "300", Value = "300" });
            distances.Add(new Dictionary() { Name = "400", Value = "400" });
            distances.Add(new Dictionary() { Name = "500", Value = "500" });
            distances.Add(new Dictionary() { Name = "800", Value = "800" });
            distances.Add(new Dictionary() { Name = "1000", Value = "1000" });
            distances.Add(new Dictionary() { Name = "2000", Value = "2000" });
            this.cbxDistance.DataSource = distances;
            this.cbxDistance.ValueMember = "Value";
            this.cbxDistance.DisplayMember = "Name";
            this.cbxDistance.Text = Global.config.getStringValue("WebView2.AutoScroll.Distance", "500");
            this.cbxDistance.TextChanged += cbxDistance_TextChanged;

            // Setting Checked raises CheckedChanged when the value changes, and the handler writes
            // the same value back to the config.
            this.cbxAutoClose.Checked = Global.config.getBoolValue("WebView2.IsAutoClose", true);
            this.cbxSplitExcel.Checked = Global.config.getBoolValue("IsExcelSplitSave", false);
            #endregion

            MultiLanguage.applay_form(this);
            dtEnter = System.DateTime.Now;

            if (!string.IsNullOrEmpty(LoginTip))
            {
                setTip(LoginTip);
            }

            // The designer sets no Interval, so the WinForms default of 100 ms applies and
            // timer1_Tick runs about ten times per second.
            this.timer1.Start();

            if (this.site != null)
            {
                // Puts the current template name in front of the window title, for example
                // "Template 批量下载(浏览器集成模式)".
                this.Text = string.Format("{0} {1}", site.CurrentTemplate.Name, this.Text);
            }
        }

        private void cbxSeconds_TextChanged(object sender, EventArgs e)
        {
            Global.config.setValue("WebView2.AutoScroll.Seconds", cbxSeconds.Text, false);
        }

        private void cbxDistance_TextChanged(object sender, EventArgs e)
        {
            Global.config.setValue("WebView2.AutoScroll.Distance", cbxDistance.Text, false);
        }
        /// <summary>
        /// 检测是否安装了 WebView2 运行时
        /// </summary>
        /// <returns></returns>
        public bool CheckWebView2Installation()
        {
            // GetAvailableBrowserVersionString throws when no runtime is found. That case is
            // logged and treated like an empty version, so both lead to false.
            try
            {
                string version = CoreWebView2Environment.GetAvailableBrowserVersionString();
                if (!string.IsNullOrEmpty(version))
                {
                    return true; // 已安装
                }
            }
            catch (Exception ex)
            {
                // 记录异常日志
                log($"检查 WebView2 运行时时发生错误：{ex.Message}", true);
            }
            return false; // 未安装
        }
        /// <summary>
        /// If the runtime is missing, it offers to open the download page and returns, leaving
        /// CoreWebView2 null. Otherwise it creates the environment, attaches the control, gets the
        /// DevTools helper, applies the user agent, subscribes to events, exposes the script
        /// callback object and then loads the help page.
        /// </summary>
        private async void InitializeAsync()
        {
            if (!CheckWebView2Installation())
            {
                if (System.Windows.Forms.MessageBox.Show("未检测到 WebView2 运行时，需要现在安装吗？", "", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                {
                    return;
                }
                Process.Start("https://go.microsoft.com/fwlink/p/?LinkId=2124703");
                return;
            }

            // 1. 创建 CoreWebView2Environment 选项
            var environmentOptions = new CoreWebView2EnvironmentOptions()
            {
                Language = site.GetAttributeStringValue("WebView.Language", "zh-CN"),
            };

            // 2. 使用选项初始化 CoreWebView2Environment

            string browserFolder = System.Windows.Forms.Application.StartupPath + "\\" + "webview2_x86_137";
            // A runtime folder next to the executable is used when it exists. An empty folder path
            // makes CreateAsync fall back to the installed runtime.
            if (!Directory.Exists(browserFolder))
            {
                browserFolder = "";
            }
            environment = await CoreWebView2Environment.CreateAsync(browserFolder, null, environmentOptions);

            // 3. 初始化 WebView2 控件
            await this.webView21.EnsureCoreWebView2Async(this.environment);

            // 4. 在 EnsureCoreWebView2Async 成功后，获取 DevToolsProtocolHelper
            this.devToolsHelper = this.webView21.CoreWebView2.GetDevToolsProtocolHelper();

            // The Site's request user agent replaces the browser default only when it is set, so
            // pages see the same agent as the Site's own requests.
            if (!string.IsNullOrEmpty(this.site.webRequest.UserAgent))
            {
                webView21.CoreWebView2.Settings.UserAgent = this.site.webRequest.UserAgent;
            }

            this.webView21.CoreWebView2.NavigationStarting += CoreWebView2_NavigationStarting;
            this.webView21.CoreWebView2.NavigationCompleted += CoreWebView2_NavigationCompleted;
            this.webView21.CoreWebView2.StatusBarTextChanged += CoreWebView2_StatusBarTextChanged;
            
            webView21.CoreWebView2.DOMContentLoaded += CoreWebView2_DOMContentLoaded;
            // The object is exposed under the host-object name webBrowserObj. The document-created
            // script then copies it into a global variable, so page scripts can call
            // webBrowserObj.DoCmd or ReceiveHtmlData directly. That script runs in every document
            // created after this point, before the page's own scripts.
            webView21.CoreWebView2.AddHostObjectToScript("webBrowserObj", new ScriptCallbackObject(this.site));
            await webView21.CoreWebView2.AddScriptToExecuteOnDocumentCreatedAsync(
                "var webBrowserObj = window.chrome.webview.hostObjects.webBrowserObj;");


            // 订阅事件
            webView21.CoreWebView2.WebResourceResponseReceived += CoreWebView2_WebResourceResponseReceived;

            // Shows the template's help page first, if it has one.
            if (!string.IsNullOrEmpty(site.CurrentTemplate.HelpUrl))
            {
                LoadUrl(site.CurrentTemplate.HelpUrl);
            }
        }

        private void CoreWebView2_DOMContentLoaded(object sender, CoreWebView2DOMContentLoadedEventArgs e)
        {
            // The Site decides for each page URL whether to upload automatically. A null answer
            // means no decision and nothing happens; any other answer must be a bool for the cast
            // below.
            object result = site.callback_function("is.auto.fileupload", webView21.Source);
            if (result == null)
            {
                return;
            }

            if ((bool)result)
            {
                // 1. 查找文件上传控件 并赋值（使用流的方式）
                AutomatedFileUpload();
            }
        }

        // 添加自动化上传方法
        public async void AutomatedFileUpload()
        {
            // Uploading needs a Set to take the input from, so it does nothing before a run
            // starts.
            if (curSet == null)
            {
                return;
            }
            try
            {
                // script1 is passed to DOM.querySelector as a CSS selector, and script2 is
                // JavaScript run after the files are set. Both are looked up by name from the
                // Site's browser scripts.
                string script1 = site.get_browser_script_string("upload_input_controll_script");
                string script2 = site.get_browser_script_string("upload_submit_script");
                // The Site turns the current Set into the local file path that goes into the
                // input.
                object result = site.callback_function("set.getinput", curSet);
                if (result == null)
                {
                    return;
                }
                string fileEntity = result.ToString();

                // Waits one second after DOMContentLoaded so that page scripts have time to build
                // the upload input.
                await System.Threading.Tasks.Task.Delay(1000);

                // 1.1 获取 document 节点
                var document = await devToolsHelper.DOM.GetDocumentAsync();

                // 1.2 获取 <input type="file"> 节点
                int nodeId = await devToolsHelper.DOM.QuerySelectorAsync(document.NodeId, script1);

                // The query returns 0 when no element matches the selector, so the upload stops
                // here with a debug log entry.
                if (nodeId <= 0)
                {
                    Global.logs.AddDebug("未找到文件上传输入框", true);
                    return;
                }

                // Sets the file list directly through the DevTools protocol, so no file picker
                // opens.
                await devToolsHelper.DOM.SetFileInputFilesAsync(
                    files: new[] { fileEntity }, // 本地文件路径
                    nodeId: nodeId); // 关联上一步获取的节点ID

                // 2. 自动点击“上传”按钮
                if (!string.IsNullOrEmpty(script2))
                {
                    await webView21.CoreWebView2.ExecuteScriptAsync(script2);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the DevTools calls or the script is shown to the user rather than
                // rethrown from this async void method.
                System.Windows.Forms.MessageBox.Show($"自动化上传过程中出现错误: {ex.Message}");
            }
        }
        private void CoreWebView2_WebResourceRequested(object sender, CoreWebView2WebResourceRequestedEventArgs e)
        {
        }

        // 处理 WebResourceResponseReceived 事件中的逻辑
        private async void CoreWebView2_WebResourceResponseReceived(object sender, CoreWebView2WebResourceResponseReceivedEventArgs e)
        {
            // Each of the checks below returns early: no active Set, no response, a status other
            // than 200, a CORS preflight request, a Content-Type the Site rejects, or a URL with
            // no matching Site entity. Only responses that pass every check are read.
            string url = e.Request.Uri;
            if (curSet == null)
            {
                return;
            }
            if (e.Response == null)
            {
                return;
            }
            if (e.Response.StatusCode != (int)HttpStatusCode.OK)
            {
                return;
            }
            if (e.Request.Method == "OPTIONS")
            {
                return;
            }

            if (e.Response.Headers.Contains("Content-Type") &&
                !site.browser_allow(e.Response.Headers.GetHeader("Content-Type"), url))
            {
                return;
            }

            KeyUrlEntity entity = site.get_entity(url);
            if (entity == null)
            {
                return;
            }

            // The charset of the matched entity decodes both the request body and the response
            // body.
            Encoding charset = Encoding.GetEncoding(entity.charset);
            string postData = "";
            // 处理post数据
            if (e.Request.Content != null && e.Request.Content.Length > 0)
            {
                // A request body is copied out and decoded so that the Site can check that the
                // POST parameters belong to the current Set; a mismatch drops the response.
                MemoryStream postStream = new MemoryStream();
                e.Request.Content.CopyTo(postStream);
                postData = charset.GetString(postStream.ToArray());

                if (!site.verify_post_params(curSet, url, postData))
                {
                    return;
                }
            }

            // 使用异步方法获取资源内容
            Stream contentStream = null;
            MemoryStream memoryStream = null;

            try
            {
                // The body is fetched asynchronously and copied into memory before decoding, and
                // the original stream is released straight after the copy.
                contentStream = await e.Response.GetContentAsync();

                if (contentStream == null)
                    return;

                // 将流复制到MemoryStream中
                memoryStream = new MemoryStream();
                contentStream.CopyTo(memoryStream);

                // 释放原始流
                contentStream.Dispose();
                contentStream = null;

                string content = charset.GetString(memoryStream.ToArray());
                // browser_callback parses the content into the Set. If it returns false and the
                // Site has marked the Set NeedReload, the next timer tick navigates to the Set's
                // URL again.
                bool isOk = site.browser_callback(curSet, url, content);
                if (!isOk)
                {
                    if (curSet.Status == SetStatus.NeedReload)
                    {
                        is_need_load = true;
                    }
                }
                memoryStream.Dispose();
                memoryStream = null;

                // 处理返回结果
                if (isOk)
                {
                    // Loaded is one of the statuses that ends DoWork's wait loop for this Set.
                    curSet.Status = SetStatus.Loaded;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged here, so the Set keeps its status and DoWork keeps
                // waiting.
                Global.logs.AddInfo(ex.Message);
                // 确保在异常情况下释放资源
                contentStream?.Dispose();
                memoryStream?.Dispose();
            }
        }

        private void CoreWebView2_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
        }

        private void CoreWebView2_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {

        }

        private void CoreWebView2_StatusBarTextChanged(object sender, object e)
        {
        }

        /// <summary>
        /// With the timestamp a line reads "text...14:05", using the short time format of the
        /// current culture. Without it only the text is written. Every line ends with CRLF.
        /// </summary>
        private void log(string text, bool is_append_time = true)
        {
            if (is_append_time)
                this.tbxLog.AppendText($"{text}...{DateTime.Now.ToShortTimeString()}\r\n");
            else
                this.tbxLog.AppendText($"{text}\r\n");
        }

        /// <summary>
        /// The abort flag makes the polling loops in DoWork exit. Closing raises FormClosed, which
        /// calls disposed.
        /// </summary>
        private void do_continue()
        {
            if (site != null)
            {
                site.is_abort_by_script = true;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnContinue_Click(object sender, EventArgs e)
        {
            do_continue();
        }

        /// <summary>
        /// Hides the form instead of closing it, so the browser control and the form stay alive.
        /// The abort flag stops the worker loops, and selection tells the caller that the user
        /// aborted.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.site.is_abort_by_script = true;
            this.DialogResult = DialogResult.Cancel;
            this.selection = Selection.Abort;
            this.Hide();
        }

        /// <summary>
        /// Navigates to the first non-blank trimmed line only; for lines "", "  a  ", "b" it loads
        /// "a".
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            foreach (string line in tbxUrls.Lines)
            {
                if (!String.IsNullOrEmpty(line.Trim()))
                {
                    LoadUrl(line.Trim());
                    return;
                }
            }
        }

        /// <summary>
        /// Empty URLs are ignored, and so are calls made before the browser is initialized, without
        /// any message.
        /// </summary>
        public void LoadUrl(string url)
        {
            if (String.IsNullOrEmpty(url))
            {
                return;
            }

            if (this.webView21.CoreWebView2 != null)
            {
                this.webView21.CoreWebView2.Navigate(url);
            }
        }

        /// <summary>
        /// Runs on the UI thread and carries state from the worker thread and the Site into the
        /// browser: reloads, one-off scripts, log output, completion and auto-scroll.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (this.site == null)
            {
                return;
            }
            if (this.is_need_load && this.curSet != null)
            {
                this.is_need_load = false;
                this.LoadUrl(this.curSet.Url);
            }

            if (site != null)
            {
                // run_script_commond names a script to run once. It is cleared before the script
                // runs, so it is not repeated, and a failed script is logged by the continuation
                // instead of being lost.
                string script = site.get_browser_script_string(site.run_script_commond);
                if (!String.IsNullOrEmpty(script))
                {
                    site.run_script_commond = "";
                    try
                    {
                        this.webView21.CoreWebView2?.ExecuteScriptAsync(script).ContinueWith(t => Global.logs.AddInfo(t.Exception.InnerException.Message), TaskContinuationOptions.OnlyOnFaulted);
                    }
                    catch (Exception ex)
                    {
                        Global.logs.AddInfo(ex.Message);
                    }
                }
                // Gives the Site a chance to act on every tick, even when no Set is active yet.
                site.browser_timer_callback(this.curSet);
            }

            // Copies up to 100 queued log messages per tick into the log box, without adding a
            // timestamp.
            var list = Global.logs.getInfo(100);
            foreach (var item in list)
            {
                this.log(item, false);
            }

            // DoWork sets Complete when it ends; this resets the button and sets the status back
            // to Ready so the next Begin starts a new run.
            if (site.Status == SiteStatus.Complete)
            {
                this.btnBegin.Text = "开始";
                site.Status = SiteStatus.Ready;
            }

            if (this.browserCmd == BrowserCmd.SetUserAgent)
            {
                this.browserCmd = BrowserCmd.Nothing;
                LoadUrl(this.ShowUrl);
            }

            // With Seconds 3 and Distance 500, the page moves down 500 pixels about every 3
            // seconds. The checkbox is overwritten from site.is_auto_scroll_page at each interval,
            // so it shows the Site's setting rather than the user's click.
            int seconds = Global.config.getIntValue("WebView2.AutoScroll.Seconds", 1);
            int distance = Global.config.getIntValue("WebView2.AutoScroll.Distance", 500);

            if ((System.DateTime.Now - dtLastScrollOverTime).TotalSeconds > seconds)
            {
                this.cbxIsAutoScrollPage.Checked = site.is_auto_scroll_page;
                if (this.cbxIsAutoScrollPage.Checked && this.webView21.CoreWebView2 != null)
                {
                    // An empty scroll_mode scrolls with window.scrollBy, and "devtools" sends a
                    // synthetic wheel event; any other value does not scroll.
                    if (string.IsNullOrEmpty(site.scroll_mode))
                    {
                        this.webView21.CoreWebView2.ExecuteScriptAsync(string.Format("window.scrollBy(0, {0});", distance));
                    }
                    else if (site.scroll_mode == "devtools")
                    {
                        ScrollViaCDP(distance);
                    }
                    this.dtLastScrollOverTime = DateTime.Now;
                }
            }
        }

        // ----------------------
        // 核心滚动方法
        // ----------------------
        private async System.Threading.Tasks.Task ScrollViaCDP(int distance)
        {
            // The wheel event is sent at the centre of the control, for example at (399, 112) for
            // a 798x224 view. A positive deltaY scrolls the page down.
            string eventParams = System.Text.Json.JsonSerializer.Serialize(new
            {
                type = "mouseWheel",
                x = this.webView21.Width / 2,  // X坐标
                y = this.webView21.Height / 2, // Y坐标
                deltaX = 0,            // 水平滚动量
                deltaY = distance            // 垂直滚动量
            });

            await this.webView21.CoreWebView2.CallDevToolsProtocolMethodAsync("Input.dispatchMouseEvent", eventParams);
        }

        /// <summary>
        /// Sets the abort flag so the worker loops exit, and stops the timer before disposing the
        /// browser so that no later tick uses the disposed control.
        /// </summary>
        public void disposed()
        {
            if (this.site != null)
            {
                site.is_abort_by_script = true;
            }
            this.timer1.Stop();
            this.webView21.Stop();
            this.webView21.Dispose();
        }

        private void WebLoginForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            disposed();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (this.site != null && !String.IsNullOrEmpty(this.site.LoginUrl))
            {
                this.LoadUrl(this.site.LoginUrl);
            }
        }

        /// <summary>
        /// Changes the zoom by 0.1 per call, for example from 1.0 to 1.1 or to 0.9.
        /// </summary>
        private void set_zoom(bool isAdd)
        {
            double zoomFactor = webView21.ZoomFactor;
            if (isAdd)
            {
                webView21.ZoomFactor = zoomFactor + 0.1; // 0.1是可调整的步长
            }
            else
            {
                webView21.ZoomFactor = zoomFactor - 0.1; // 0.1是可调整的步长
            }
        }

        /// <summary>
        /// Calls set_zoom with true, so the zoom goes up by 0.1.
        /// </summary>
        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            set_zoom(true);
        }

        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            set_zoom(false);
        }

        /// <summary>
        /// Clears cookies and web storage for the whole browser profile, then reloads so the page
        /// loads without its old session.
        /// </summary>
        private async void btnClearCookie_Click(object sender, EventArgs e)
        {
            await webView21.CoreWebView2.Profile.ClearBrowsingDataAsync(
                CoreWebView2BrowsingDataKinds.IndexedDb |
                CoreWebView2BrowsingDataKinds.LocalStorage |
                CoreWebView2BrowsingDataKinds.WebSql |
                CoreWebView2BrowsingDataKinds.CacheStorage |
                CoreWebView2BrowsingDataKinds.Cookies
                );

            webView21.Reload();
        }

        private void btnApplayUA_Click(object sender, EventArgs e)
        {
        }

        private void btnApplyCookie_Click(object sender, EventArgs e)
        {
        }

        private void llHelpUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string url = "";
            if (site != null && site.CurrentTemplate != null)
                url = site.CurrentTemplate.HelpUrl;
            if (!string.IsNullOrEmpty(url))
                Process.Start(url);
        }

        /// <summary>
        /// Opens the current page address in the system's default browser.
        /// </summary>
        private void btnUserBrowser_Click(object sender, EventArgs e)
        {
            if (webView21.CoreWebView2 != null && !string.IsNullOrEmpty(webView21.CoreWebView2.Source))
            {
                Process.Start(webView21.CoreWebView2.Source);
            }
        }


        private void cbxManaulCookie_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void btnManaulCookie_Click(object sender, EventArgs e)
        {
        }

        private void btnDevTools_Click(object sender, EventArgs e)
        {
            this.webView21.CoreWebView2.OpenDevToolsWindow();
        }

        private void btnChangeUA_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ignore as the dialog result lets the caller tell "skip this" apart from Cancel and OK;
        /// the form is hidden, not closed.
        /// </summary>
        private void btnAbortCurrent_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Ignore;
            this.Hide();
        }

        private void timer_scroll_Tick(object sender, EventArgs e)
        {

        }

        private void cbxAutoClose_CheckedChanged(object sender, EventArgs e)
        {
            Global.config.setBoolValue("WebView2.IsAutoClose", this.cbxAutoClose.Checked, true);
        }

        /// <summary>
        /// Runs on the worker thread started by btnBegin_Click and works in three phases. First it
        /// loads each Set in the browser one at a time and queues its photos. Then it waits until
        /// each Set's downloads have finished. Finally it exports the collected data to Excel.
        /// </summary>
        void DoWork()
        {
            // Copying the list keeps the loops stable when the stop button clears
            // site.SelectedSets during the run.
            List<Set> sets = new List<Set>();
            sets.AddRange(site.SelectedSets);
            Global.logs.AddInfo(string.Format("计划执行{0}条任务", sets.Count));
            Global.logs.AddInfo("开始执行提取任务");
            site.Status = SiteStatus.Gathering;

            Core.Task task = site.Parent;

            bool isExcelSingleSheet = Global.config.getBoolValue("IsExcelSplitSave", false);
            string exportDataPackage = Global.config.getValue("ExportDataPackage");
            string saveFolder = Global.config.getValue("ResourceSaveFolder");
            Obremex.CommonLib.IO.Path.createFolder(saveFolder);

            // One timestamp is shared by every export of the run, so split files are named
            // "<stamp>_<Index>.xlsx" and a combined export is named "<stamp>.xlsx".
            string folder_fmt = DateTime.Now.ToString("yyyy-MM-dd HHmmss");

            foreach (Set set in sets)
            {
                if (string.IsNullOrEmpty(set.Url))
                {
                    continue;
                }
                // Only New Sets are published for navigation. A Set in any other status still goes
                // through the wait below and does not become curSet.
                if (set.Status == SetStatus.New)
                {
                    this.curSet = set;
                    this.is_need_load = true;
                    set.Status = SetStatus.Processing;
                }
                this.site.callback_set_start(set);

                // Polls every perset_delay ms until the response handler sets Loaded, the Set is
                // Complete or skipped, or the run is aborted.
                while (true)
                {
                    if (site.is_abort_by_script || set.Status == SetStatus.Loaded || set.Status == SetStatus.Complete || set.Status == SetStatus.Skip)
                    {
                        break;
                    }
                    Thread.Sleep(site.perset_delay);
                }

                foreach (var q in set.Photos)
                {
                    DownloadManager.Instance.Enqueue(q, true);
                }

                this.site.callback_set_over(set);

                // Per-Set export happens only when split saving is on, ExportDataPackage is "1"
                // and the package has cells. After saving, the package's row count is reduced by
                // one.
                if (isExcelSingleSheet && !string.IsNullOrEmpty(exportDataPackage) && exportDataPackage == "1" && task.DataPackages.Cells.Count > 0)
                {
                    string xlsxPath = String.Format("{0}\\{1}_{2}.xlsx", saveFolder, folder_fmt, set.Index);
                    if (!ExcelIOHelper.Instance.Save07File(xlsxPath, task.DataPackages, "sheet1"))
                    {
                        Global.logs.AddInfo(string.Format("#{0}/{1}任务 导出数据包时发生错误", set.Index, sets.Count));
                    }
                    task.DataPackages.rows = task.DataPackages.rows - 1;
                    Global.logs.AddInfo(string.Format("#{0}/{1}任务 已完成数据包导出，开始进行下个任务", set.Index, sets.Count));
                }
                else
                {
                    Global.logs.AddInfo(string.Format("#{0}/{1}任务 提取完成，已提交到下载队列，开始进行下个任务", set.Index, sets.Count));
                }
            }

            site.Status = SiteStatus.DataExport;
            Global.logs.AddInfo("所有任务已完成提取，开始执行下载任务");
            foreach (Set set in sets)
            {
                bool isFinished = false;
                bool isStopped = false;

                // Re-checks every perset_delay ms until none of the Set's photos is NotStart,
                // Processing or NeedRetry. An abort, Skip or Complete ends the wait early.
                do
                {
                    //如果退出，则不再循环提取结果
                    if (site.is_abort_by_script || set.Status == SetStatus.Skip || set.Status == SetStatus.Complete)
                    {
                        isStopped = true;
                        break;
                    }

                    Thread.Sleep(site.perset_delay);

                    // The Set counts as finished unless some photo is still pending; an empty
                    // photo list finishes at once.
                    isFinished = true;
                    foreach (var q in set.Photos)
                    {
                        DownloadStatus status = q.Status;
                        if (status == DownloadStatus.Processing || status == DownloadStatus.NeedRetry || status == DownloadStatus.NotStart)
                        {
                            isFinished = false;
                            break;
                        }
                    }
                } while (!isFinished);

                // Only Sets whose wait ran to the end are marked Complete; skipped or aborted ones
                // keep their status.
                if (!isStopped)
                {
                    set.Status = SetStatus.Complete;
                }

                Global.logs.AddInfo(string.Format("#{0}/{1}任务 已完成下载，开始进行下个任务", set.Index, sets.Count));
            }

            Global.logs.AddInfo("所有任务已完成下载，开始执行数据导出");

            //执行数据分析：导出到收集箱
            if (!isExcelSingleSheet && !string.IsNullOrEmpty(exportDataPackage) && exportDataPackage == "1" && task.DataPackages.Cells.Count > 0)
            {
                string xlsxPath = String.Format("{0}\\{1}.xlsx", saveFolder, folder_fmt);
                if (!ExcelIOHelper.Instance.Save07File(xlsxPath, task.DataPackages, "sheet1"))
                {
                    Global.logs.AddInfo("导出数据包时发生错误");
                }
            }

            Thread.Sleep(site.perset_delay);

            // timer1_Tick turns Complete back into Ready and resets the button text.
            site.Status = SiteStatus.Complete;
            site.browser_tip = "任务已完成";

            Global.logs.AddInfo("所有任务已完成，请打开目录查看结果");
        }

        /// <summary>
        /// Acts as a toggle. In Ready, ProcessBreak or FinishBreak it clears the previous state,
        /// builds the Sets and starts a run; in any other status it stops the run.
        /// </summary>
        private void btnBegin_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(tbxUrls.Text))
            {
                System.Windows.Forms.MessageBox.Show("请输入网址");
                tbxUrls.Focus();
                return;
            }
            string[] uData;
            if (site.Status == SiteStatus.Ready || site.Status == SiteStatus.ProcessBreak || site.Status == SiteStatus.FinishBreak)
            {
                site.Parent.Clear();
                site.init(false);
                site.SelectedSets.Clear();
                tbxLog.Clear();
                site.browser_tip = "";
                this.btnBegin.Text = "停止";
                site.is_abort_by_script = false;
                site.Status = SiteStatus.Running;

                // Lines are split on LF, and CR is stripped before trimming, so both CRLF and LF
                // input work; blank lines produce no Set and do not use up an index.
                uData = tbxUrls.Text.Split('\n');
                int num = 1; //序号
                foreach (string q in uData)
                {
                    string url = q.Replace("\r", "");
                    url = url.Trim();

                    if (!String.IsNullOrEmpty(url))
                    {
                        Set set = new Set();

                        // A line such as "{red, 42}page" takes the first braced group as input
                        // parameters ["red", "42"] and removes every occurrence of "{red, 42}",
                        // leaving "page" as the URL.
                        if (url.StartsWith("{"))
                        {
                            // 使用正则表达式匹配花括号内的内容（包括花括号）
                            string pattern = @"{.*?}";
                            string match = RegexHelper.MatchOnceSingleLine(url, pattern);

                            // 分割匹配到的内容
                            string[] values = RegexHelper.MatchOnceSingleLine(match, @"(?<={).*?(?=})").Split(',');
                            foreach (string value in values)
                            {
                                set.InputParams.Add(value.Trim());
                            }
                            url = url.Replace(match, "");
                        }

                        set.Parent = site;
                        // The Site can rewrite the URL. Index counts from 1 over the non-blank
                        // lines, and set.setinput receives the URL as it stood before rewriting.
                        set.Url = site.get_set_url(url);
                        set.Index = num;
                        site.SelectedSets.Add(set);
                        num++;
                        this.site.callback_function("set.setinput", set, url);
                    }
                }
                // The worker thread starts first; gathering and the download manager are then
                // enabled so the photos DoWork queues can be processed.
                new Thread(DoWork).Start();

                GatherManager.Instance.EnableRun = true;
                DownloadManager.Instance.Begin(); //开始下载

            }
            else
            {
                // Setting the abort flag makes DoWork's loops exit, and the status goes straight
                // back to Ready.
                site.is_abort_by_script = true;
                site.SelectedSets.Clear();
                site.Status = SiteStatus.Ready;
            }


        }

        private void btnClearInput_Click(object sender, EventArgs e)
        {
            tbxUrls.Clear();
        }

        private void btnClearLog_Click(object sender, EventArgs e)
        {
            tbxLog.Clear();
        }

        private void btnOpenFolder_Click(object sender, EventArgs e)
        {
            string folder = Global.config.getValue("ResourceSaveFolder");

            if (String.IsNullOrEmpty(folder))
            {
                return;
            }

            if (Directory.Exists(folder))
            {
                Process.Start(folder);
            }
            else
            {
                // The message is looked up under "folder.noexist" and falls back to the Chinese
                // text with the folder path in front.
                MessageBox.Show(WinFormHelper.s(this, "folder.noexist", folder + "目录不存在，请下载完毕后再打开"));
            }
        }

        private void btnViewHelp_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(site.CurrentTemplate.HelpUrl))
            {
                LoadUrl(site.CurrentTemplate.HelpUrl);
            }
        }

        /// <summary>
        /// Skip ends DoWork's wait for this Set, and in the download phase the Set counts as
        /// stopped, so it is not marked Complete.
        /// </summary>
        private void btnSkipCurrent_Click(object sender, EventArgs e)
        {
            if (curSet != null)
            {
                this.curSet.Status = SetStatus.Skip;
            }
        }

        private void btnCopyInput_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Clipboard.SetText(this.tbxUrls.Text);
        }

        private void btnCopyLog_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Clipboard.SetText(this.tbxLog.Text);
        }
        private void cbxSplitExcel_CheckedChanged(object sender, EventArgs e)
        {
            Global.config.setBoolValue("IsExcelSplitSave", cbxSplitExcel.Checked, true);
        }

        #region 资源对象
        // 供页面脚本调用的回调对象
        [ClassInterface(ClassInterfaceType.AutoDual)]
        [ComVisible(true)]
        public class ScriptCallbackObject
        {
            /// <summary>
            /// Passed to AddHostObjectToScript. The ComVisible and AutoDual attributes make its
            /// public methods callable from page JavaScript through COM dispatch.
            /// </summary>
            Site _site;
            public ScriptCallbackObject(Site site)
            {
                _site = site;
            }
            // 确保方法可以被COM互操作暴露
            public void DoCmd(string cmd)
            {
                // The cmd argument is not looked at; every call sets IsRequestedAll on the Site.
                _site.IsRequestedAll = true;
            }

            /// <summary>
            /// Expects a JSON array of strings, for example
            /// ["&lt;p&gt;a&lt;/p&gt;","&lt;p&gt;b&lt;/p&gt;"], which becomes a list of two HTML
            /// fragments passed to the Site.
            /// </summary>
            public void ReceiveHtmlData(string jsonHtmlArray)
            {
                // 解析JSON数组
                List<string> htmlList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(jsonHtmlArray);

                this._site.browser_callback(htmlList);
            }


        }

        #endregion
    }
}
