/*
 * Collects textures under integer keys so that each group can later be unloaded together. A single
 * lazily created instance owns a map from key to the textures gathered for it. CheckRecursion and
 * CheckObject add the main textures of renderer materials under a key. ReleaseAll and
 * ReleaseObjects pass those textures to Resources.UnloadAsset, drop the lists and force a garbage
 * collection. A texture is only unloaded here if one of the Check methods recorded it first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
public class TALVENOMemoryManager
{
    public const int DEFAULT_RELEASE = 0;
    public const int GIFTS_RELEASE = 1001;
    public const int WIN_FIGHT_RELEASE = 1002;
    public const int ADVENTURE_RELEASE = 1003;
    public const int PET_MENU_RELEASE = 1004;
    public const int PET_ALERT_OP = 1005;
    public const int Fight_Confire = 1006;
    public const int SKILL_VIEW = 1007;
    public const int BUTTONS_3 = 1009;
    public const int MERGE_RELEASE = 1010;
    public const int SHOW_SKILL_RELEASE = 1011;
    public const int MERGE_BG_RELEASE = 1012;
    public const int EGG_RELEASE = 6002;
    public const int SKILL_INFO_RELEASE = 6003;

    /// <summary>
    /// Keys are the release constants above. A key's list holds no texture twice, because every Add
    /// is guarded by Contains, but one texture can sit under two keys.
    /// </summary>
    private Dictionary<int, List<Object>> dic_Release;

    private static TALVENOMemoryManager mmInstance;
	private TALVENOMemoryManager()
	{
        dic_Release = new Dictionary<int, List<Object>>();
	}
    
    /// <summary>
    /// The instance is created on the first call, and the private constructor leaves this as the
    /// only way to obtain one.
    /// </summary>
    public static TALVENOMemoryManager Shared() {
        if (mmInstance == null) {
            mmInstance = new TALVENOMemoryManager();
        }
        return mmInstance;
    }

    public void CheckRecursion(GameObject go, int linkView) {
        List<Object> list_Object = null;
        if (!dic_Release.TryGetValue(linkView, out list_Object))
        {
		    list_Object = new List<Object>();
		    dic_Release.Add(linkView, list_Object);
	    }
        // GetComponentsInChildren also returns the object's own renderer, so that renderer can
        // appear twice in this list. The Contains check on textures keeps the repeat harmless.
        List<Renderer> list_Renderer = new List<Renderer>();
        if(go.renderer != null) {
            list_Renderer.Add(go.renderer);
        }
        Renderer[] goRenderers = go.GetComponentsInChildren<Renderer>();
        if (goRenderers.Length > 0) {
            foreach (Renderer element in goRenderers) {
                if (element != null) {
                    list_Renderer.Add(element);
                }    
            }
        }
        if (list_Renderer != null && list_Renderer.Count > 0) 
        {       
            foreach (Renderer element in list_Renderer)
            {
                if (element != null)
                {
                    Material[] mts = element.materials;
                    if (mts != null && mts.Length > 0) 
                    {
                        foreach (Material mt in mts) {
                            if (mt.mainTexture != null && !list_Object.Contains(mt.mainTexture)) {
                                list_Object.Add(mt.mainTexture);
                            }
                        }
                    }
                }
            }
        }
    }

	public void CheckObject(GameObject go, int linkView)
    {
        // A key of -1 opts out entirely: no list is created and nothing is recorded.
        if(linkView == -1) {
            return;       
        }
        List<Object> list_Object = null;
        if (!dic_Release.TryGetValue(linkView, out list_Object))
        {
		    list_Object = new List<Object>();
		    dic_Release.Add(linkView, list_Object);
	    }
        if (go != null && go.renderer != null)
        {
            // Unlike CheckRecursion, this reads sharedMaterials and looks only at the object's own
            // renderer, not its children.
            Material[] mts = go.renderer.sharedMaterials;
            if (mts != null && mts.Length > 0)
            {
                foreach (Material mt in mts)
                {
                    if(mt != null) {
                        if (mt.mainTexture != null && !list_Object.Contains(mt.mainTexture))
                        {
                            list_Object.Add(mt.mainTexture);
                        }                        
                    }
                }
            }   
        }
    }
    public void CheckPrefbs(GameObject go)
    {
        List<Texture2D> list = EmptyLoad.GetTextures(go);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                list[i] = list[i];
            }
        }
    }

	public void ReleaseAll()
	{
        ReleaseAll(new List<Object>());
	}

    /// <summary>
    /// Exempt objects are not unloaded, yet they still leave tracking, since every list and the map
    /// are cleared. For example, with key 1001 holding textures A and B and the exempt list holding
    /// A, only B is unloaded and A is no longer recorded anywhere.
    /// </summary>
    public void ReleaseAll(List<Object> list_NotRelease)
	{
		foreach (List<Object> list_Object in dic_Release.Values)
		{
			if (list_Object.Count > 0)
			{
				foreach (Object obj in list_Object)
				{
                    if (!list_NotRelease.Contains(obj)) {
					    Resources.UnloadAsset(obj);		
                    }			
				}
				list_Object.Clear();
			}
		}
		dic_Release.Clear();
        // The collection runs after all lists are cleared, so the released textures are no longer
        // referenced from here.
        GC.Collect();
    }

    public void ReleaseObjects(int linkView)
	{
        List<Object> list_Object;
        // An unknown key, or a key whose list is empty, does nothing. In the empty case the list
        // stays in the map and no collection runs.
        if (dic_Release.TryGetValue(linkView, out list_Object) && list_Object.Count > 0)
		{
            foreach (Object obj in list_Object)
            {
                Resources.UnloadAsset(obj);
            }
            list_Object.Clear();
			
			dic_Release.Remove(linkView);
            GC.Collect();
		}
	}	
}
