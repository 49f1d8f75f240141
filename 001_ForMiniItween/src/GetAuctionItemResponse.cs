using UnityEngine;
/// <summary>
/// Not a Response; has no reply handling.
/// </summary>
public class GetAuctionItemResponse:MonoBehaviour{
	public GetAuctionItemResponse(){
		
	}
		// Use this for initialization
		void Start ()
		{
		
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
}
