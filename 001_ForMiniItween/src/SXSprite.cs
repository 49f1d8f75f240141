using UnityEngine;

/// <summary>
/// A sprite shown by name from its sheet ("12.png", "Task.png"), tinted with a colour. It keeps the
/// name and colour it was given.
/// </summary>
public class SXSprite : MonoBehaviour
{
	string _spriteName = string.Empty;
	Color _color = Color.white;

	public string spriteName
	{
		get { return _spriteName; }
	}

	public Color color
	{
		get { return _color; }
	}

	public void PlayAnim(string name)
	{
		setSpriteName(name);
	}

	public void setSpriteName(string name)
	{
		_spriteName = name;
	}

	public void setColor(Color color)
	{
		_color = color;
	}
}
