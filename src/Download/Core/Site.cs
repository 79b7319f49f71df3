using Newtonsoft.Json;
using Obremex.Download.Album;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Obremex.Download.Core
{
    /// <summary>
    /// A site made from a template, and the state of its run.
    /// </summary>
    public class Site
    {
        private readonly Jint.Engine engine = new Jint.Engine();
        private Set current;

        public Site(string templateFile)
        {
            CurrentTemplate = JsonConvert.DeserializeObject<SiteTemplate>(File.ReadAllText(templateFile));
            engine.SetValue("site", this);
        }

        public SiteTemplate CurrentTemplate { get; }
        public string LoginUrl => CurrentTemplate.LoginUrl;
        /// <summary>The request settings (UserAgent) are the template's.</summary>
        public SiteTemplate webRequest => CurrentTemplate;
        public int perset_delay => CurrentTemplate.PerSetDelay;
        public bool is_auto_scroll_page => CurrentTemplate.AutoScrollPage;
        public string scroll_mode => CurrentTemplate.ScrollMode;

        public SiteStatus Status;
        public List<Set> SelectedSets = new List<Set>();
        public Task Parent;
        public bool is_abort_by_script;
        public bool IsRequestedAll;
        public string browser_tip = "";
        /// <summary>The name of a browser script that the next timer tick runs.</summary>
        public string run_script_commond = "";

        public void init(bool is_abort)
        {
            is_abort_by_script = is_abort;
            IsRequestedAll = false;
            run_script_commond = "";
            current = null;
        }

        public string GetAttributeStringValue(string key, string def)
        {
            string value;
            return CurrentTemplate.Attributes.TryGetValue(key, out value) ? value : def;
        }

        public string get_set_url(string line)
        {
            string format = CurrentTemplate.SetUrl;
            return !string.IsNullOrEmpty(format) && format.Contains("{0}") ? format.Replace("{0}", line) : line;
        }

        public string get_browser_script_string(string name)
        {
            string script;
            return !string.IsNullOrEmpty(name) && CurrentTemplate.BrowserScripts.TryGetValue(name, out script) ? script : "";
        }

        /// <summary>
        /// Runs the template's callback of that name, a JavaScript function, and gives back its value
        /// as a plain .NET value; null when the template has none. The script sees the site as site.
        /// </summary>
        public object callback_function(string name, params object[] args)
        {
            string source;
            if (!CurrentTemplate.Callbacks.TryGetValue(name, out source))
            {
                return null;
            }
            lock (engine)
            {
                return engine.Invoke(engine.Evaluate("(" + source + ")"), args).ToObject();
            }
        }

        public void callback_set_start(Set set)
        {
            current = set;
            callback_function("set.start", set);
        }

        public void callback_set_over(Set set) => callback_function("set.over", set);

        public void browser_timer_callback(Set set) => callback_function("browser.timer", set);

        public bool verify_post_params(Set set, string url, string postData)
        {
            object result = callback_function("verify.post.params", set, url, postData);
            return result == null || Convert.ToBoolean(result);
        }

        /// <summary>
        /// Text, HTML, JSON, JavaScript and XML answers are read; images, fonts and media are not.
        /// </summary>
        public bool browser_allow(string contentType, string url)
        {
            string type = contentType.ToLowerInvariant();
            if (type.StartsWith("image/"))
            {
                return false;
            }
            return type.StartsWith("text/") || type.Contains("json") || type.Contains("javascript") || type.Contains("xml");
        }

        public KeyUrlEntity get_entity(string url)
        {
            return CurrentTemplate.KeyUrls.FirstOrDefault(q => Regex.IsMatch(url, q.Pattern));
        }

        /// <summary>
        /// Reads an answer of a key address: each resource address becomes a Photo of the set, once,
        /// and the fields one data row. True when anything was found.
        /// </summary>
        public bool browser_callback(Set set, string url, string content)
        {
            KeyUrlEntity entity = get_entity(url);
            if (entity == null)
            {
                return false;
            }
            bool found = false;
            if (!string.IsNullOrEmpty(entity.ResourcePattern))
            {
                foreach (Match match in Regex.Matches(content, entity.ResourcePattern, RegexOptions.Singleline))
                {
                    string value = WebUtility.HtmlDecode(match.Groups[1].Value.Trim());
                    Uri address;
                    if (value == "" || !Uri.TryCreate(new Uri(url), value, out address))
                    {
                        continue;
                    }
                    found = true;
                    if (!set.Photos.Exists(q => q.Url == address.AbsoluteUri))
                    {
                        set.Photos.Add(new Photo(address.AbsoluteUri));
                    }
                }
            }
            var row = entity.Fields.ToDictionary(q => q.Key,
                q => WebUtility.HtmlDecode(Regex.Match(content, q.Value, RegexOptions.Singleline).Groups[1].Value.Trim()));
            if (row.Values.Any(q => q != ""))
            {
                DataPackage data = Parent.DataPackages;
                data.Cells[data.rows] = row;
                data.rows++;
                found = true;
            }
            return found;
        }

        /// <summary>
        /// Reads the HTML that the page handed over for the current set; the set is Loaded when
        /// anything was found.
        /// </summary>
        public void browser_callback(List<string> htmls)
        {
            Set set = current;
            if (set == null)
            {
                return;
            }
            bool found = false;
            foreach (string html in htmls)
            {
                found |= browser_callback(set, set.Url, html);
            }
            if (found)
            {
                set.Status = SetStatus.Loaded;
            }
        }
    }
}
