/*
 * Component on a recycled cell: identifier for cache lookup, index for its grid slot.
 */
using UnityEngine;

public class TALVENOScrollViewCell : MonoBehaviour
{
	[HideInInspector]
	public int identifier;
	[HideInInspector]
	public int index;
}
