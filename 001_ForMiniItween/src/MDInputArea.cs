using UnityEngine;

/// <summary>
/// A tappable text field: a tap opens the on-screen keyboard with the current Content text, and
/// while the keyboard is open its text (cut to MaxLength characters when MaxLength is above 0) is
/// shown in Content, until the keyboard is done.
/// </summary>
public class MDInputArea : RedUILisener
{
	public MDSQYText Content;
	public int MaxLength = 0;

	TouchScreenKeyboard keyboard;

	public override void OnRedMouseDown(Vector3 mousePosition)
	{
		keyboard = TouchScreenKeyboard.Open(Content.text, TouchScreenKeyboardType.Default);
	}

	void Update()
	{
		if (keyboard == null)
		{
			return;
		}
		string text = keyboard.text;
		if (MaxLength > 0 && text.Length > MaxLength)
		{
			text = text.Substring(0, MaxLength);
		}
		Content.text = text;
		if (keyboard.done || !keyboard.active)
		{
			keyboard = null;
		}
	}
}
