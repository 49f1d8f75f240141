using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every scene change and every object made from a prefab goes through here, so that the textures
/// the objects of a scene brought in are released when the scene is left.
/// </summary>
public static class EmptyLoad
{
    //the scene loaded last (null before the first load: the login scene "Menu")
    public static string str_LoadedLevelName;

    private static List<Texture2D> releaseTextures = new List<Texture2D>();

    public static void Load(string levelName)
    {
        Load(levelName, false);
    }

    /// <summary>
    /// Loads a scene. Unless direct, the textures gathered in the scene being left are released
    /// first (they are not used by the next one).
    /// </summary>
    public static void Load(string levelName, bool direct)
    {
        Debug.Log("load scene " + levelName);
        if (!direct)
        {
            foreach (Texture2D t in releaseTextures)
            {
                if (t != null)
                {
                    Resources.UnloadAsset(t);
                }
            }
            releaseTextures.Clear();
        }
        str_LoadedLevelName = levelName;
        Application.LoadLevel(levelName);
    }

    /// <summary>
    /// A copy of the prefab whose textures will be released with the scene.
    /// </summary>
    public static GameObject CreateObj(Object original)
    {
        GameObject go = Object.Instantiate(original) as GameObject;
        Check(go);
        return go;
    }

    public static GameObject CreateObj(Object original, Vector3 position)
    {
        GameObject go = CreateObj(original);
        go.transform.position = position;
        return go;
    }

    public static GameObject CreateObj(Object original, Vector3 position, Quaternion rotation)
    {
        GameObject go = Object.Instantiate(original, position, rotation) as GameObject;
        Check(go);
        return go;
    }

    /// <summary>
    /// A copy of the prefab whose textures stay loaded (scenery that comes back wave after wave).
    /// </summary>
    public static GameObject CreateObj2(Object original)
    {
        return Object.Instantiate(original) as GameObject;
    }

    public static GameObject CreateObj2(Object original, Vector3 position, Quaternion rotation)
    {
        return Object.Instantiate(original, position, rotation) as GameObject;
    }

    /// <summary>
    /// Marks the textures of an object made elsewhere to be released with the scene.
    /// </summary>
    public static void Check(GameObject go)
    {
        foreach (Texture2D t in GetTextures(go))
        {
            AddReleaseTexture(t);
        }
    }

    public static void AddReleaseTexture(Texture2D texture)
    {
        if (texture != null && !releaseTextures.Contains(texture))
        {
            releaseTextures.Add(texture);
        }
    }

    /// <summary>
    /// The main textures of the materials of the object and its children.
    /// </summary>
    public static List<Texture2D> GetTextures(GameObject go)
    {
        List<Texture2D> list = new List<Texture2D>();
        if (go == null)
        {
            return list;
        }
        foreach (Renderer r in go.GetComponentsInChildren<Renderer>())
        {
            Material[] mts = r.sharedMaterials;
            if (mts == null)
            {
                continue;
            }
            foreach (Material mt in mts)
            {
                Texture2D t = mt != null ? mt.mainTexture as Texture2D : null;
                if (t != null && !list.Contains(t))
                {
                    list.Add(t);
                }
            }
        }
        return list;
    }
}
