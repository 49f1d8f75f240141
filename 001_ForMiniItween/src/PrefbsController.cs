/*
 * Holds two texture lists as a ScriptableObject, and whichever instance was enabled last can be
 * reached through pbCtroller.
 */
using UnityEngine;
using System.Collections.Generic;
public class PrefbsController : ScriptableObject {
	public List<Texture2D> lst_NeedRelease;
	public List<Texture2D> lst_ToGameRelease;
	
	public static PrefbsController pbCtroller;
	
	void OnEnable()
	{
		pbCtroller = this;
	}
}
