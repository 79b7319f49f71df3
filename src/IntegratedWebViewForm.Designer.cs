namespace Obremex.Download
{
    partial class IntegratedWebViewForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnClose = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.btnLogin = new System.Windows.Forms.Button();
            this.btnClearCookie = new System.Windows.Forms.Button();
            this.btnUserBrowser = new System.Windows.Forms.Button();
            this.btnDevTools = new System.Windows.Forms.Button();
            this.lblUrls = new System.Windows.Forms.Label();
            this.webView21 = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.tbxLog = new System.Windows.Forms.TextBox();
            this.tbxUrls = new System.Windows.Forms.TextBox();
            this.cbxIsAutoScrollPage = new System.Windows.Forms.CheckBox();
            this.cbxAutoClose = new System.Windows.Forms.CheckBox();
            this.lblAutoPage1 = new System.Windows.Forms.Label();
            this.lblAutoPage3 = new System.Windows.Forms.Label();
            this.lblAutoPage2 = new System.Windows.Forms.Label();
            this.cbxSeconds = new System.Windows.Forms.ComboBox();
            this.cbxDistance = new System.Windows.Forms.ComboBox();
            this.btnBegin = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnClearInput = new System.Windows.Forms.Button();
            this.btnClearLog = new System.Windows.Forms.Button();
            this.btnOpenFolder = new System.Windows.Forms.Button();
            this.btnViewHelp = new System.Windows.Forms.Button();
            this.btnSkipCurrent = new System.Windows.Forms.Button();
            this.btnCopyLog = new System.Windows.Forms.Button();
            this.btnCopyInput = new System.Windows.Forms.Button();
            this.cbxSplitExcel = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.webView21)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(1156, 499);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(83, 34);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(609, 22);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(75, 34);
            this.btnLogin.TabIndex = 5;
            this.btnLogin.Text = "访问登录页";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // btnClearCookie
            // 
            this.btnClearCookie.Location = new System.Drawing.Point(687, 22);
            this.btnClearCookie.Name = "btnClearCookie";
            this.btnClearCookie.Size = new System.Drawing.Size(81, 34);
            this.btnClearCookie.TabIndex = 5;
            this.btnClearCookie.Text = "清除Cookie";
            this.btnClearCookie.UseVisualStyleBackColor = true;
            this.btnClearCookie.Click += new System.EventHandler(this.btnClearCookie_Click);
            // 
            // btnUserBrowser
            // 
            this.btnUserBrowser.Location = new System.Drawing.Point(772, 22);
            this.btnUserBrowser.Name = "btnUserBrowser";
            this.btnUserBrowser.Size = new System.Drawing.Size(103, 34);
            this.btnUserBrowser.TabIndex = 5;
            this.btnUserBrowser.Text = "在浏览器中打开";
            this.btnUserBrowser.UseVisualStyleBackColor = true;
            this.btnUserBrowser.Click += new System.EventHandler(this.btnUserBrowser_Click);
            // 
            // btnDevTools
            // 
            this.btnDevTools.Location = new System.Drawing.Point(878, 22);
            this.btnDevTools.Name = "btnDevTools";
            this.btnDevTools.Size = new System.Drawing.Size(84, 34);
            this.btnDevTools.TabIndex = 5;
            this.btnDevTools.Text = "开发者工具";
            this.btnDevTools.UseVisualStyleBackColor = true;
            this.btnDevTools.Click += new System.EventHandler(this.btnDevTools_Click);
            // 
            // lblUrls
            // 
            this.lblUrls.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblUrls.AutoSize = true;
            this.lblUrls.Location = new System.Drawing.Point(10, 9);
            this.lblUrls.Name = "lblUrls";
            this.lblUrls.Size = new System.Drawing.Size(149, 12);
            this.lblUrls.TabIndex = 18;
            this.lblUrls.Text = "请输入网址（每行一个）：";
            // 
            // webView21
            // 
            this.webView21.AllowExternalDrop = true;
            this.webView21.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.webView21.CreationProperties = null;
            this.webView21.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webView21.Location = new System.Drawing.Point(441, 62);
            this.webView21.Name = "webView21";
            this.webView21.Size = new System.Drawing.Size(798, 224);
            this.webView21.TabIndex = 6;
            this.webView21.ZoomFactor = 1D;
            // 
            // tbxLog
            // 
            this.tbxLog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxLog.Location = new System.Drawing.Point(441, 317);
            this.tbxLog.Multiline = true;
            this.tbxLog.Name = "tbxLog";
            this.tbxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxLog.Size = new System.Drawing.Size(798, 178);
            this.tbxLog.TabIndex = 7;
            // 
            // tbxUrls
            // 
            this.tbxUrls.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tbxUrls.Location = new System.Drawing.Point(12, 24);
            this.tbxUrls.MaxLength = 3276700;
            this.tbxUrls.Multiline = true;
            this.tbxUrls.Name = "tbxUrls";
            this.tbxUrls.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbxUrls.Size = new System.Drawing.Size(423, 471);
            this.tbxUrls.TabIndex = 7;
            // 
            // cbxIsAutoScrollPage
            // 
            this.cbxIsAutoScrollPage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxIsAutoScrollPage.AutoSize = true;
            this.cbxIsAutoScrollPage.Location = new System.Drawing.Point(926, 293);
            this.cbxIsAutoScrollPage.Name = "cbxIsAutoScrollPage";
            this.cbxIsAutoScrollPage.Size = new System.Drawing.Size(72, 16);
            this.cbxIsAutoScrollPage.TabIndex = 10;
            this.cbxIsAutoScrollPage.Text = "自动翻页";
            this.cbxIsAutoScrollPage.UseVisualStyleBackColor = true;
            // 
            // cbxAutoClose
            // 
            this.cbxAutoClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxAutoClose.AutoSize = true;
            this.cbxAutoClose.Location = new System.Drawing.Point(812, 293);
            this.cbxAutoClose.Name = "cbxAutoClose";
            this.cbxAutoClose.Size = new System.Drawing.Size(108, 16);
            this.cbxAutoClose.TabIndex = 10;
            this.cbxAutoClose.Text = "完成后自动关闭";
            this.cbxAutoClose.UseVisualStyleBackColor = true;
            this.cbxAutoClose.CheckedChanged += new System.EventHandler(this.cbxAutoClose_CheckedChanged);
            // 
            // lblAutoPage1
            // 
            this.lblAutoPage1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAutoPage1.AutoSize = true;
            this.lblAutoPage1.Location = new System.Drawing.Point(1004, 295);
            this.lblAutoPage1.Name = "lblAutoPage1";
            this.lblAutoPage1.Size = new System.Drawing.Size(17, 12);
            this.lblAutoPage1.TabIndex = 15;
            this.lblAutoPage1.Text = "每";
            // 
            // lblAutoPage3
            // 
            this.lblAutoPage3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAutoPage3.AutoSize = true;
            this.lblAutoPage3.Location = new System.Drawing.Point(1205, 295);
            this.lblAutoPage3.Name = "lblAutoPage3";
            this.lblAutoPage3.Size = new System.Drawing.Size(29, 12);
            this.lblAutoPage3.TabIndex = 15;
            this.lblAutoPage3.Text = "像素";
            // 
            // lblAutoPage2
            // 
            this.lblAutoPage2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAutoPage2.AutoSize = true;
            this.lblAutoPage2.Location = new System.Drawing.Point(1092, 295);
            this.lblAutoPage2.Name = "lblAutoPage2";
            this.lblAutoPage2.Size = new System.Drawing.Size(41, 12);
            this.lblAutoPage2.TabIndex = 14;
            this.lblAutoPage2.Text = "秒滚动";
            // 
            // cbxSeconds
            // 
            this.cbxSeconds.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxSeconds.FormattingEnabled = true;
            this.cbxSeconds.Location = new System.Drawing.Point(1027, 291);
            this.cbxSeconds.Name = "cbxSeconds";
            this.cbxSeconds.Size = new System.Drawing.Size(60, 20);
            this.cbxSeconds.TabIndex = 17;
            // 
            // cbxDistance
            // 
            this.cbxDistance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxDistance.FormattingEnabled = true;
            this.cbxDistance.Location = new System.Drawing.Point(1139, 291);
            this.cbxDistance.Name = "cbxDistance";
            this.cbxDistance.Size = new System.Drawing.Size(60, 20);
            this.cbxDistance.TabIndex = 16;
            // 
            // btnBegin
            // 
            this.btnBegin.Location = new System.Drawing.Point(441, 22);
            this.btnBegin.Name = "btnBegin";
            this.btnBegin.Size = new System.Drawing.Size(71, 34);
            this.btnBegin.TabIndex = 19;
            this.btnBegin.Text = "开始";
            this.btnBegin.UseVisualStyleBackColor = true;
            this.btnBegin.Click += new System.EventHandler(this.btnBegin_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(372, 29);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(63, 23);
            this.btnRefresh.TabIndex = 5;
            this.btnRefresh.Text = "访问网址";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnClearInput
            // 
            this.btnClearInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClearInput.Location = new System.Drawing.Point(11, 493);
            this.btnClearInput.Name = "btnClearInput";
            this.btnClearInput.Size = new System.Drawing.Size(51, 28);
            this.btnClearInput.TabIndex = 1;
            this.btnClearInput.Text = "清除";
            this.btnClearInput.UseVisualStyleBackColor = true;
            this.btnClearInput.Click += new System.EventHandler(this.btnClearInput_Click);
            // 
            // btnClearLog
            // 
            this.btnClearLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClearLog.Location = new System.Drawing.Point(440, 493);
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.Size = new System.Drawing.Size(51, 28);
            this.btnClearLog.TabIndex = 1;
            this.btnClearLog.Text = "清除";
            this.btnClearLog.UseVisualStyleBackColor = true;
            this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
            // 
            // btnOpenFolder
            // 
            this.btnOpenFolder.Location = new System.Drawing.Point(515, 22);
            this.btnOpenFolder.Name = "btnOpenFolder";
            this.btnOpenFolder.Size = new System.Drawing.Size(71, 34);
            this.btnOpenFolder.TabIndex = 19;
            this.btnOpenFolder.Text = "打开目录";
            this.btnOpenFolder.UseVisualStyleBackColor = true;
            this.btnOpenFolder.Click += new System.EventHandler(this.btnOpenFolder_Click);
            // 
            // btnViewHelp
            // 
            this.btnViewHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnViewHelp.Location = new System.Drawing.Point(1158, 22);
            this.btnViewHelp.Name = "btnViewHelp";
            this.btnViewHelp.Size = new System.Drawing.Size(81, 34);
            this.btnViewHelp.TabIndex = 5;
            this.btnViewHelp.Text = "查阅教程";
            this.btnViewHelp.UseVisualStyleBackColor = true;
            this.btnViewHelp.Click += new System.EventHandler(this.btnViewHelp_Click);
            // 
            // btnSkipCurrent
            // 
            this.btnSkipCurrent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSkipCurrent.Location = new System.Drawing.Point(441, 288);
            this.btnSkipCurrent.Name = "btnSkipCurrent";
            this.btnSkipCurrent.Size = new System.Drawing.Size(99, 27);
            this.btnSkipCurrent.TabIndex = 1;
            this.btnSkipCurrent.Text = "跳过当前任务";
            this.btnSkipCurrent.UseVisualStyleBackColor = true;
            this.btnSkipCurrent.Click += new System.EventHandler(this.btnSkipCurrent_Click);
            // 
            // btnCopyLog
            // 
            this.btnCopyLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCopyLog.Location = new System.Drawing.Point(489, 493);
            this.btnCopyLog.Name = "btnCopyLog";
            this.btnCopyLog.Size = new System.Drawing.Size(51, 28);
            this.btnCopyLog.TabIndex = 1;
            this.btnCopyLog.Text = "复制";
            this.btnCopyLog.UseVisualStyleBackColor = true;
            this.btnCopyLog.Click += new System.EventHandler(this.btnCopyLog_Click);
            // 
            // btnCopyInput
            // 
            this.btnCopyInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCopyInput.Location = new System.Drawing.Point(56, 493);
            this.btnCopyInput.Name = "btnCopyInput";
            this.btnCopyInput.Size = new System.Drawing.Size(51, 28);
            this.btnCopyInput.TabIndex = 1;
            this.btnCopyInput.Text = "复制";
            this.btnCopyInput.UseVisualStyleBackColor = true;
            this.btnCopyInput.Click += new System.EventHandler(this.btnCopyInput_Click);
            // 
            // cbxSplitExcel
            // 
            this.cbxSplitExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbxSplitExcel.AutoSize = true;
            this.cbxSplitExcel.Location = new System.Drawing.Point(284, 500);
            this.cbxSplitExcel.Name = "cbxSplitExcel";
            this.cbxSplitExcel.Size = new System.Drawing.Size(150, 16);
            this.cbxSplitExcel.TabIndex = 20;
            this.cbxSplitExcel.Text = "每个网址单独保存Excel";
            this.cbxSplitExcel.UseVisualStyleBackColor = true;
            this.cbxSplitExcel.CheckedChanged += new System.EventHandler(this.cbxSplitExcel_CheckedChanged);
            // 
            // IntegratedWebViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1241, 537);
            this.Controls.Add(this.cbxSplitExcel);
            this.Controls.Add(this.tbxLog);
            this.Controls.Add(this.cbxDistance);
            this.Controls.Add(this.cbxSeconds);
            this.Controls.Add(this.btnOpenFolder);
            this.Controls.Add(this.btnBegin);
            this.Controls.Add(this.lblAutoPage2);
            this.Controls.Add(this.lblAutoPage3);
            this.Controls.Add(this.lblUrls);
            this.Controls.Add(this.lblAutoPage1);
            this.Controls.Add(this.cbxIsAutoScrollPage);
            this.Controls.Add(this.cbxAutoClose);
            this.Controls.Add(this.btnViewHelp);
            this.Controls.Add(this.btnClearCookie);
            this.Controls.Add(this.tbxUrls);
            this.Controls.Add(this.webView21);
            this.Controls.Add(this.btnDevTools);
            this.Controls.Add(this.btnUserBrowser);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnCopyLog);
            this.Controls.Add(this.btnClearLog);
            this.Controls.Add(this.btnCopyInput);
            this.Controls.Add(this.btnClearInput);
            this.Controls.Add(this.btnSkipCurrent);
            this.Controls.Add(this.btnClose);
            this.Name = "IntegratedWebViewForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "批量下载(浏览器集成模式)";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WebLoginForm_FormClosed);
            this.Load += new System.EventHandler(this.WebLoginForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.webView21)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.Button btnClearCookie;
        private System.Windows.Forms.Button btnUserBrowser;
        private System.Windows.Forms.Button btnDevTools;
        private System.Windows.Forms.Label lblUrls;
        private Microsoft.Web.WebView2.WinForms.WebView2 webView21;
        private System.Windows.Forms.TextBox tbxLog;
        private System.Windows.Forms.TextBox tbxUrls;
        private System.Windows.Forms.CheckBox cbxIsAutoScrollPage;
        private System.Windows.Forms.CheckBox cbxAutoClose;
        private System.Windows.Forms.Label lblAutoPage1;
        private System.Windows.Forms.Label lblAutoPage3;
        private System.Windows.Forms.Label lblAutoPage2;
        private System.Windows.Forms.ComboBox cbxSeconds;
        private System.Windows.Forms.ComboBox cbxDistance;
        private System.Windows.Forms.Button btnBegin;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnClearInput;
        private System.Windows.Forms.Button btnClearLog;
        private System.Windows.Forms.Button btnOpenFolder;
        private System.Windows.Forms.Button btnViewHelp;
        private System.Windows.Forms.Button btnSkipCurrent;
        private System.Windows.Forms.Button btnCopyLog;
        private System.Windows.Forms.Button btnCopyInput;
        private System.Windows.Forms.CheckBox cbxSplitExcel;
    }
}
