using Obremex.Download.Core;
using Obremex.Download.Engine;
using System.Collections.Generic;

namespace Obremex.Download.Album
{
    public enum SetStatus
    {
        New,
        Processing,
        NeedReload,
        Loaded,
        Complete,
        Skip,
    }

    /// <summary>
    /// One input line: its address, its input parameters and the resources found there.
    /// </summary>
    public class Set
    {
        public string Url;
        /// <summary>The place of the line, from 1.</summary>
        public int Index;
        public List<string> InputParams = new List<string>();
        public Site Parent;
        public SetStatus Status;
        public List<Photo> Photos = new List<Photo>();
    }

    /// <summary>
    /// One resource of a set.
    /// </summary>
    public class Photo : IGatherObject
    {
        public Photo(string url)
        {
            Url = url;
        }

        public string Url { get; }
        public DownloadStatus Status { get; set; }
    }
}
