/*
 * Places each go item at its slot in the scroll view and registers it there. Taps on indices 0 to
 * 5 are then sent to go_Recive as named messages.
 */
using UnityEngine;

public class PetScrollMenu : MonoBehaviour {
	public GameObject[] go;
	public TALVENOScrollView list;
	public GameObject go_Recive;
	void Start () {
		for (int i = 0; i < go.Length; i++) {
			go[i].transform.position = list.GetPos(i);
			list.AddScrollItem(go[i]);
		}
		list.myOnTapDeletate += OnTap;
	}
	void Update () {
	
	}
	/// <summary>
	/// RequireReceiver logs an error when go_Recive has no matching method. Any other index does
	/// nothing.
	/// </summary>
	void OnTap (int index) {
		switch (index) {
		case 0:
			go_Recive.SendMessage("PetFormation", SendMessageOptions.RequireReceiver);
			break;
		case 1:
			go_Recive.SendMessage("PetCombine", SendMessageOptions.RequireReceiver);
			break;
		case 2:
			go_Recive.SendMessage("PetEvolution", SendMessageOptions.RequireReceiver);
			break;
		case 3:
			go_Recive.SendMessage("PetSell", SendMessageOptions.RequireReceiver);
			break;
		case 4:
			go_Recive.SendMessage("PetBox", SendMessageOptions.RequireReceiver);
			break;
		case 5:
			go_Recive.SendMessage("SkillCombine_MainPet", SendMessageOptions.RequireReceiver);
			break;
		}
	}
}
