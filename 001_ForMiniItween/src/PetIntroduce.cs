using UnityEngine;

public class PetIntroduce : MonoBehaviour {
	public MDSQYText Font;
	// Use this for initialization
	void Start () {
		Font.text = StringsController.GetString(2109);
	}
}
