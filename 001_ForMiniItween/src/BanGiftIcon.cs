/*
 * Setting id caches the SXSprite on first use and plays the animation named by the id plus ".png",
 * e.g. 12 plays "12.png".
 */
using UnityEngine;

public class BanGiftIcon : MonoBehaviour {

	private SXSprite _Sprite;

	private int _id;

	public int id
	{
		get
		{
			return _id;
		}
		set
		{
			_id = value;
			if (_Sprite == null) 
			{
				_Sprite = base.GetComponent<SXSprite> ();
			}
			_Sprite.PlayAnim ("" + value + ".png");
		}
	}
}
