using Obremex.Download.Core;
using System;
using System.Windows.Forms;

namespace Obremex.Download
{
    static class Program
    {
        /// <summary>
        /// Opens the integrated browser window for the template named on the command line, or for
        /// the one that ships.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string template = args.Length > 0 ? args[0] : System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "templates", "images.json");
            Site site = new Site(template) { Parent = new Core.Task() };

            Application.EnableVisualStyles();
            using (IntegratedWebViewForm form = new IntegratedWebViewForm())
            {
                form.SetSite(site);
                form.ShowDialog();
            }
        }
    }
}
