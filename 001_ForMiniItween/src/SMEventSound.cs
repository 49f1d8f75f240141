/*
 * Plays sounds at chosen keyframes of the default animation named by targetSMEvent. One coroutine
 * per entry is scheduled when the object starts, and each entry fires once.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmoothMoves;

public class SMEventSound : MonoBehaviour {
    
	BoneAnimation boneAnimation;
	public List<SMEventSoundInfo> list_Generate;
	public SMEvent targetSMEvent;
	
	// Use this for initialization
	void Start ()
	{
		boneAnimation = gameObject.GetComponent<BoneAnimation>();
		AnimationStateSM st = boneAnimation[targetSMEvent.defaultAnimName];
		foreach (SMEventSoundInfo sesi in list_Generate)
		{
			// The delay is 1/fps times keyFrame, the time of that frame at the animation state's
			// rate.
			StartCoroutine(HandleGenerate(1/st.fps*sesi.keyFrame,sesi));
		}
	}

	IEnumerator HandleGenerate(float delayTime,SMEventSoundInfo aSESI)
	{
		yield return new WaitForSeconds(delayTime);
		// Enable is checked when the delay ends, so an entry can still be switched off before
		// then.
		if (aSESI.Enable == true)
		{
			if (aSESI.delayTime > 0)
			{
				Music.St_Self.PlayDelay(aSESI.sound,aSESI.delayTime);
			}
			else
			{
				Music.St_Self.Play(aSESI.sound);
			}
		}
	}
}
/// <summary>
/// One keyframe sound entry, serializable so the list can be edited in the inspector.
/// </summary>
[Serializable]
public class SMEventSoundInfo
{
	public int keyFrame;
	public AudioClip sound;
	public float delayTime;
	public bool Enable = true;
}
