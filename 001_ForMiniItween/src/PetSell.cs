/*
 * Keeps the pets picked for sale, with their signs and objects, in parallel lists, and shows the
 * total sell price that PetData computes for list_Pet.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetSell : MonoBehaviour {
	public TextMesh text_AllSoldMoney;
	
	public Button button_OK;
	
	[System.NonSerialized]
	public int i_Money;
	
	
	
	
	public List<PetSign> list_PetSign = new List<PetSign>();
	public List<Pet> list_Pet = new List<Pet>();
	public List<GameObject> list_GameObject = new List<GameObject>();
	
	/// <summary>
	/// Recomputes the total from the whole list on each call instead of adding to the last total.
	/// </summary>
	public void UpdateMoney () {
		i_Money = 0;
		PetDataController temp = onApplicationLaunched.petController;
		i_Money = PetData.getSellPriceWithPets(list_Pet.ToArray());
		text_AllSoldMoney.text = string.Empty + i_Money;
	}
	public void Init () {
		i_Money = 0;
		text_AllSoldMoney.text = "0";
	}
	
	public void ClearList () {
		list_Pet.Clear();
		list_PetSign.Clear();
		list_GameObject.Clear();
	}
}
