/*
 * Sets this object's z to the manager's z and, after a delay, spawns a light object under the main
 * panel at its position.
 */
using UnityEngine;

public class Gem : MonoBehaviour {
	
	public void Func () {
		transform.position = new Vector3(transform.position.x, transform.position.y, Manager.St_Self.transform.position.z);
	}
	
	public void Func (float time) {
		Invoke("Func2", time);
	}
	
	void Func2 () {
		GameObject go_Light = BanNGUITool.CreateObj(Manager.St_Self.prefab_Light, Manager.St_Self.go_MainPanel.transform);
		go_Light.transform.position = this.transform.position;
	}
}
