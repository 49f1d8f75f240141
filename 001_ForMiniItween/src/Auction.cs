/*
 * Fills the Font label with StringsController string 2101 when the component starts.
 */
using UnityEngine;

public class Auction : MonoBehaviour {
	public MDSQYText Font;

    void Start()
    {
        Font.text = StringsController.GetString(2101);
    }
}
