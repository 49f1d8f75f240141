/*
 * Shows a VIP bonus on a buy button. Levels 1 and 2 hide the badge, the bonus label and its
 * optional background. Levels 3 to 6 show them, play badge frames G1-19 to G1-22 and write "+N" to
 * the bonus label. N is the integer in labAddNum divided by 10, then multiplied by the level minus
 * 2. Any other level changes nothing.
 */
using UnityEngine;

public class QQShopBuyStoneButton : MonoBehaviour {

	public GameObject imgVIPSALE;
	public GameObject imgVIPAddNumBg;
	public GameObject labVIPAddNum;
	public GameObject labAddNum;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void refreshUIWithVipLevel(int level)
	{
		switch(level)
		{
			case 1:
			case 2:
				imgVIPSALE.gameObject.SetActiveRecursively(false);
				labVIPAddNum.gameObject.SetActiveRecursively(false);
				// imgVIPAddNumBg may be left unassigned. The Unity object test skips it when it is
				// null or destroyed.
				if(imgVIPAddNumBg)
				{
					imgVIPAddNumBg.gameObject.SetActiveRecursively(false);
				}
				break;
			case 3:	
				imgVIPSALE.gameObject.SetActiveRecursively(true);
				SMSprite vipImage = imgVIPSALE.GetComponent<SMSprite>();
				vipImage.PlayAnim("G1-19");
				labVIPAddNum.gameObject.SetActiveRecursively(true);
				MDSQYText vipText = labVIPAddNum.GetComponent<MDSQYText>();
				MDSQYText addText = labAddNum.GetComponent<MDSQYText>();
				// int.Parse throws FormatException if the label's text is not an integer.
				int addnum = int.Parse(addText.text);
				// Integer division runs first, for example 125 gives 12 × 1 = "+12". Values below
				// 10 give "+0".
				vipText.text = string.Format("+{0}",addnum/10 * 1);
				if(imgVIPAddNumBg)
				{
					imgVIPAddNumBg.gameObject.SetActiveRecursively(true);
				}
				break;
			case 4:
				imgVIPSALE.gameObject.SetActiveRecursively(true);
				SMSprite vipImage2 = imgVIPSALE.GetComponent<SMSprite>();
				vipImage2.PlayAnim("G1-20");
				labVIPAddNum.gameObject.SetActiveRecursively(true);
				MDSQYText vipText2 = labVIPAddNum.GetComponent<MDSQYText>();
				MDSQYText addText2 = labAddNum.GetComponent<MDSQYText>();
				int addnum2 = int.Parse(addText2.text);
				// At level 4 the same 125 gives 12 × 2 = "+24".
				vipText2.text = string.Format("+{0}",addnum2/10 * 2);
				if(imgVIPAddNumBg)
				{
					imgVIPAddNumBg.gameObject.SetActiveRecursively(true);
				}
				break;
			case 5:
				imgVIPSALE.gameObject.SetActiveRecursively(true);
				SMSprite vipImage3 = imgVIPSALE.GetComponent<SMSprite>();
				vipImage3.PlayAnim("G1-21");
				labVIPAddNum.gameObject.SetActiveRecursively(true);
				MDSQYText vipText3 = labVIPAddNum.GetComponent<MDSQYText>();
				MDSQYText addText3 = labAddNum.GetComponent<MDSQYText>();
				int addnum3 = int.Parse(addText3.text);
				vipText3.text = string.Format("+{0}",addnum3/10 * 3);
				if(imgVIPAddNumBg)
				{
					imgVIPAddNumBg.gameObject.SetActiveRecursively(true);
				}
				break;
			case 6:
				imgVIPSALE.gameObject.SetActiveRecursively(true);
				SMSprite vipImage4 = imgVIPSALE.GetComponent<SMSprite>();
				vipImage4.PlayAnim("G1-22");
				labVIPAddNum.gameObject.SetActiveRecursively(true);
				MDSQYText vipText4 = labVIPAddNum.GetComponent<MDSQYText>();
				MDSQYText addText4 = labAddNum.GetComponent<MDSQYText>();
				int addnum4 = int.Parse(addText4.text);
				// At level 6, 125 gives 12 × 4 = "+48".
				vipText4.text = string.Format("+{0}",addnum4/10 * 4);
				if(imgVIPAddNumBg)
				{
					imgVIPAddNumBg.gameObject.SetActiveRecursively(true);
				}
				break;
		}
	}
}
