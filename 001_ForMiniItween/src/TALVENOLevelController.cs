/*
 * Draws the player's level, the experience still needed and a progress bar whose width is a share
 * of the bar sprite's original x scale. freshExp can be called before Start because it runs the
 * one-time initialisation itself.
 */
using UnityEngine;

public class TALVENOLevelController : MonoBehaviour {
	
	[SerializeField]
	private MDSQYText lab_nextLvText;
	[SerializeField]
	private MDSQYText lab_expText;
	public EzSpriteText lab_Level;
	public MDSQYText lab_Exp;
	public GameObject go_ExpImg;
	
	private bool bInitLevel = false;
	private float XScaleFull = 2.842f;
	// Use this for initialization
	void Start () {
		InitLevelController();
	}
	
	void InitLevelController()
	{
		if(bInitLevel) return ;
		bInitLevel = true;
		// The full width comes from the sprite's scale in the scene and replaces the default
		// value.
		XScaleFull = go_ExpImg.transform.localScale.x;
		UI.SetLabelText(lab_nextLvText,1145);
		UI.SetLabelText(lab_expText,1146);
	}
	
	public void freshExp()
	{
		PlayerController player = onApplicationLaunched.playerController;
		InitLevelController();
		lab_Exp.text = ""+player.getSubstractExp();
		lab_Level.Text = ""+player.ur_level;
		float rate = player.getPlayerExpPercent();
		// The ratio is clamped to 0 to 1. For example, 0.5 with a full width of 2.842 gives an x
		// scale of 1.421.
		if(rate>1){rate=1;}
		if(rate<0){rate=0;}
		Vector3 s = go_ExpImg.transform.localScale;
		s.x = rate*XScaleFull;
		go_ExpImg.transform.localScale = s;
	}
}
