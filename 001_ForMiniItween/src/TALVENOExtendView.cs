using UnityEngine;

/// <summary>
/// The cell at the end of the pet box that opens the dialog to extend the box. Made from the
/// "TALVENOExtendView" prefab.
/// </summary>
public class TALVENOExtendView : TALVENOScrollViewCell
{
	public static TALVENOExtendView CreateExtendView()
	{
		Object o = TALVENO.YEObject("TALVENOExtendView");
		if (o == null)
		{
			return null;
		}
		GameObject g = Instantiate(o) as GameObject;
		TALVENOExtendView view = g.GetComponent<TALVENOExtendView>();
		if (view == null)
		{
			view = g.AddComponent<TALVENOExtendView>();
		}
		return view;
	}
}
