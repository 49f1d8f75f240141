/*
 * Keeps a static registry of radio button groups keyed by an integer ID. GetGroup finds or creates
 * a group, and GetSelected returns the first button in a group whose Value is true, or null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RadioBtnGroup
{
	public int groupID;
	public ArrayList buttons = new ArrayList();

	public RadioBtnGroup(int id)
	{
		groupID = id;
		groups.Add(this);
	}

	static List<RadioBtnGroup> groups = new List<RadioBtnGroup>();

	~RadioBtnGroup()
	{
		groups.Remove(this);
	}

	public static IRadioButton GetSelected(GameObject go)
	{
		// The ID here is the transform's hash code, so the group must have been registered with
		// that same value.
		return GetSelected(go.transform.GetHashCode());
	}

	public static IRadioButton GetSelected(int id)
	{
		RadioBtnGroup tempGroup = null;
		// A linear search that takes the first match, so with duplicate IDs only the earliest
		// group is seen.
		for (int i = 0; i < groups.Count; i++)
		{
			if (groups[i].groupID == id)
			{
				tempGroup = groups[i];
				break;
			}
		}
		if (tempGroup == null)
		{
			return null;
		}
		for (int i = 0; i < tempGroup.buttons.Count; i++)
		{
			// Entries are stored untyped and cast here, so a non-IRadioButton entry throws
			// InvalidCastException.
			if (((IRadioButton)tempGroup.buttons[i]).Value)
			{
				return (IRadioButton)tempGroup.buttons[i];
			}
		}
		return null;
	}

	public static RadioBtnGroup GetGroup(int id)
	{
		RadioBtnGroup tempGroup = null;
		for (int i = 0; i < groups.Count; i++)
		{
			if (groups[i].groupID == id)
			{
				tempGroup = groups[i];
				break;
			}
		}
		if (tempGroup == null)
		{
			tempGroup = new RadioBtnGroup(id);
		}
		return tempGroup;
	}
}
