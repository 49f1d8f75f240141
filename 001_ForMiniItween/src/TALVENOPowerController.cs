/*
 * Shows current power against the power limit for the player's level, refreshing once a second
 * through InvokeRepeating. The bar's full width is read from the sprite in Awake. The recovery
 * timer label appears only while power differs from the limit.
 */
using UnityEngine;
public class TALVENOPowerController : MonoBehaviour {
	public MDSQYText lab_PowerTime;
	public MDSQYText lab_Time;
	public MDSQYText lab_Power;
	public GameObject go_Power;
	private int pwLimit = 0;
	private int curlevel;
	private float fTotal = 3.245f;
	private PlayerController player;
	// Use this for initialization
	void Awake () {
		fTotal = go_Power.transform.localScale.x;
	}
	
	void Start () {
		player = onApplicationLaunched.playerController;
		lab_PowerTime.text = StringsController.GetString(1147);
		curlevel = player.ur_level;
		pwLimit = player.levelController.getCurrentPower(curlevel);
		// MyUpdate runs first after 0.01 seconds and then every 1 second.
		InvokeRepeating("MyUpdate",0.01f,1);
	}
	
	public void MyUpdate()
	{
		// After a level-up, the limit is recomputed for the new level.
		if(curlevel < player.ur_level){
			curlevel = player.ur_level;
			pwLimit = player.levelController.getCurrentPower(curlevel);
		}
		if(player.ur_power == pwLimit){
			if(lab_Time.gameObject.activeSelf){
				lab_Time.gameObject.SetActive(false);
			}
		}else{
			lab_Time.gameObject.SetActive(true);
			lab_Time.text = onApplicationLaunched.timerController.Counting;
		}
		// A limit of 0 skips both the text and the bar, which avoids dividing by zero. The ratio
		// is capped at 1, so 30 / 60 draws half the full width.
		if(pwLimit>0){
			lab_Power.text = ""+player.ur_power+" / "+(pwLimit);
			float rate = ((float)player.ur_power)/pwLimit;
			if(rate>1)rate=1;
			Vector3 s = go_Power.transform.localScale;
			s.x = fTotal*rate;
			go_Power.transform.localScale = s;
		}
	}
	
}
