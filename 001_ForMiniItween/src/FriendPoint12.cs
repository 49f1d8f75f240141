using UnityEngine;

public class FriendPoint12 : MonoBehaviour {
	public MDSQYText Font;
	// Use this for initialization
	void Start () {
		Font.text = StringsController.GetString(2052);
	}
}
