using UnityEngine;

public class TestXQ : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // Test: opens the shop view at startup.
        QQShopBuyStoneView.CreateView();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
