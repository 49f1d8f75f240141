/*
 * Pops the object from zero to its set scale with a bounce over time, then fades sprite out over
 * time2, and destroys the object when both are done.
 */
using UnityEngine;
using System.Collections;

public class BanBaoJiEffect : MonoBehaviour 
{
	public GameObject sprite;
	public float time = 0.7f;
	public float time2 = 0.3f;

	void Start () 
	{
		Vector3 targetScale = this.transform.localScale;
		this.transform.localScale = Vector3.zero;
		MiniItween.ScaleTo(this.transform.gameObject , targetScale , time , MiniItween.EasingType.Bounce).b_handleScaleTime = true;
		
		Destroy(this.gameObject , time + time2);
		StartCoroutine(Func());
	}
	
	IEnumerator Func()
	{
		yield return new WaitForSeconds(time);
		TweenAlpha.Begin( sprite , time2 , 0f).ignoreTimeScale = false;
	}
}
