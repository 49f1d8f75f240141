using UnityEngine;

/// <summary>
/// The cell at the end of the pet box that opens the dialog to extend the box. Made from the
/// "TALVENOExtendView" prefab.
/// </summary>
public class TALVENOExtendView : TALVENOScrollViewCell
{
	public static TALVENOExtendView CreateExtendView()
	{
		return TALVENO.YEComponent<TALVENOExtendView>("TALVENOExtendView");
	}
}
