using UnityEngine;

public class FriendPoint : MonoBehaviour {
	public MDSQYText Font ;
	public MDSQYText lab_Count ;

	void Start() {
		// Fills the Font label from StringsController once, when Unity calls Start.
		Font.text = StringsController.GetString(2051);
	}
}
