using System.Collections.Generic;

namespace Obremex.Download.Core
{
    public enum SiteStatus
    {
        Ready,
        Running,
        Gathering,
        DataExport,
        Complete,
        ProcessBreak,
        FinishBreak,
    }

    /// <summary>
    /// A run of a site: the data it gathers.
    /// </summary>
    public class Task
    {
        public DataPackage DataPackages = new DataPackage();

        public void Clear() => DataPackages = new DataPackage();
    }

    /// <summary>
    /// The data rows of a run.
    /// </summary>
    public class DataPackage
    {
        /// <summary>The cells by row index, then column name; a row written again is replaced.</summary>
        public Dictionary<int, Dictionary<string, string>> Cells = new Dictionary<int, Dictionary<string, string>>();
        /// <summary>The number of data rows; the next row is written at this index.</summary>
        public int rows;
    }

    /// <summary>
    /// A key address of a template: the answers of matching addresses are read.
    /// </summary>
    public class KeyUrlEntity
    {
        /// <summary>The pattern (regex) of the addresses.</summary>
        public string Pattern { get; set; }
        public string charset { get; set; } = "utf-8";
        /// <summary>The pattern of the resource addresses in the answer (group 1).</summary>
        public string ResourcePattern { get; set; }
        /// <summary>The data fields: column name -> pattern (group 1).</summary>
        public Dictionary<string, string> Fields { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// A site template, a JSON file.
    /// </summary>
    public class SiteTemplate
    {
        public string Name { get; set; }
        public string HelpUrl { get; set; }
        public string LoginUrl { get; set; }
        public string UserAgent { get; set; }
        /// <summary>The address of a set, with {0} for the input line.</summary>
        public string SetUrl { get; set; }
        public int PerSetDelay { get; set; } = 500;
        public bool AutoScrollPage { get; set; }
        /// <summary>"" scrolls by script, "devtools" by a mouse-wheel event.</summary>
        public string ScrollMode { get; set; }
        public Dictionary<string, string> Attributes { get; set; } = new Dictionary<string, string>();
        /// <summary>Browser scripts: name -> JavaScript.</summary>
        public Dictionary<string, string> BrowserScripts { get; set; } = new Dictionary<string, string>();
        public List<KeyUrlEntity> KeyUrls { get; set; } = new List<KeyUrlEntity>();
        /// <summary>Callbacks: name -> JavaScript function.</summary>
        public Dictionary<string, string> Callbacks { get; set; } = new Dictionary<string, string>();
    }
}
