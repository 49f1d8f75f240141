/*
 * Fills a tips panel with a title, a highlighted line with a black drop shadow, and a body of
 * content text meshes, and passes a "Yes" button press on to subscribers. The title and highlight
 * meshes are built on the first SetText call and reused after that, while the content meshes are
 * destroyed and rebuilt on every call. The TextType overload picks win or lose tips in Japanese or
 * English and feeds them to the three-string overload.
 */
using System.Collections.Generic;
using UnityEngine;

public class BanTipsView : MonoBehaviour
{
	public GameObject prefab_TitleText;
	public GameObject prefab_ContentText;
	
	public GameObject go_RightPos;
	public GameObject go_ContentPos;
	public GameObject go_TitlePos;
	public GameObject go_GreenPos;

	private TextMesh text_Title;
	private TextMesh text_Green;
	private TextMesh text_Green2;
	/// <summary>
	/// Content meshes from the previous SetText call; they are destroyed before the list is
	/// replaced.
	/// </summary>
	private List<TextMesh> list_ContentText = new List<TextMesh>();

	public delegate void YesDelegate();
	YesDelegate yesDelegate;

	public event YesDelegate myYesDelegate
	{
		add { yesDelegate+= value; }
		remove { yesDelegate-= value; }
	}
	/// <summary>
	/// Drops every subscriber at once, so a caller can subscribe afresh without stacking handlers
	/// from earlier uses.
	/// </summary>
	public void ResumeDelegate()
	{
		yesDelegate = null;
	}
	public void SetText(string strTitle,string strContent,string strGreen)
	{
		if (text_Title == null)
		{
			text_Title = EmptyLoad.CreateObj(prefab_TitleText).GetComponent<TextMesh>();
			text_Title.transform.position = go_TitlePos.transform.position;
			text_Title.transform.parent = go_TitlePos.transform;
		}
		if (text_Green == null)
		{
			text_Green = EmptyLoad.CreateObj(prefab_TitleText).GetComponent<TextMesh>();
			text_Green.transform.position = go_GreenPos.transform.position;
			text_Green.transform.parent = go_GreenPos.transform;
			text_Green.transform.localScale *= 1.35f;
			// The shadow is cloned from the highlight after it has been scaled and is parented to
			// it, so it follows the highlight; it is offset 0.03 right, 0.03 down and 0.1 along z,
			// and tinted black.
			text_Green2 = (Instantiate(text_Green.gameObject,text_Green.transform.position,text_Green.transform.rotation)as GameObject).GetComponent<TextMesh>();
			text_Green2.transform.position += new Vector3(0.03f,-0.03f,0.1f);
			text_Green2.transform.parent = text_Green.transform;
			text_Green2.renderer.material.color = Color.black;
		}
		text_Title.text = strTitle;
		text_Green.text = strGreen;
		text_Green2.text = strGreen;
		// Skips entries that are null or already destroyed.
		foreach (TextMesh tm in list_ContentText)
		{
			if (tm != null)
			{
				Destroy(tm.gameObject);
			}
		}
		list_ContentText = BanTools.GetTextMesh(go_ContentPos.transform.position,strContent,go_RightPos.transform.position.x,0.25f,prefab_ContentText);
		foreach (TextMesh tm in list_ContentText)
		{
			tm.transform.parent = go_ContentPos.transform;
		}
	}

	public enum TextType
	{
		WinTips,
		LoseTips
	}
	public void SetText(TextType type)
	{
		// Tips 0 and 1 are read in both languages on every call; win uses index 0 and lose uses
		// index 1, and only the content text differs between the branches.
		string jtip0 = onApplicationLaunched.tipsControllerJP.getTips(0).tips;
		string etip0 = onApplicationLaunched.tipsControllerEN.getTips(0).tips;
		string jtip1 = onApplicationLaunched.tipsControllerJP.getTips(1).tips;
		string etip1 = onApplicationLaunched.tipsControllerEN.getTips(1).tips;
		switch (type)
		{
			case TextType.WinTips:
				{
					if (PlayerPrefs.GetString("Language") == "Japanese")
					{
						SetText(BanStringController.Instance.GetString(20),jtip0,BanStringController.Instance.GetString(21));
					}
					else
					{
						SetText(BanStringController.Instance.GetString(20),etip0,BanStringController.Instance.GetString(21));
					}
				}
				break;
			case TextType.LoseTips:
				{
					if (PlayerPrefs.GetString("Language") == "Japanese")
					{
						SetText(BanStringController.Instance.GetString(20),jtip1,BanStringController.Instance.GetString(21));
					}
					else
					{
						SetText(BanStringController.Instance.GetString(20),etip1,BanStringController.Instance.GetString(21));
					}
				}
				break;
		}		
	}

	void ButtonMessage(GameObject go)
	{
		switch (go.name)
		{
			case "Yes":
            {
		        if (yesDelegate != null)
		        {
			        yesDelegate();
		         }
            }
			break;
		}
	}
}
