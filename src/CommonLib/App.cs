/*
 * Global shares one settings store, read once from config.ini beside the program, and one log
 * queue. Config keeps key=value lines in a dictionary that each get and set locks, and a save
 * rewrites the whole file. Logs carries lines from any thread to the one that drains them.
 * MultiLanguage loads the file that the Language setting names as a second Config, and sets the
 * Text of a form and all its controls from it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Obremex.CommonLib.App
{
    public static class Global
    {
        /// <summary>
        /// This is read when Global is first used. Without the file, every get gives its default.
        /// </summary>
        public static Config config = new Config(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini"));
        public static Logs logs = new Logs();
    }

    /// <summary>
    /// Settings in a plain key=value file; a missing key gives the caller's default.
    /// </summary>
    public class Config
    {
        private readonly string file;
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public Config(string file)
        {
            this.file = file;
            if (!File.Exists(file))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                // The line splits at its first '=', so a=b=c gives key a and value b=c. Lines with
                // no '=' or with an empty key are skipped, and a later duplicate key wins.
                int i = line.IndexOf('=');
                if (i > 0)
                {
                    values[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
            }
        }

        public string getValue(string key) => getStringValue(key, "");

        public string getStringValue(string key, string def)
        {
            lock (values)
            {
                string value;
                return values.TryGetValue(key, out value) ? value : def;
            }
        }

        public bool getBoolValue(string key, bool def)
        {
            string value = getStringValue(key, null);
            // Only 1 or true, in any case, reads as true. Any other stored value, such as yes,
            // gives false rather than the default.
            return value == null ? def : value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public int getIntValue(string key, int def)
        {
            int value;
            // A missing key gives "" here, which fails to parse, so the default comes back, as it
            // does for a value like abc.
            return int.TryParse(getValue(key), out value) ? value : def;
        }

        /// <summary>
        /// Sets the value at once; save writes the file now, else it reaches the file with the next save.
        /// </summary>
        public void setValue(string key, string value, bool save)
        {
            lock (values)
            {
                values[key] = value;
                if (save)
                {
                    // The whole dictionary is written, not just this key, so lines of the original
                    // file without '=' are lost on the first save.
                    File.WriteAllLines(file, values.Select(q => q.Key + "=" + q.Value));
                }
            }
        }

        public void setBoolValue(string key, bool value, bool save) => setValue(key, value ? "1" : "0", save);
    }

    /// <summary>
    /// Lines for the window's log box: a work thread adds them while the UI timer takes them, each once.
    /// </summary>
    public class Logs
    {
        private readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();

        public void AddInfo(string text) => lines.Enqueue(text);

        public void AddDebug(string text, bool show)
        {
            Debug.WriteLine(text);
            if (show)
            {
                AddInfo(text);
            }
        }

        public List<string> getInfo(int max)
        {
            var list = new List<string>();
            string line;
            // The count is checked before dequeuing, so no line is taken and then dropped; a max
            // of 0 takes nothing.
            while (list.Count < max && lines.TryDequeue(out line))
            {
                list.Add(line);
            }
            return list;
        }
    }

    public static class MultiLanguage
    {
        /// <summary>
        /// The language file that the setting Language names, lang/&lt;Language&gt;.ini beside the
        /// program (FormName.ControlName=text lines); null when there is none.
        /// </summary>
        internal static Config texts()
        {
            string language = Global.config.getValue("Language");
            string file = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lang", language + ".ini");
            // The file is read again on every call. An empty or missing Language setting gives
            // null.
            return language != "" && File.Exists(file) ? new Config(file) : null;
        }

        public static void applay_form(Form form)
        {
            Config texts = MultiLanguage.texts();
            if (texts != null)
            {
                apply(texts, form.Name, form);
            }
        }

        private static void apply(Config texts, string formName, Control control)
        {
            // Keys always use the form's name, even for controls nested in panels. An empty text
            // leaves the control as it is, and the walk still goes on into its children.
            string text = texts.getValue(formName + "." + control.Name);
            if (text != "")
            {
                control.Text = text;
            }
            foreach (Control child in control.Controls)
            {
                apply(texts, formName, child);
            }
        }
    }
}
