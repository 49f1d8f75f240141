using UnityEngine;

/// <summary>
/// The empty cell at the head of the pet box while a team slot is being filled: choosing it
/// takes the pet out of the slot. Made from the "TALVENONoneView" prefab.
/// </summary>
public class TALVENONoneView : TALVENOScrollViewCell
{
	public static TALVENONoneView CreateNoneView()
	{
		return TALVENO.YEComponent<TALVENONoneView>("TALVENONoneView");
	}
}
