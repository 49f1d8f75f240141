/*
 * Shows a shop item's VIP bonus by VIP level. Levels 1 and 2 hide the sale badge, the bonus label
 * and the optional bonus background. Levels 3 to 6 show them, play a level-specific badge
 * animation and write a bonus computed from the number in labAddNum's text. Any other level
 * changes nothing.
 */
using UnityEngine;


public class QQShopStoneButton : MonoBehaviour {

	public GameObject imgVIPSALE;
	public GameObject imgVIPAddNumBg;
	public GameObject labVIPAddNum;
	public GameObject labAddNum;

	public QQShopStoneButton() {
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}



	/// <summary>
	/// The bonus is the base divided by 10 with integer division, times the level minus 2: a base
	/// of 155 gives +15 at level 3, +30 at 4, +45 at 5 and +60 at 6.
	/// </summary>
	public void refreshUIWithVipLevel(int level){
		switch (level) {
		case 1:
			
			imgVIPSALE.gameObject.SetActiveRecursively (false);
			labVIPAddNum.gameObject.SetActiveRecursively (false);

			// The background is optional; Unity's object truth test skips it when it is
			// unassigned.
			if(imgVIPAddNumBg)
				imgVIPAddNumBg.gameObject.SetActiveRecursively(false);
			break;
		case 2:
			
			imgVIPSALE.gameObject.SetActiveRecursively (false);
			labVIPAddNum.gameObject.SetActiveRecursively (false);

			if(imgVIPAddNumBg)
				imgVIPAddNumBg.gameObject.SetActiveRecursively(false);
			break;
		case 3:
			
			imgVIPSALE.gameObject.SetActiveRecursively (true);
			SMSprite spr1 = imgVIPSALE.GetComponent<SMSprite> ();
			spr1.PlayAnim ("G1-19");
			labVIPAddNum.gameObject.SetActiveRecursively (true);
			MDSQYText label1 = labVIPAddNum.GetComponent<MDSQYText> ();
			MDSQYText addnumLabel1 = labAddNum.GetComponent<MDSQYText>();
			// int.Parse throws unless the label text is a plain integer, so labAddNum must already
			// hold the base amount when this runs.
			int addnum1 = int.Parse(addnumLabel1.text);
			label1.text = string.Format("+{0}" , ( addnum1/10 *1));

			if(imgVIPAddNumBg)
				imgVIPAddNumBg.gameObject.SetActiveRecursively(true);
			break;
		case 4:
			imgVIPSALE.gameObject.SetActiveRecursively (true);
			SMSprite spr2 = imgVIPSALE.GetComponent<SMSprite> ();
			spr2.PlayAnim ("G1-20");
			labVIPAddNum.gameObject.SetActiveRecursively (true);
			MDSQYText label2 = labVIPAddNum.GetComponent<MDSQYText> ();
			MDSQYText addnumLabel2 = labAddNum.GetComponent<MDSQYText>();
			int addnum2 = int.Parse(addnumLabel2.text);
			label2.text = string.Format("+{0}" , ( addnum2/10 *2));
			
			if(imgVIPAddNumBg)
				imgVIPAddNumBg.gameObject.SetActiveRecursively(true);
			break;
		case 5:
			imgVIPSALE.gameObject.SetActiveRecursively (true);
			SMSprite spr3 = imgVIPSALE.GetComponent<SMSprite> ();
			spr3.PlayAnim ("G1-21");
			labVIPAddNum.gameObject.SetActiveRecursively (true);
			MDSQYText label3 = labVIPAddNum.GetComponent<MDSQYText> ();
			MDSQYText addnumLabel3 = labAddNum.GetComponent<MDSQYText>();
			int addnum3 = int.Parse(addnumLabel3.text);
			label3.text = string.Format("+{0}" , ( addnum3/10 *3));
			
			if(imgVIPAddNumBg)
				imgVIPAddNumBg.gameObject.SetActiveRecursively(true);
			break;
		case 6:
			imgVIPSALE.gameObject.SetActiveRecursively (true);
			SMSprite spr4 = imgVIPSALE.GetComponent<SMSprite> ();
			spr4.PlayAnim ("G1-22");
			labVIPAddNum.gameObject.SetActiveRecursively (true);
			MDSQYText label4 = labVIPAddNum.GetComponent<MDSQYText> ();
			MDSQYText addnumLabel4 = labAddNum.GetComponent<MDSQYText>();
			int addnum4 = int.Parse(addnumLabel4.text);
			label4.text = string.Format("+{0}" , ( addnum4/10 *4));

			if(imgVIPAddNumBg)
				imgVIPAddNumBg.gameObject.SetActiveRecursively(true);
			break;
		default:
			break;
	    }
    }
}
