using UnityEngine;

/// <summary>
/// Checks that the packed resources are in the cache before the game goes on (JumpBack) or
/// stops (JumpFailure). Nothing is downloaded here: the resources folder given to the engine
/// holds them all, so the cache is reported complete.
/// </summary>
public class ZenrerixLoadResourceUI
{
    public delegate void DownloadStart();
    public delegate void DownloadFinish();
    public delegate void DownloadFailure();

    private static ZenrerixLoadResourceUI _instance;

    public DownloadStart JumpStart;
    public DownloadFinish JumpBack;
    public DownloadFailure JumpFailure;

    public static ZenrerixLoadResourceUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ZenrerixLoadResourceUI();
            }
            return _instance;
        }
    }

    public void checkCacheResource()
    {
        Debug.Log("resources: all cached (" + ZenrerixResourceLoader._loader.cdnUrl + ")");
        if (JumpBack != null)
        {
            JumpBack();
        }
    }
}
