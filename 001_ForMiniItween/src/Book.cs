/*
 * Holds two text label references, Title and Introduce, and has no behaviour of its own.
 */
using UnityEngine;

public class Book : MonoBehaviour {
	public MDSQYText Title;
	public MDSQYText Introduce;



}
