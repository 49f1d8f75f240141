using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A picture loaded by name from str_Path (pets under "Pack/Pet/<number>") and drawn as the main
/// texture of the object's renderer, tinted with a colour. Loaded pictures are kept in one cache
/// for all images: ReadyLoadTexture2D fills it ahead of time, and UnloadUnusedTexture2D (before a
/// scene change) frees the pictures no live image is showing. The load type picks the loader: a
/// Country picture is per language, NoCountry is shared by every language, Path is a packed path
/// and UnPath an unpacked one.
/// </summary>
public class SXImage : MonoBehaviour
{
	public string str_Path = "Pack/Pet/";
	public SXLoadType loadType = SXLoadType.Country;

	static Dictionary<string, Object> dic_Textures = new Dictionary<string, Object>();
	static List<SXImage> list_Images = new List<SXImage>();

	string _imageName = string.Empty;
	Color _color = Color.white;

	public string imageName
	{
		get { return _imageName; }
	}

	public Color color
	{
		get { return _color; }
	}

	void Awake()
	{
		list_Images.Add(this);
	}

	void OnDestroy()
	{
		list_Images.Remove(this);
	}

	public void PlayAnim(string name)
	{
		_imageName = name;
		Texture texture = LoadTexture2D(str_Path, name, loadType) as Texture;
		if (texture != null && renderer != null)
		{
			renderer.material.mainTexture = texture;
		}
	}

	public void SetColor(Color color)
	{
		_color = color;
		if (renderer != null)
		{
			renderer.material.color = color;
		}
	}

	public static void ReadyLoadTexture2D(string path, string name, SXLoadType type)
	{
		LoadTexture2D(path, name, type);
	}

	static Object LoadTexture2D(string path, string name, SXLoadType type)
	{
		string key = path + name;
		Object texture;
		if (!dic_Textures.TryGetValue(key, out texture))
		{
			switch (type)
			{
			case SXLoadType.NoCountry:
				texture = PrefabLoader.getCommonPrefab(key, LoadType.TEXTURE_2D);
				break;
			case SXLoadType.UnPath:
				texture = PrefabLoader.unPackLoader(key);
				break;
			default:
				texture = PrefabLoader.getPrefab(key, LoadType.TEXTURE_2D);
				break;
			}
			if (texture != null)
			{
				dic_Textures[key] = texture;
			}
		}
		return texture;
	}

	public static void UnloadUnusedTexture2D()
	{
		HashSet<string> shown = new HashSet<string>();
		foreach (SXImage image in list_Images)
		{
			shown.Add(image.str_Path + image._imageName);
		}
		foreach (string key in new List<string>(dic_Textures.Keys))
		{
			if (!shown.Contains(key))
			{
				Resources.UnloadAsset(dic_Textures[key]);
				dic_Textures.Remove(key);
			}
		}
	}
}
