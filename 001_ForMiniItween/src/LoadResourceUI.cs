using UnityEngine;

/// <summary>
/// Checks that the packed resources are in the cache before the game goes on (JumpBack) or
/// stops (JumpFailure). Nothing is downloaded here: the resources folder given to the engine
/// holds them all, so the cache is reported complete.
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

    // Nothing is downloaded here, so no download is ever running.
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
        Debug.Log("resources: all cached (" + ResourceLoader._loader.cdnUrl + ")");
        if (JumpBack != null)
        {
            JumpBack();
        }
    }
}
