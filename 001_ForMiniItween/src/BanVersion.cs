/*
 * Hides the version text and all its children when the scene starts.
 */
using UnityEngine;

public class BanVersion : MonoBehaviour
{
	public MDSQYText text;
	void Start ()
	{
		text.transform.gameObject.SetActiveRecursively(false);
	}
}
