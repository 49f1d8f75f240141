using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using UnityEngine;

/// <summary>
/// Brings the chosen server's config files (ConfigController's: daily and main tasks) from its cdn
/// into the document folder before the game goes on: a file missing or changed there is written
/// anew (JumpStart once the first one is, progress as the files come), then JumpBack; a cdn that
/// can't be reached gives JumpFailure. The download runs on its own thread; the callers' callbacks
/// hand their work to the main thread.
/// </summary>
public class LoadResourceUI
{
    public delegate void DownloadStart();
    public delegate void DownloadFinish();
    public delegate void DownloadFailure();

    private static LoadResourceUI _instance;

    public DownloadStart JumpStart;
    public DownloadFinish JumpBack;
    public DownloadFailure JumpFailure;

    // True while the files are being fetched.
    public static bool mIsDownloading = false;
    public bool mIsHidden = true;
    public float progress;

    public static LoadResourceUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LoadResourceUI();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Moves the shown progress on while a download runs, short of done.
    /// </summary>
    public void fakeDownloadProgress()
    {
        progress = Mathf.Min(progress + 0.1f, 0.99f);
    }

    public void checkCacheResource()
    {
        string cdn = ResourceLoader._loader.cdnUrl;
        progress = 0f;
        mIsDownloading = true;
        Thread download = new Thread(() => downloadConfigFiles(cdn));
        download.IsBackground = true;
        download.Start();
    }

    private void downloadConfigFiles(string cdn)
    {
        ConfigController config = ConfigController.getInstance();
        int count = config.getConfigFileCount();
        bool started = false;
        try
        {
            using (HttpClient client = new HttpClient())
            {
                for (int i = 0; i < count; i++)
                {
                    string file = config.getConfigFile(i);
                    byte[] data = client.GetByteArrayAsync(cdn + Path.GetFileName(file)).Result;
                    if (!File.Exists(file) || !sameBytes(File.ReadAllBytes(file), data))
                    {
                        if (!started && JumpStart != null)
                        {
                            JumpStart();
                        }
                        started = true;
                        File.WriteAllBytes(file, data);
                    }
                    progress = (i + 1f) / count;
                }
            }
        }
        catch (Exception e)
        {
            mIsDownloading = false;
            Debug.Log("resources: download failed (" + cdn + "): " + e.GetBaseException().Message);
            if (JumpFailure != null)
            {
                JumpFailure();
            }
            return;
        }
        mIsDownloading = false;
        mIsHidden = true;
        Debug.Log("resources: " + (started ? "downloaded" : "all cached") + " (" + cdn + ")");
        if (JumpBack != null)
        {
            JumpBack();
        }
    }

    private static bool sameBytes(byte[] a, byte[] b)
    {
        return ((ReadOnlySpan<byte>)a).SequenceEqual(b);
    }
}
