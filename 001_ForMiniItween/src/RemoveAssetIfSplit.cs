using UnityEngine;

/// <summary>
/// Frees what a scene loaded once the game leaves it.
/// </summary>
public class RemoveAssetIfSplit
{
    public static RemoveAssetIfSplit rmSplit = new RemoveAssetIfSplit();

    public void releaseMemory(string sceneName)
    {
        Debug.Log("release " + sceneName + " assets");
        Resources.UnloadUnusedAssets();
    }
}
