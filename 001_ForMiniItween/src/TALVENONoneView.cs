using UnityEngine;

/// <summary>
/// The empty cell at the head of the pet box while a team slot is being filled: choosing it
/// takes the pet out of the slot. Made from the "TALVENONoneView" prefab.
/// </summary>
public class TALVENONoneView : TALVENOScrollViewCell
{
	public static TALVENONoneView CreateNoneView()
	{
		Object o = TALVENO.YEObject("TALVENONoneView");
		if (o == null)
		{
			return null;
		}
		GameObject g = Instantiate(o) as GameObject;
		TALVENONoneView view = g.GetComponent<TALVENONoneView>();
		if (view == null)
		{
			view = g.AddComponent<TALVENONoneView>();
		}
		return view;
	}
}
