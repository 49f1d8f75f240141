/*
 * Shows a star count by hiding everything, then switching on the first N listed objects; a count
 * above the list size shows none.
 */
using System.Collections.Generic;
using UnityEngine;

public class TALVENOPetStarInfo : MonoBehaviour {
	
	[SerializeField]
	List<GameObject> list_GO;
	int _star;
	public int star{
		get {
			return this._star;
		}
		set {
			this._star = value;
			gameObject.SetActiveRecursively(false);
			gameObject.active = true;
			
			if (this._star <= this.list_GO.Count) {
				for (int i = 0; i < this._star; i++) {
					this.list_GO[i].SetActiveRecursively(true);
				}
			}
		}
	}
	// Use this for initialization
	void Start () {
	
	}
}
