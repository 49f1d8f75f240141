/*
 * Sets up a panel whose title and intro come from localized strings and whose three child objects
 * start hidden. Start stores the instance in the static me, which GetInstance returns. GetInstance
 * therefore gives null before any instance has started, and the latest started instance
 * afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class LotterTime : MonoBehaviour 
{
    public MDSQYText m_name;
    public MDSQYText m_intro;
	public GameObject m_Free;
	public GameObject m_Time;
	public GameObject m_LastFree;
	public int m_TempTime;
	
	public static LotterTime me;

    void Start()
    {
		me = this;
        m_name.text = StringsController.GetString(2053);
        m_intro.text = StringsController.GetString(2198);
		m_Free.gameObject.SetActiveRecursively(false);
		m_Time.gameObject.SetActiveRecursively(false);
		m_LastFree.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Hides the same three objects as Start, each together with its children.
    /// </summary>
    public void Hidden_Free()
    {
		m_Free.gameObject.SetActiveRecursively(false);
		m_Time.gameObject.SetActiveRecursively(false);
		m_LastFree.gameObject.SetActiveRecursively(false);
	}

	public static LotterTime GetInstance()
	{
		return me;
	}
	
	public void Free()
	{
		StartCoroutine(CheckIsFree());
	}
	
	IEnumerator CheckIsFree()
	{
		yield return new WaitForSeconds(1);
		
		if (TALVENOPart4Controller.Instance.bCraete)
		{	
		}
	}
	
	public void NoFree(string str)
	{
		StartCoroutine(CheckIsFree());
	}

	void Update()
	{
	}
}
