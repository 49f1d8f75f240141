/*
 * After f_WaitTime seconds, removes this object and spawns prefab_Explode at its position with z
 * forced to -5. The explosion itself is destroyed 3 seconds later. Both fields are non-serialized,
 * so code must set them before Start runs.
 */
using UnityEngine;

public class BanGemExplode : MonoBehaviour {

	[System.NonSerialized]
	public GameObject prefab_Explode;

	[System.NonSerialized]
	public float f_WaitTime;

	void Start ()
	{
		Invoke ("Func", f_WaitTime);
	}

	void Func ()
	{
		// Destroy takes effect at the end of the frame, so the transform below can still be read.
		Destroy (base.gameObject);
		Vector3 _Temp_v3 = base.transform.position;
		_Temp_v3.z = -5f;
		GameObject _Temp_go = GameObject.Instantiate (prefab_Explode, _Temp_v3, Quaternion.identity) as GameObject;
		Destroy (_Temp_go, 3f);
	}
}
