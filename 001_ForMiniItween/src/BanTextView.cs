using UnityEngine;

/// <summary>
/// A message box: it shows targetString on the MDSQYText of its object. ForceStart shows it at once
/// (the dialogs call it right after filling the box, before its Start); later changes of
/// targetString are picked up on the next frame, or at once with ForceTextUpdate.
/// </summary>
public class BanTextView : MonoBehaviour
{
	public string targetString = string.Empty;

	string _text;
	MDSQYText label;

	/// <summary>
	/// The text the box shows now.
	/// </summary>
	public string text
	{
		get { return _text; }
	}

	void Start()
	{
		ForceStart();
	}

	void Update()
	{
		if (targetString != _text)
		{
			ForceTextUpdate();
		}
	}

	public void ForceStart()
	{
		if (label == null)
		{
			label = GetComponent<MDSQYText>();
		}
		ForceTextUpdate();
	}

	public void ForceTextUpdate()
	{
		_text = targetString;
		if (label != null)
		{
			label.text = targetString;
		}
	}
}
