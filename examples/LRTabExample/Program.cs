using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obremex.Download.Examples
{
    /// <summary>
    /// An LRTabControl on a form: three named pages, and one page more made in code.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            var tabs = new LRTabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(new TabPage("下载") { Name = "pageDownload" });
            tabs.TabPages.Add(new TabPage("日志") { Name = "pageLog" });
            tabs.TabPages.Add(new TabPage("设置") { Name = "pageSettings" });
            tabs.TabPages.Add("代码页");

            var form = new Form { Text = "LRTabControl", ClientSize = new Size(480, 240) };
            form.Controls.Add(tabs);
            Application.Run(form);
        }
    }
}
