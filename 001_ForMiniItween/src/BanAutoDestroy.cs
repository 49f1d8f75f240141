/*
 * Destroys its GameObject f_Time seconds after Start.
 */
using UnityEngine;

public class BanAutoDestroy : MonoBehaviour 
{
	public float f_Time = 1;
	
	void Start () 
	{
		Invoke("Die" , f_Time);	
	}
	
	void Die()
	{
		Destroy(this.gameObject);
	}
}
