using UnityEngine;
using System.Collections;

/// <summary>
/// The game's sound player, one per game (St_Self). The background music runs on the object's own
/// AudioSource (audio) and the effects on FX_Sound; the options screen sets their volumes. Effects
/// are picked by clip, by index in sounds, by combo step in gamutSounds, or by button kind.
/// </summary>
public class Music : MonoBehaviour
{
	static Music _St_Self;
	public static Music St_Self
	{
		get { return _St_Self; }
	}

	public AudioSource FX_Sound;

	public AudioClip[] sounds = new AudioClip[0];
	public AudioClip[] gamutSounds = new AudioClip[0];
	public AudioClip sound_ButtonYes;

	void Awake()
	{
		_St_Self = this;
		if (GetComponent<AudioSource>() == null)
		{
			gameObject.AddComponent<AudioSource>();
		}
		if (FX_Sound == null)
		{
			FX_Sound = gameObject.AddComponent<AudioSource>();
		}
	}

	void OnDestroy()
	{
		if (_St_Self == this)
		{
			_St_Self = null;
		}
	}

	public void Play(AudioClip clip)
	{
		if (clip == null)
		{
			return;
		}
		FX_Sound.clip = clip;
		FX_Sound.Play();
	}

	/// <summary>
	/// An index outside sounds plays nothing.
	/// </summary>
	public void Play(int index)
	{
		if (index >= 0 && index < sounds.Length)
		{
			Play(sounds[index]);
		}
	}

	public void PlayDelay(AudioClip clip, float delayTime)
	{
		StartCoroutine(PlayDelayIE(clip, delayTime));
	}

	IEnumerator PlayDelayIE(AudioClip clip, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		Play(clip);
	}

	/// <summary>
	/// Each step of a combo sounds one note higher; steps past the top note repeat it.
	/// </summary>
	public void PlayGamut(int step)
	{
		if (gamutSounds.Length == 0)
		{
			return;
		}
		Play(gamutSounds[Mathf.Clamp(step, 0, gamutSounds.Length - 1)]);
	}

	public void PlayButtonSound(Button.ButtonSoundType type)
	{
		if (type == Button.ButtonSoundType.Yes)
		{
			Play(sound_ButtonYes);
		}
	}

	public void SwapBGSound(AudioClip clip)
	{
		audio.Stop();
		audio.clip = clip;
		audio.Play();
	}

	/// <summary>
	/// The background music named clipName under UnPack/BGM/.
	/// </summary>
	public void SwapBGSound(string clipName)
	{
		SwapBGSound(PrefabLoader.unPackLoader("UnPack/BGM/" + clipName) as AudioClip);
	}
}
