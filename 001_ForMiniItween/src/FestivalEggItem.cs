/*
 * Holds title and subtitle text label references and has no behaviour of its own.
 */
using UnityEngine;

public class FestivalEggItem : MonoBehaviour {
	public MDSQYText lab_Title;
	public MDSQYText lab_subTitle;
}
