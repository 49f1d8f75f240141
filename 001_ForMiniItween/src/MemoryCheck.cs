using UnityEngine;

/// <summary>
/// Registers its texture for unloading in the next MemoryRelease.dispose.
/// </summary>
public class MemoryCheck : MonoBehaviour {

	public Texture2D mainTexture;
	// Use this for initialization
	void Start () {
		MemoryRelease.getInstance().addToBeRelease(mainTexture,true);
	}
}
