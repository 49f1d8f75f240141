/*
 * Holds the ShowFamily reference that CreateFamily reads from an instantiated prefab.
 */
using UnityEngine;

public class ShowFamilyController : MonoBehaviour {

	public ShowFamily showFamily;
}
