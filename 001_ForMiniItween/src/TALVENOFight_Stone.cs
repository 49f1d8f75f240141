/*
 * Sets its two labels to strings 1152 and 1153 from StringsController when the component starts.
 */
using UnityEngine;

public class TALVENOFight_Stone : MonoBehaviour {


	
	[SerializeField] MDSQYText lab_FirstWin;
	[SerializeField] MDSQYText lab_getStone;
	// Use this for initialization
	void Start () {
		lab_FirstWin.text = StringsController.GetString(1152);
		lab_getStone.text = StringsController.GetString(1153);
	}
}
