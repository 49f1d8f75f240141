using UnityEngine;

/// <summary>
/// Shows one picture of the atlas of the SmoothMoves sprite on the same object, chosen by name. A
/// name the atlas does not hold leaves the picture as it was.
/// </summary>
public class SMSprite : MonoBehaviour
{
	string _animName = string.Empty;

	public string animName
	{
		get { return _animName; }
	}

	public void PlayAnim(string name)
	{
		SmoothMoves.Sprite sprite = GetComponent<SmoothMoves.Sprite>();
		if (sprite == null || sprite.atlas == null)
		{
			return;
		}
		string guid = sprite.atlas.GetTextureGUIDFromName(name);
		if (string.IsNullOrEmpty(guid))
		{
			return;
		}
		sprite.SetTextureGUID(guid);
		_animName = name;
	}
}
