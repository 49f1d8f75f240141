using System.Collections;
using UnityEngine;

/// <summary>
/// The NGUI form of BanDelayShow: hides every widget of its object and children on start and
/// shows them again after the delay; SetCount staggers pieces made one after another (0.35 s
/// each), so a path is drawn piece by piece.
/// </summary>
public class BanDelayShowForNGUI : MonoBehaviour
{
	public float f_Time;

	public void SetCount(int count)
	{
		f_Time = 0.35f * (float)count;
	}

	private void Start()
	{
		SetWidgetsEnabled(false);
		StartCoroutine(MyStart());
	}

	private IEnumerator MyStart()
	{
		yield return new WaitForSeconds(f_Time);
		SetWidgetsEnabled(true);
	}

	private void SetWidgetsEnabled(bool enabled)
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
		{
			widget.enabled = enabled;
		}
	}
}
