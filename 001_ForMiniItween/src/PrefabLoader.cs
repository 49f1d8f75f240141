using UnityEngine;

/// <summary>
/// Loads the game's assets: the unpacked ones shipped with the game (UnPack/..., the data tables
/// among them) and the packed ones (Pack/...), which the download step puts in the same
/// resources folder here.
/// </summary>
public static class PrefabLoader
{
    public static Object unPackLoader(string path)
    {
        return Resources.Load(path);
    }

    public static Object getPrefab(string path, LoadType type)
    {
        return Resources.Load(path);
    }

    /// <summary>
    /// Assets shared by every language.
    /// </summary>
    public static Object getCommonPrefab(string path, LoadType type)
    {
        return Resources.Load(path);
    }
}
