/*
 * Keeps a disk cache of downloaded images under the app's temporary cache path, with an in-memory
 * index keyed by remote-URL hash that is stored in cache.dat as three lines per entry (hash, data
 * hash, last access) and loaded lazily on first use. Main-thread callers queue bytes to write with
 * PushCacheInQueue and file reads with LoadCachedImageData, then call UpdateCacheQueue repeatedly;
 * it starts one low-priority background thread at a time, alternating between a write pass and a
 * read pass. When the index grows past CACHE_FILES_LIMIT, the oldest entries are queued and the
 * write pass deletes them.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CacheManager {
    /// <summary>
    /// Read request for one cached file: Url is used as a local file path, and the read pass fills
    /// Data and Result before setting Ready, which the caller polls.
    /// </summary>
    public class LoadFileRequest
    {
        public LoadFileRequest(string _Url)
        {
            Url       = _Url;
        }

        public string Url      { get; private set; }
        public byte[] Data;
        public bool   Result   { get; set; }
        public bool   Ready    { get; set; }
    }

    /// <summary>
    /// Each write pass stores at most this many queued images, and each read pass serves at most
    /// FILES_REQUESTS_NUM_PER_THREAD_RATE requests.
    /// </summary>
    private const int CACHE_FILES_NUM_PER_THREAD_RATE = 1;
    private const int FILES_REQUESTS_NUM_PER_THREAD_RATE = 1;

    /// <summary>
    /// Index from remote-URL hash to CachedFileInfo; null until InitCacheData first runs, and
    /// written under m_CacheLock.
    /// </summary>
    static private Hashtable m_LocalCache;
    /// <summary>
    /// Pending writes keyed by remote-URL hash; this table is also the lock for the read-request
    /// queue.
    /// </summary>
    static private Hashtable m_CacheQueue;

    /// <summary>
    /// Entries chosen for eviction, newest removed from the front by EraseFiles so only the oldest
    /// remain; null until the first eviction.
    /// </summary>
    static private ArrayList m_DeleteQueue;

    static private Queue<LoadFileRequest> m_LoadCacheFileFromFSQueue;
    
    /// <summary>
    /// True when the next thread runs the write pass, false for the read pass; flipped after every
    /// thread start.
    /// </summary>
    static private bool m_ThreadIOQueueSwitch;

    static private object m_CacheLock;
    
    static private Thread m_CacheThread;

    static private string m_TemporaryCacheData;
    private static int CACHE_FILES_LIMIT = 500;

    
    private class CacheQueueItem
    {
        public byte[]   Source
        {
            get;set;
        }

        public string   DataHash
        {
            get;set;
        }
    }

    static CacheManager()
    {
        m_LocalCache              = null;
        m_CacheQueue              = new Hashtable();
        m_DeleteQueue             = null;
        m_LoadCacheFileFromFSQueue = new Queue<LoadFileRequest>();
        m_ThreadIOQueueSwitch     = true;

        m_CacheLock               = new object();
        m_CacheThread             = null;
        m_TemporaryCacheData      = Application.temporaryCachePath;
    }
    
    // Access only mainthread
    public static void PushCacheInQueue(string _RemoteUrlHash, byte[] _Source, string _DataHash)
    {
        lock(m_CacheQueue)
        {
            try
            {
                // Hashtable.Add throws ArgumentException for a hash already queued; it is only
                // logged, so the first queued bytes for a hash stay until the write pass takes
                // them.
                m_CacheQueue.Add(
                    _RemoteUrlHash, 
                new CacheQueueItem() { 
                    Source        = _Source, 
                    DataHash      = _DataHash 
                });
            }
            catch(ArgumentException e)
            {
                Print.Log(e.Message);
            }
        }
    }
    
    // Access only in mainthread
    public static string GetCachedFileDataHash(string _RemoteUrlhash)
    {
        if (m_LocalCache == null)
            InitCacheData();
        
        if (m_LocalCache.ContainsKey(_RemoteUrlhash)) {
            var info = m_LocalCache[_RemoteUrlhash] as CachedFileInfo;
            
            // A file missing from disk drops its stale entry and rewrites cache.dat, and the
            // caller gets null, the same as not cached.
            if (File.Exists(GetCachePath(info.RemoteUrlHash)) == false) {
                RemoveFromLocalCache(info.RemoteUrlHash);
                return null;
            }

            return info.DataHash;
        }

        return null;
    }
    
    // Access only in mainthread
    public static string GetCachedFileUrl(string _RemoteUrlHash)
    {
        if (m_LocalCache == null)
            InitCacheData();
        
        if (m_LocalCache.ContainsKey(_RemoteUrlHash))
        {
            var info = m_LocalCache[_RemoteUrlHash] as CachedFileInfo;

            if (File.Exists(GetCachePath(info.RemoteUrlHash)) == false)
            {
                RemoveFromLocalCache(info.RemoteUrlHash);
                return null;
            }
            
            return GetCachePath(info.RemoteUrlHash);
        }
        
        return null;
    }
    
    // Access only in mainthread
    public static void CancelCacheQueue()
    {
        // Only pending writes are dropped; queued read requests and the delete queue are left as
        // they are.
        lock(m_CacheQueue)
        {
            m_CacheQueue.Clear();
        }
    }
    
    // Access only in mainthread
    public static void LoadCachedImageData(LoadFileRequest _Request)
    {
        _Request.Ready = false;
        _Request.Data  = null;
        
        // Enqueued under the m_CacheQueue lock because the read pass dequeues under the same lock.
        lock(m_CacheQueue)
        {
            m_LoadCacheFileFromFSQueue.Enqueue(_Request);
        }
    }
    
    // Access only in mainthread
    public static void UpdateCacheQueue()
    {
        // At most one background thread exists; a new one starts only after the previous one has
        // stopped.
        if (ThreadIsFree())
        {
            if (CanUpdateCacheQueueBackground() || CanUpdateLoadFileRequestBackground())
            {
                if (m_ThreadIOQueueSwitch)
                    m_CacheThread          = new Thread(UpdateCacheQueueBackground);
                else
                    m_CacheThread          = new Thread(UpdateLoadFileRequestBackground);

                m_CacheThread.Priority = System.Threading.ThreadPriority.Lowest;
                m_CacheThread.Start();
                
                // The switch flips even when the chosen pass has no work, so that pass runs empty
                // and the other side is served on the next call.
                m_ThreadIOQueueSwitch = !m_ThreadIOQueueSwitch;
            }
        }
    }
    
    // Access only in mainthread
    private static bool ThreadIsFree()
    {
        return m_CacheThread == null || m_CacheThread.ThreadState == ThreadState.Stopped;
    }

    // Access only in BackgrounThread
    public static void CacheImage(byte[] _Source, string _RemoteUrlHash, string _DataHash)
    {
        lock(m_CacheLock)
        {
            if (m_LocalCache == null)
                InitCacheData();
            
            if (!Directory.Exists(GetCacheDir()))
                Directory.CreateDirectory(GetCacheDir());
            
            string localPath = GetCachePath(_RemoteUrlHash);
            
            try 
            {
                // FileMode.Create overwrites an existing file for the same hash.
                using (FileStream fileStream = new FileStream(localPath, FileMode.Create))
                    fileStream.Write(_Source, 0, _Source.Length);
                
                var info = new CachedFileInfo(_RemoteUrlHash, _DataHash);
                AddCacheData(_RemoteUrlHash, info);
            }
            catch(System.Exception e)
            {
                Print.LogError("CacheImage exception: " + e.Message);
            }
        }
        
        // Example: writing the 501st entry pushes the count above 500, so EraseFiles queues the
        // oldest files for deletion.
        if (m_LocalCache.Count > CACHE_FILES_LIMIT)
            EraseFiles();
        
    }
    
    // W - locked
    public static void RemoveFromLocalCache(string _RemoteUrlHash)
    {
        lock (m_CacheLock)
        {
            m_LocalCache.Remove(_RemoteUrlHash);
            // The whole cache.dat is rewritten from the index; callers already holding m_CacheLock
            // re-enter it, since a C# lock is re-entrant on the same thread.
            SaveCacheData();
        }
    }
    
    public static bool CompareHash(string _RemoteUrlHash, string _OriginalHash)
    {
        // Plain ordinal equality of the two hash strings.
        return _RemoteUrlHash == _OriginalHash;    
    }
    
    // Access only in Background thread
    // W - locked
    private static void UpdateDeleteQueue(int _Num)
    {
        if (m_DeleteQueue == null)
            return;

        lock(m_CacheLock)
        {
            // The snapshot is iterated while the live queue shrinks; RemoveAt(0) stays in step
            // because entries are handled from the front in the same order.
            CachedFileInfo[] files = m_DeleteQueue.ToArray(typeof(CachedFileInfo)) as CachedFileInfo[];

            int count = 0;
            foreach (CachedFileInfo file in files)
            {
                FileInfo fi = new FileInfo(GetCachePath(file.RemoteUrlHash));
                
                // The file name without .png is the remote-URL hash, as built by GetCachePath.
                string hash = fi.Name;
                hash        = hash.Replace(".png", string.Empty);
                
                if (m_LocalCache.ContainsKey(hash))
                    RemoveFromLocalCache(hash);
                
                fi.Delete();
                
                m_DeleteQueue.RemoveAt(0);

                // Stops after _Num deletions; the write pass calls this with 1 until the queue is
                // empty.
                if (++count >= _Num)
                    break;
            }
        }
    }
    
    // Access only in Background thread
    // W - locked
    static private void EraseFiles()
    {
        lock (m_CacheLock)
        {
            // The list comes back newest first, so removing from the front keeps recent files out
            // of the queue.
            m_DeleteQueue = GetSortedByUsageFileArr(GetCacheDir());

            // Example with 501 entries: countForRemove = 250 - 1 = 249 and endIndex = min(501 -
            // 249, 250) = 250, so the 250 newest are removed from the queue and the 251 oldest
            // stay queued for deletion.
            int countForRemove = Mathf.Max(0, m_DeleteQueue.Count / 2 - 1);
            int endIndex = Mathf.Min(Mathf.Max(0, m_DeleteQueue.Count - countForRemove), m_DeleteQueue.Count / 2);
            
            m_DeleteQueue.RemoveRange(0, endIndex);
        }
    }
 
    private static void InitCacheData()
    {
        // A fresh table is set first, so the index is usable and empty when cache.dat is missing.
        m_LocalCache = new Hashtable();
        
        try 
        {
            if (File.Exists(GetLocalCacheDataPath()) == false)
                return;
            
            using FileStream file       = new FileStream(GetLocalCacheDataPath(), FileMode.Open);
            using StreamReader reader   = new StreamReader(file);
            
            string hash                 = string.Empty;
            
            // Entries are read as three-line groups until an empty line or the end of the file.
            while ((hash = reader.ReadLine()) != string.Empty && hash != null)
            {
                string dataHash             = reader.ReadLine();
                // The stored time is only parsed, and a malformed value throws into the catch; the
                // new entry's LastAcess is the current UTC time, not the stored one.
                DateTime.Parse(reader.ReadLine());

                CachedFileInfo info         = new CachedFileInfo(hash, dataHash);

                // A repeated hash makes Add throw, which also ends in the catch.
                m_LocalCache.Add(hash, info);
            }
        }
        catch (System.Exception e)
        {
            Print.Log("Init cache error! (" + e.Message + ")");
            // Any read error deletes every file and subfolder of the cache folder and reloads,
            // giving an empty index because cache.dat is gone.
            EraseCache();
        }
    }
    
    // W - locked
    // W - hashtable m_LocalCache
    private static void EraseCache()
    {
        lock (m_CacheLock)
        {
            DirectoryInfo info  = new DirectoryInfo(GetCacheDir());
            
            foreach (FileInfo f in info.GetFiles())
                f.Delete();
            
            foreach (DirectoryInfo f in info.GetDirectories())
                f.Delete(true);
            
            InitCacheData();
        }
    }
    
    private static void SaveCacheData()
    {
        lock (m_CacheLock)
        {
            // FileMode.Create truncates, so afterwards the file holds exactly the current index.
            FileStream file             = new FileStream(GetLocalCacheDataPath(), FileMode.Create);
            StreamWriter writer         = new StreamWriter(file);
            
            writer.Write(GetSerializedLocalCacheData());
            
            writer.Close();
        }
    }

    // W - locked
    // W - hashtable m_LocalCache
    private static void AddCacheData(string _Hash, CachedFileInfo _Info)
    {
        lock (m_CacheLock)
        {
            // Removing first rewrites cache.dat without the old record, so the lines appended
            // below leave one record per hash.
            if (m_LocalCache.ContainsKey(_Hash))
                RemoveFromLocalCache(_Hash);
            
            m_LocalCache.Add(_Hash, _Info);

            FileStream file             = new FileStream(GetLocalCacheDataPath(), FileMode.Append);
            
            file.Seek(file.Length, SeekOrigin.Begin);
            
            StreamWriter writer         = new StreamWriter(file);
            
            writer.WriteLine(_Info.RemoteUrlHash);
            writer.WriteLine(_Info.DataHash);
            // The time is written in DateTime's default string form and read back by InitCacheData
            // with DateTime.Parse.
            writer.WriteLine(_Info.LastAcess);
            
            writer.Close();
        }
    }
    
    private static string GetSerializedLocalCacheData()
    {
        StringWriter writer = new StringWriter();

        foreach (DictionaryEntry entry in m_LocalCache)
        {
            var info = entry.Value as CachedFileInfo;

            writer.WriteLine(info.RemoteUrlHash);
            writer.WriteLine(info.DataHash);
            writer.WriteLine(info.LastAcess);
        }
        
        return writer.ToString();
    }
    
    private static string GetLocalCacheDataPath()
    {
        return GetCacheDir() + "/cache.dat";
    }
    
    private static string GetCachePath(string _Hash)
    {
        return GetCacheDir() + "/" + _Hash + ".png";
    }
    
    private static string GetCacheDir()
    {
        return m_TemporaryCacheData + "/imgcache";
    }
    
    private static ArrayList GetSortedByUsageFileArr( string dir )
    {
        // Insertion sort into descending LastAcess order: each entry goes before the first
        // existing entry that is not newer. Example with times 1, 3, 2: [1], then [3, 1], then 2
        // skips 3 and lands before 1, giving [3, 2, 1].
        ArrayList arr = new ArrayList();
        
        foreach (DictionaryEntry entry in m_LocalCache)
        {
            CachedFileInfo info = entry.Value as CachedFileInfo;
            CachedFileInfo[] ar_info = arr.ToArray(typeof(CachedFileInfo)) as CachedFileInfo[];

            int i;
            for (i = 0; i < ar_info.Length; i++ ) {
                if (info.LastAcess < ar_info[i].LastAcess)
                    continue;
                
                break;                
            }
            
            arr.Insert(i, info);
        } 
        
        return arr;
    }
    
    private static long GetDirSize(string _Path)
    {
        // Sums the sizes of the .png files directly in the folder, not in subfolders.
        string[] files  = Directory.GetFiles(_Path, "*.png");
        long bytes      = 0;
        
        foreach (string fl in files)
        {
            FileInfo fi = new FileInfo(fl);
            bytes      += fi.Length;
        }
        
        return bytes;
    }
    
    private static long GetLocalCacheSize()
    {
        return GetDirSize(GetCacheDir());
    }
    
    // Access only in mainthread
    private static bool CanUpdateCacheQueueBackground()
    {
        // A non-empty delete queue also starts a write pass, because that pass drains it.
        return m_CacheQueue.Count > 0 || (m_DeleteQueue != null && m_DeleteQueue.Count > 0);
    }
    
    // Background thread
    private static void UpdateCacheQueueBackground()
    {
        Hashtable cachedQueue = null;
        
        lock(m_CacheQueue)
        {
            // Working on a clone lets the file write run without holding the m_CacheQueue lock, so
            // main-thread pushes and read requests are not blocked by it.
            cachedQueue = (Hashtable)m_CacheQueue.Clone();
        }

        if (m_LocalCache == null)
            InitCacheData();

        // we cache CACHE_FILES_NUM_PER_THREAD_RATE files per cycle
        int cachedCount = 0;
        while(true)
        {
            foreach( DictionaryEntry item in cachedQueue )
            {
                var cacheInfo = item.Value as CacheQueueItem;

                CacheImage(cacheInfo.Source, item.Key as string, cacheInfo.DataHash);

                lock(m_CacheQueue)
                {
                    // The entry may already be gone if CancelCacheQueue cleared the queue
                    // meanwhile.
                    if (m_CacheQueue.ContainsKey(item.Key))
                        m_CacheQueue.Remove(item.Key);
                }
                // Only the first entry of the snapshot is written; with a rate of 1 the outer loop
                // then ends, so each pass stores one image.
                break;
            }
            ++cachedCount;
            if (cachedCount == CACHE_FILES_NUM_PER_THREAD_RATE)
                break;
        }
        
        // The rest of the pass deletes every queued eviction, one file at a time.
        while(true)
        {
            if (m_DeleteQueue == null)
                break;
            
            if (m_DeleteQueue.Count == 0)
                break;

            UpdateDeleteQueue(1);
        }
    }

    // Access only in mainthread
    private static bool CanUpdateLoadFileRequestBackground()
    {
        return m_LoadCacheFileFromFSQueue.Count > 0;
    }
    
    private static void UpdateLoadFileRequestBackground()
    {
        // The lock is held for the whole file read, so PushCacheInQueue and LoadCachedImageData
        // wait until it finishes.
        lock(m_CacheQueue)
        {
            int loadCount = 0;
            while(++loadCount <= FILES_REQUESTS_NUM_PER_THREAD_RATE && m_LoadCacheFileFromFSQueue.Count > 0)
                LoadFileRequestQueue(m_LoadCacheFileFromFSQueue.Dequeue());
        }
    }
    
    // Background thread
    private static void LoadFileRequestQueue(LoadFileRequest _Request)
    {
        try {
            
            if (File.Exists(_Request.Url))
            {
                using (FileStream fs = File.OpenRead(_Request.Url))
                    using (MemoryStream ms = new MemoryStream())
                {
                    // The buffer is sized to the file length and filled in one read.
                    _Request.Data = new byte [fs.Length];
                    fs.Read(_Request.Data, 0, (int)fs.Length);
                }
                _Request.Result   = true;
            }
            else
                _Request.Result   = false;
                    
        }
        catch(System.Exception e) {
            Print.Log("LoadCachedImageData exception: " + e.Message);
            _Request.Result       = false;
        }
        
        // Ready is set last on every path, including a missing file and an exception, so a polling
        // caller can then check Result.
        _Request.Ready = true;
    }
}
