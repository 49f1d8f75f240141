/*
 * Shows a two-button alert built from TextMesh objects. SetText creates the title and the two
 * button labels on first use under their anchor objects, then rewrites their text and rebuilds the
 * content lines on every call. SetText(TextType) fills the same slots with strings from
 * BanStringController. ButtonMessage forwards a press on an object named Yes or No to the matching
 * event, and ResumeDelegate clears both events.
 */
using UnityEngine;
using System.Collections.Generic;

public class BanAlertView : MonoBehaviour 
{
	public enum TextType
	{
		QuitConfirm = 0
	}
	
	public GameObject prefab_TitleText;
	public GameObject prefab_ContentText;
	
	
	public GameObject go_RightPos;
	public GameObject go_ContentPos;
	public GameObject go_TitlePos;
	public GameObject go_QingPos;
	public GameObject go_GreenPos;
	
	/*TextMesh*/
	private TextMesh text_Title;
	/// <summary>
	/// Holds the content lines from the last SetText call; each call destroys them and replaces the
	/// list.
	/// </summary>
	private List<TextMesh> list_ContentText = new List<TextMesh>();
	private TextMesh text_Qing;
	private TextMesh text_Qing2;
	private TextMesh text_Green;
	private TextMesh text_Green2;
	
	/// <summary>
	/// Raised from ButtonMessage when the pressed object is named No; myYesDelegate is raised for
	/// Yes.
	/// </summary>
	public event NoDelegate myNoDelegate;
	public event YesDelegate myYesDelegate;
	
	public void ResumeDelegate()
	{
		myYesDelegate = null;
		myNoDelegate = null;
	}
	
	public void SetText(string strTitle , string strContent , string strQing , string strGreen)
	{
		#region TEXT MaKE
		// Each label is created only while its field is null, so repeated calls reuse the same
		// objects and only change their text.
		if(text_Title == null)
		{
			text_Title = EmptyLoad.CreateObj( prefab_TitleText ).GetComponent<TextMesh>();
			text_Title.transform.position = go_TitlePos.transform.position;
			text_Title.transform.parent = go_TitlePos.transform;
		}
		
		if(text_Qing == null)
		{
			text_Qing = EmptyLoad.CreateObj( prefab_TitleText ).GetComponent<TextMesh>();
			text_Qing.transform.position = go_QingPos.transform.position;
			text_Qing.transform.parent = go_QingPos.transform;
			text_Qing.transform.localScale *= 1.3f;
			
			// Cloned from the label after the 1.3 scale change, moved by (0.03, -0.03, 0.1),
			// tinted black and parented to the label so it follows it; SetText writes the same
			// string to both.
			text_Qing2 = (GameObject.Instantiate(text_Qing.gameObject , text_Qing.transform.position , text_Qing.transform.rotation) as GameObject).GetComponent<TextMesh>();
			text_Qing2.transform.position += new Vector3(0.03f , -0.03f , 0.1f);
			text_Qing2.transform.parent = text_Qing.transform;
			text_Qing2.renderer.material.color = Color.black;
		}
		
		if(text_Green == null)
		{
			text_Green = EmptyLoad.CreateObj( prefab_TitleText ).GetComponent<TextMesh>();
			text_Green.transform.position = go_GreenPos.transform.position;
			text_Green.transform.parent = go_GreenPos.transform;
			text_Green.transform.localScale *= 1.3f;
			
			text_Green2 = (GameObject.Instantiate(text_Green.gameObject , text_Green.transform.position , text_Green.transform.rotation) as GameObject).GetComponent<TextMesh>();
			text_Green2.transform.position += new Vector3(0.03f , -0.03f , 0.1f);
			text_Green2.transform.parent = text_Green.transform;
			text_Green2.renderer.material.color = Color.black;
		}
		
		text_Title.text = strTitle;
		text_Qing.text = strQing;
		text_Qing2.text = strQing;
		text_Green.text = strGreen;
		text_Green2.text = strGreen;
		
		// Old lines are destroyed first. BanTools.GetTextMesh then builds new ones from the
		// content string, the content anchor's position, the x of go_RightPos and 0.25f, and each
		// new line is parented to the content anchor.
		foreach(TextMesh item in list_ContentText)
		{
			if(item != null)
			{
				Destroy(item.gameObject);
			}
		}
		list_ContentText = BanTools.GetTextMesh(go_ContentPos.transform.position , strContent , go_RightPos.transform.position.x , 0.25f , prefab_ContentText);
		foreach(TextMesh item in list_ContentText)
		{
			item.transform.parent = go_ContentPos.transform;
		}
		#endregion
	}
	
	public void SetText(TextType type)
	{
		switch(type)
		{
			case TextType.QuitConfirm:
					// The Qing label gets the confirm text and the Green label the cancel text.
					SetText( BanStringController.Instance.GetString((int) BanStringController.PublicString.Title_QuitConfirm) , BanStringController.Instance.GetString((int) BanStringController.PublicString.Content_QuitConfirm) , BanStringController.Instance.GetString((int) BanStringController.PublicString.Button_Confirm) , BanStringController.Instance.GetString((int) BanStringController.PublicString.Button_Cancel) );  
					return;
		}
	}
	
	private void ButtonMessage(GameObject go)
	{
		// Only objects named exactly Yes or No do anything; other names fall through, and each
		// event is raised only when it has subscribers.
		switch(go.name)
		{
			case "Yes":
            if (myYesDelegate != null)
                myYesDelegate();
						return;
			case "No":
            if (myNoDelegate != null)
                myNoDelegate();
            return;
		}
	}
	
	public delegate void NoDelegate();
	public delegate void YesDelegate();
}
