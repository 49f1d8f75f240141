/*
 * Loads the TALVENOMenuCells prefab, instantiates it and returns its component, or null if loading
 * returns nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TALVENOMenuCells : MonoBehaviour {

	public List<GameObject> goList;

	public static TALVENOMenuCells CreateMenuCells()
	{
		Object Resources = TALVENO.YEObject("TALVENOMenuCells");
		
		if (Resources != null)
		{
			GameObject mob = Instantiate(Resources) as GameObject;
			
			TALVENOMenuCells ctrl = mob.GetComponent<TALVENOMenuCells>();
			
			
			return ctrl;
		}
		
		return null;
	}

}
