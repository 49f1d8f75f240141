/*
 * Shows one pet's details. ReadData writes its stats to the text meshes and replaces the previous
 * icon with a new one under go_IconPos. It also lays out one hidden star per rarity point, which a
 * coroutine shows one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PetShow : MonoBehaviour {
	Pet curPet;
	GameObject go_CurPetIcon;
	
	public GameObject go_IconPos;
	
	public TextMesh text_HP;
	public TextMesh text_Attack;
	public TextMesh text_Recover;
	public TextMesh text_Level;
	public TextMesh text_MaxLevel;
	public TextMesh text_NeededExp;
	public TextMesh text_Cost;
	
	public GameObject prefab_SmallItem;
	public GameObject prefab_PetIcon;
	public TextMesh text_Name;
	public GameObject go_StarStartPos;
	private List<EzPackedSprite> list_Sprite_Stars = new List<EzPackedSprite>();
	
	public TextMesh text_HpAdd;
	public TextMesh text_AttAdd;
	public TextMesh text_RecoverAdd;
	
	public void ReadData ( Pet pet ) {
		// Destroys the stars from the last pet first, so a new pet doesn't add to them.
		if (list_Sprite_Stars != null) {
			foreach (EzPackedSprite aEzPackedSprite in list_Sprite_Stars) {
				Destroy(aEzPackedSprite.gameObject);
			}
			list_Sprite_Stars.Clear();
		}
		
		text_HP.text = string.Empty + pet.HP;
		text_Attack.text = string.Empty + pet.att;
		text_Recover.text = string.Empty + pet.cure;
		text_Level.text = string.Empty + pet.level;
		text_MaxLevel.text = string.Empty + pet.maxLevel;
		// Shows the experience still needed: with a max of 500 and a current 320 it shows 180.
		text_NeededExp.text = string.Empty + (pet.currentMaxExp - pet.currentExp);
		text_Cost.text = string.Empty + pet.teamOverload;
		
		text_HpAdd.text = string.Empty + pet.additionalHP;
		text_AttAdd.text = string.Empty + pet.additionalAtt;
		text_RecoverAdd.text = string.Empty + pet.additionalCure;
		
		if (go_CurPetIcon != null) {
			// Only one icon exists at a time. The old one is destroyed before the new one takes
			// its place in go_CurPetIcon.
			Destroy(go_CurPetIcon);
		}
		GameObject newPet = (GameObject)Instantiate(prefab_PetIcon);
		go_CurPetIcon = newPet;
		PetIcon petIcon = newPet.GetComponent<PetIcon>();
		petIcon.ID = pet.id;
		newPet.transform.position = go_IconPos.transform.position;
		newPet.transform.parent = go_IconPos.transform;
		petIcon.level = 0;
		
		text_Name.renderer.enabled = true;
		text_Name.text = "No." + pet.number + '\n' + pet.name;
		
		int rarityCounter = pet.rarity;
		float distanceBetweenEachItem = 0.7f;
		// Stars step 0.7 units to the right from go_StarStartPos: rarity 3 places them at offsets
		// 0, 0.7 and 1.4.
		for (int i = 0; i < rarityCounter; i++) {
			GameObject go_Item = (GameObject)Instantiate(prefab_SmallItem,
			go_StarStartPos.transform.position + Vector3.right * distanceBetweenEachItem * i, Quaternion.identity);
			go_Item.transform.parent = transform;
			
			EzPackedSprite temp_EzPackedSprite = go_Item.GetComponent<EzPackedSprite>();
			// Kept hidden until ReadData_Func runs.
			go_Item.renderer.enabled = false;
			
			list_Sprite_Stars.Add(temp_EzPackedSprite);
		}
	
		StartCoroutine(ReadData_Func());
	}
	
	IEnumerator ReadData_Func () {
		// Waits one frame, then shows each star and starts and pauses its animation.
		yield return null;
		foreach (EzPackedSprite aPackedSprite in list_Sprite_Stars) {
			aPackedSprite.renderer.enabled = true;
			aPackedSprite.PlayAnim(0,7);
			aPackedSprite.PauseAnim();
		}
	}
}
