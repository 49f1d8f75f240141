/*
 * Shows the part of a bar between fractions f_Start and f_End (each kept in 0 to 1) of its full
 * height by scaling and shifting its own transform. Init captures the base scale, size and
 * position and must run before either property is set.
 */
using UnityEngine;

public class BanProcessBar : MonoBehaviour {
	private float m_f_Start;
	public float f_Start
	{
		get { return m_f_Start; }
		set
		{
			if (value > 1)
			{
				m_f_Start = 1;
			}
			else if (value < 0)
			{
				m_f_Start = 0;
			}
			else if (value > m_f_End)
			{
				m_f_Start = m_f_End;
			}
			else
			{
				m_f_Start = value;
			}
			UpdateFunc();
		}
	}

	private float m_f_End = 1;
	public float f_End
	{
		get { return m_f_End; }
		set
		{
			if (value > 1)
			{
				m_f_End = 1;
			}
			else if (value < 0)
			{
				m_f_End = 0;
			}
			else if (value < m_f_Start)
			{
				m_f_End = m_f_Start;
			}
			else
			{
				m_f_End = value;
			}
			UpdateFunc();
		}
	}

	/// <summary>
	/// Updates the func.
	/// </summary>
	void UpdateFunc()
	{
		// Trace: with start 0 and end 0.5, the bar moves up by a quarter of its height and keeps
		// half its scale, so fraction 0 is the top edge.
		transform.localPosition = v3_OldPos + new Vector3(0, -((m_f_End + m_f_Start) / 2 - 0.5f) * v3_OldSize.y, 0);
		transform.localScale = new Vector3(v3_OldScale.x, v3_OldScale.y * (m_f_End - m_f_Start), v3_OldScale.z);
	}

	private Vector3 v3_OldSize;
	private Vector3 v3_OldScale;
	private Vector3 v3_OldPos;
	private bool hasInited;
	public void Init()
	{
		if (hasInited)
			return;
		hasInited = true;
		v3_OldScale = transform.localScale;
		v3_OldSize = 2 * transform.GetChild(0).renderer.bounds.extents;
		v3_OldPos = transform.localPosition;
	}
}
