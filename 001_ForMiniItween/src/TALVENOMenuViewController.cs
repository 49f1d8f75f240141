/*
 * Loads the TALVENOMenuViewController prefab through YENotLanguageObj, instantiates it and returns
 * its component, or null if loading returns nothing.
 */
using UnityEngine;

public class TALVENOMenuViewController : MonoBehaviour {

	public TALVENOScrollView menuList;
	
	public static TALVENOMenuViewController CreateMenuView()
	{
		Object Resources = TALVENO.YENotLanguageObj("TALVENOMenuViewController");
		
		if (Resources != null)
		{
			GameObject mob = Instantiate(Resources) as GameObject;
			
			TALVENOMenuViewController ctrl = mob.GetComponent<TALVENOMenuViewController>();
			
			
			return ctrl;
		}
		
		return null;
	}
}
