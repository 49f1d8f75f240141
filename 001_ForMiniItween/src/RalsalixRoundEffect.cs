using UnityEngine;

/// <summary>
/// The "round NN" banner of a PVP battle: BanPvpBattle makes one each round and writes the round
/// into text_Round; it goes away by itself after f_LifeTime seconds.
/// </summary>
public class RalsalixRoundEffect : MonoBehaviour
{
	public EzSpriteText text_Round;
	public float f_LifeTime = 2f;

	void Awake()
	{
		if (text_Round == null)
		{
			GameObject go = new GameObject("text_Round");
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			text_Round = go.AddComponent<EzSpriteText>();
		}
	}

	void Start()
	{
		Destroy(gameObject, f_LifeTime);
	}
}
