/*
 * Collects Unity objects for a later bulk release through a lazily created single instance.
 * addToBeRelease files each object once, into a destroy list or, with flagAsset, an asset-unload
 * list. dispose destroys or unloads every non-null entry, empties both lists and forces a garbage
 * collection. The lists are kept, so objects can be collected again after dispose.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MemoryRelease  {

	private List<UnityEngine.Object> toBeRelease;
	private List<UnityEngine.Object> assetRelease;
	private static MemoryRelease _release;

	private MemoryRelease()
	{
		toBeRelease = new List<UnityEngine.Object>();
		assetRelease = new List<UnityEngine.Object>();
	}

	public static MemoryRelease getInstance()
	{
		if(_release == null)
		{
			_release = new MemoryRelease();
		}
		return _release;
	}


	public void addToBeRelease(UnityEngine.Object obj, bool flagAsset = false)
	{
		if(flagAsset)
		{
			if(!assetRelease.Contains(obj))
			{
				assetRelease.Add(obj);
			}
		}
		else
		{
			if(!toBeRelease.Contains(obj))
			{
				toBeRelease.Add(obj);
			}
		}
	}


	public void dispose()
	{
		if(toBeRelease != null && toBeRelease.Count >0)
		{
			foreach(UnityEngine.Object obj in toBeRelease)
			{
				if(obj != null)
				{
					UnityEngine.Object.Destroy(obj);
				}
			}
			toBeRelease.Clear();
		}

		if(assetRelease != null && assetRelease.Count > 0)
		{
			foreach(UnityEngine.Object obj in assetRelease)
			{
				if(obj != null)
				{
					Resources.UnloadAsset(obj);
				}
			}
			assetRelease.Clear();
		}
		GC.Collect();
	}
}
