/*
 * Sets the title label to string 1351 through UI.SetLabelText on start.
 */
using UnityEngine;

public class ExchangeDraggon : MonoBehaviour {
	public MDSQYText lab_Title;
	
	void Start ()
	{
		UI.SetLabelText(this.lab_Title, 1351);
	}
}
