/*
 * Plays its clip through the shared Music player on Start, optionally delayed, then removes only
 * this component.
 */
using UnityEngine;

public class BanFXSound : MonoBehaviour
{
	public float delayTime;

	public AudioClip sound;

	private void Start()
	{
		if (Music.St_Self != null)
		{
			if (delayTime <= 0f)
			{
				Music.St_Self.Play(sound);
			}
			else
			{
				Music.St_Self.PlayDelay(sound, delayTime);
			}
		}
		Object.Destroy(this);
	}
}
