/*
 * Items go into a locked queue, and one background thread takes them one at a time until the queue
 * is empty. It then clears its slot so that the next Begin starts a new thread. Each item gets up
 * to three tries and is saved under the ResourceSaveFolder setting with a name that does not
 * overwrite an existing file. Its Status moves from Processing to Complete, or through NeedRetry
 * to Failed.
 */
using Obremex.CommonLib.App;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace Obremex.Download.Engine
{
    public enum DownloadStatus
    {
        NotStart,
        Processing,
        NeedRetry,
        Complete,
        Failed,
    }

    /// <summary>
    /// A resource that DownloadManager fetches and saves.
    /// </summary>
    public interface IGatherObject
    {
        string Url { get; }
        DownloadStatus Status { get; set; }
    }

    public class GatherManager
    {
        public static readonly GatherManager Instance = new GatherManager();

        public bool EnableRun;
    }

    /// <summary>
    /// Downloads the queued items on one background thread into the ResourceSaveFolder setting.
    /// </summary>
    public class DownloadManager
    {
        private const int Tries = 3;

        public static readonly DownloadManager Instance = new DownloadManager();

        /// <summary>
        /// This lock also guards worker, which keeps the start and stop of the thread in step with
        /// the queue.
        /// </summary>
        private readonly Queue<IGatherObject> queue = new Queue<IGatherObject>();
        private Thread worker;

        /// <summary>
        /// Queues the item; begin starts the worker when it is not running.
        /// </summary>
        public void Enqueue(IGatherObject item, bool begin)
        {
            lock (queue)
            {
                queue.Enqueue(item);
            }
            if (begin)
            {
                Begin();
            }
        }

        /// <summary>
        /// Starts the worker unless it runs; it stops when the queue is empty.
        /// </summary>
        public void Begin()
        {
            lock (queue)
            {
                if (worker == null)
                {
                    worker = new Thread(run) { IsBackground = true };
                    worker.Start();
                }
            }
        }

        private void run()
        {
            while (true)
            {
                IGatherObject item;
                lock (queue)
                {
                    if (queue.Count == 0)
                    {
                        // Clearing worker under the same lock as the empty check means that an
                        // item queued after this gets a new thread from Begin.
                        worker = null;
                        return;
                    }
                    item = queue.Dequeue();
                }
                // The download runs outside the lock, so Enqueue is not blocked while a transfer
                // lasts.
                download(item);
            }
        }

        private void download(IGatherObject item)
        {
            item.Status = DownloadStatus.Processing;
            for (int i = 1; i <= Tries; i++)
            {
                try
                {
                    byte[] data;
                    using (var client = new WebClient())
                    {
                        data = client.DownloadData(item.Url);
                    }
                    // A write failure, such as a folder that does not exist, counts as a failed
                    // try, and the data is fetched again. An empty setting saves relative to the
                    // working directory.
                    File.WriteAllBytes(free_name(Global.config.getValue("ResourceSaveFolder"), item.Url), data);
                    item.Status = DownloadStatus.Complete;
                    return;
                }
                catch (Exception ex)
                {
                    Global.logs.AddDebug(string.Format("{0}: {1}", item.Url, ex.Message), false);
                    item.Status = DownloadStatus.NeedRetry;
                    // The pauses are 300, 600 and 900 ms after tries 1, 2 and 3, so an item that
                    // fails waits about 1.8 s in all.
                    Thread.Sleep(300 * i);
                }
            }
            item.Status = DownloadStatus.Failed;
        }

        /// <summary>
        /// The file named from the address, numbered when that name is taken.
        /// </summary>
        private static string free_name(string folder, string url)
        {
            // Only the last path segment counts and the query is dropped, so a path ending in
            // a/b.jpg gives b.jpg, and a bare host gives "" and then index.
            string name = Path.GetFileName(new Uri(url).LocalPath);
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            if (name == "")
            {
                name = "index";
            }
            string file = Path.Combine(folder, name);
            // When b.jpg exists, the name becomes b(1).jpg, then b(2).jpg, until a free name is
            // found.
            for (int i = 1; File.Exists(file); i++)
            {
                file = Path.Combine(folder, string.Format("{0}({1}){2}", Path.GetFileNameWithoutExtension(name), i, Path.GetExtension(name)));
            }
            return file;
        }
    }
}
