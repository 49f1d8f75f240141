using UnityEngine;

/// <summary>
/// Loads the prefabs of the recruit, PVP, reward, raiders, daily mission and super evolution
/// screens from their folder (Pack/galbelixPrefabs/ unless the caller names another): GetPrefab
/// gives the prefab itself (to instantiate, or to keep as a template); GetPrefabClass makes an
/// instance of the prefab named after the class and gives its component of that class (added to
/// it when the prefab has none).
/// </summary>
public static class GalbelixLoadPrefab
{
    const string PREFAB_FOLDER = "Pack/galbelixPrefabs/";

    public static GameObject GetPrefab(string name)
    {
        return PrefabLoader.getPrefab(PREFAB_FOLDER + name, LoadType.GAMEOBJECT) as GameObject;
    }

    public static T GetPrefabClass<T>() where T : Component
    {
        return GetPrefabClass<T>(PREFAB_FOLDER);
    }

    public static T GetPrefabClass<T>(string folder) where T : Component
    {
        GameObject prefab = PrefabLoader.getPrefab(folder + typeof(T).Name, LoadType.GAMEOBJECT) as GameObject;
        if (prefab == null)
        {
            return null;
        }
        GameObject go = Object.Instantiate(prefab) as GameObject;
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }
}
