/*
 * On start, fills Price_font with string 1010; Btn_font and temp are not touched here.
 */
using UnityEngine;

public class MysticalMerchant : MonoBehaviour {
	public MDSQYText Price_font;
	public MDSQYText Btn_font;
	public GameObject temp;
	// Use this for initialization
	void Start () {
		Price_font.text = StringsController.GetString(1010);
	}
}
