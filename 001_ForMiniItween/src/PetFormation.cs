/*
 * Rebuilds the team display. MyUpdate destroys the earlier icons and hides the cost labels, places
 * the first team's leader at the captain spot, adds one icon per other team slot, and then gives
 * the go_NeedBlack objects a black font material.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetFormation : MonoBehaviour {
	public GameObject prefab_PetIcon;
	public GameObject go_Captain;
	public GameObject[] go_TeamMembers;
	public GameObject[] go_NeedBlack;
	public Material mater_Font;
	public TextMesh[] text_Cost;
	public TextMesh text_TotalCost;
	public TextMesh text_FirePower;
	public TextMesh text_WaterPower;
	public TextMesh text_GrassPower;
	public TextMesh text_LightPower;
	public TextMesh text_DarkPower;
	public TextMesh text_TotalHp;
	public TextMesh text_TotalRecover;
	
	private List<GameObject> list_Icons = new List<GameObject>();
	
	public string str_Cost;
	public void MyUpdate () {
		// Each call throws away the icons from the last call, so repeated updates don't stack.
		foreach (GameObject t_GameObject in list_Icons) {
			Object.Destroy(t_GameObject);
		}
		list_Icons.Clear();
		foreach (TextMesh t_TextMesh in text_Cost) {
			t_TextMesh.renderer.enabled = false;
		}
		
		// Members are read from this PetDataController instance, while the leader comes from
		// onApplicationLaunched.petController.
		PetDataController petDataController = PetDataController.CreateInstance();
	
		GameObject new_Pet = (GameObject)Instantiate(prefab_PetIcon);
		new_Pet.transform.parent = transform;
		list_Icons.Add(new_Pet);
		
		PetIcon temp_PetIcon = new_Pet.GetComponent<PetIcon>();
		
		Pet pet = onApplicationLaunched.petController.myTeams[0].getLeader();
		temp_PetIcon.ID = pet.number;
		temp_PetIcon.level = pet.level;
		temp_PetIcon.b_Prefer = false;
		
		temp_PetIcon.transform.position = go_Captain.transform.position;
		
		text_Cost[0].renderer.enabled = true;
		text_Cost[0].text = str_Cost + pet.teamOverload;
		
		// Covers Count-1 slots besides the leader. Slot i uses go_TeamMembers[i] and
		// text_Cost[i+1], so those arrays need that many entries: a team of 5 gives 4 member
		// icons.
		for (int i = 0; i < onApplicationLaunched.petController.myTeams[0].team.Count-1; i++) {
			new_Pet = (GameObject)Instantiate(prefab_PetIcon);
			new_Pet.transform.parent = transform;
			list_Icons.Add(new_Pet);
			
			temp_PetIcon = new_Pet.GetComponent<PetIcon>();
			
			temp_PetIcon.transform.position = go_TeamMembers[i].transform.position;
			if (petDataController.myTeams[0].getMember(i) != null) {
				pet = petDataController.myTeams[0].getMember(i);
				temp_PetIcon.ID = pet.number;
				temp_PetIcon.level = pet.level;
				temp_PetIcon.b_Prefer = false;
				
				text_Cost[i+1].renderer.enabled = true;
				text_Cost[i+1].text = str_Cost + pet.teamOverload;
			} else {
				temp_PetIcon.ID = 0;
			}
		}
		
		// Copies the material so the black colour leaves the shared asset alone. The field then
		// holds the copy, so each call copies the last copy.
		mater_Font = (Material)Instantiate(mater_Font);
		mater_Font.color = Color.black;
		foreach (GameObject t_GameObject in go_NeedBlack) {
			t_GameObject.renderer.material = mater_Font;
		}
	}
}
