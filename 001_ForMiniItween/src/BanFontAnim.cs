/*
 * Spells out str as a row of TextMesh letters, one letter per step, each with a black shadow copy.
 * Each letter shrinks from fromScale to toScale while fading in, and clip plays part way through
 * its step. Once every letter is shown, the whole row grows and fades out over time2, and clip2
 * plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BanFontAnim : MonoBehaviour
{
	public string str;
	public GameObject prefab_Text;
	public Transform basePos;

	public float spaceX = 1f;
	public float time = 1f;
	public float time2 = 1f;

	public float fromScale = 2f;
	public float toScale = 1f;

	public MiniItween.EasingType scaltType;
	public MiniItween.EasingType scaltType2;

	public AudioClip clip;
	public AudioClip clip2;

	private float f_Offset = 0.2f;

	void Start () 
	{
	}

	IEnumerator Func()
	{
		int length = str.Length;
		// Centers the row on basePos: with 3 letters and spaceX 1, the letters sit at -1, 0 and +1
		// along x.
		Vector3 fromPos = basePos.transform.position + (length-1) * spaceX*  Vector3.left / 2f;
		// time is shared evenly, so 4 letters with time 1 take 0.25 seconds each.
		float pieceTime = time / length;
		GameObject[] texts = new GameObject[length];
		GameObject[] texts2 = new GameObject[length];
		for(int i = 0; i < length; i ++)
		{
			char c = str[i];

			texts[i] = EmptyLoad.CreateObj(prefab_Text, fromPos + Vector3.right * spaceX * i) as GameObject;
			texts[i].transform.parent = basePos.transform;
			TextMesh tm = texts[i].GetComponent<TextMesh>();
			tm.text = string.Empty + c;
			texts[i].transform.localScale = fromScale * Vector3.one;

			texts2[i] = Instantiate(texts[i]) as GameObject;
			// The shadow sits right of, below and slightly behind its letter, and as a child it
			// follows the letter's scale.
			texts2[i].transform.position = texts[i].transform.position + new Vector3(f_Offset,-f_Offset,0.01f);
			texts2[i].transform.parent = texts[i].transform;

			MiniItween.ScaleTo(texts[i], toScale * Vector3.one, pieceTime, scaltType).b_handleScaleTime = true;

			MiniItween.ColorFromTo(texts[i], new V4(1,1,1,0), new V4(1,1,1,1), pieceTime, MiniItween.EasingType.Normal).b_handleScaleTime = true;
			MiniItween.ColorFromTo(texts2[i], new V4(0,0,0,0), new V4(0,0,0,1), pieceTime, MiniItween.EasingType.Normal).b_handleScaleTime = true;

			StartCoroutine(Func2(clip, pieceTime * 0.4f));
			yield return new WaitForSeconds(pieceTime);
		}
		// Scaling by fromScale / toScale, for example 2 / 1, doubles the row.
		MiniItween.ScaleTo(basePos.gameObject, fromScale / toScale * basePos.localScale, time2,scaltType2).b_handleScaleTime = true;
		for(int i = 0; i < length; i ++)
		{
			MiniItween.ColorTo(texts[i], new V4(1,1,1,0), time2, MiniItween.EasingType.Normal).b_handleScaleTime = true;
			MiniItween.ColorTo(texts2[i], new V4(0,0,0,0), time2, MiniItween.EasingType.Normal).b_handleScaleTime = true;
		}
		StartCoroutine(Func2(clip2, 0f));
	}

	IEnumerator Func2(AudioClip clip, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		Music.St_Self.Play(clip);
	}

}
