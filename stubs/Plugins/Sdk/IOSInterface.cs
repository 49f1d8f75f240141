// Stand-in for the game's iOS native plug-in bridge object (Objective-C side not available here): it holds the delegates the native side would call, and nothing native ever calls them.
using UnityEngine;

public class IOSInterface : MonoBehaviour
{
    public static IOSInterface self;

    public IAPDelegate _iapDelegate;
    public ReachabilityDelegate _reachabilityDelegate;
    public SinaWeiBoDelegate _sinaWeiBoDelegate;

    public static void CreateIOSInterfaceObject()
    {
        GameObject go = new GameObject("IOSInterface");
        self = go.AddComponent<IOSInterface>();
    }
}
