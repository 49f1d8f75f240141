using UnityEngine;

/// <summary>
/// A boss's speech bubble in battle, on the battle panel beside the boss's state view, pointing
/// from the left or from the right ("UnPack/Ban/BattleSpeakTextLeft" or "…Right" prefab).
/// StartSpeak shows the words (kept in speakText) for F_SpeakTime seconds, and then the bubble
/// goes.
/// </summary>
public class BattleSpeakText : MonoBehaviour
{
	public const float F_SpeakTime = 3f;

	public UILabel label_Text;

	private bool b_IsLeft;
	private string str_Text = string.Empty;

	public bool isLeft
	{
		get { return b_IsLeft; }
	}

	public string speakText
	{
		get { return str_Text; }
	}

	public static BattleSpeakText CreateSpeakText(bool isLeft)
	{
		Object o = PrefabLoader.unPackLoader(isLeft ? "UnPack/Ban/BattleSpeakTextLeft" : "UnPack/Ban/BattleSpeakTextRight");
		if (o == null || Manager.St_Self == null)
		{
			return null;
		}
		GameObject go = BanNGUITool.CreateObj(o, Manager.St_Self.go_MainPanel.transform);
		BattleSpeakText speak = go.GetComponent<BattleSpeakText>();
		if (speak == null)
		{
			speak = go.AddComponent<BattleSpeakText>();
		}
		speak.b_IsLeft = isLeft;
		return speak;
	}

	public void StartSpeak(string text)
	{
		str_Text = text == null ? string.Empty : text;
		if (label_Text != null)
		{
			label_Text.text = str_Text;
		}
		Destroy(gameObject, F_SpeakTime);
	}
}
