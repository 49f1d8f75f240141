/*
 * Keeps this object's renderer hidden for f_Time seconds after Start, then shows it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BanDelayShow : MonoBehaviour
{
	public float f_Time;

	public void SetCount(int count)
	{
		// Each count adds 0.35 s, so 3 gives 1.05 s. This and SetTime only take effect if called
		// before Start, which reads f_Time once.
		f_Time = 0.35f * (float)count;
	}

	public void SetTime(float time)
	{
		f_Time = time;
	}

	private void Start()
	{
		base.renderer.enabled = false;
		StartCoroutine(MyStart());
	}

	private IEnumerator MyStart()
	{
		yield return new WaitForSeconds(f_Time);
		base.renderer.enabled = true;
	}
}
