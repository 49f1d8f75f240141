/*
 * Swaps the first material's main texture: key 1 sets texture_1 and key 2 sets texture_2.
 */
using UnityEngine;

public class TestForPrirolia2 : MonoBehaviour
{
	public Texture2D texture_1;
	public Texture2D texture_2;
	void Start ()
	{}
	
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			renderer.materials[0].mainTexture = texture_1;
		}else if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			renderer.materials[0].mainTexture = texture_2;
		}
	}
}
