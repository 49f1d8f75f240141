/*
 * Alert view that shows a title and scales itself in and out with MiniItween. showView starts at
 * zero scale, waits 0.2 s, then grows to full size over 0.2 s before calling showViewEnd.
 * hiddenView shrinks the view to zero and then calls hiddenViewEnd.
 */
using UnityEngine;
using System.Collections;

public class GetDSView : MDBaseAlertView {
	public MDSQYText lab_title;
	
	public void FreshUIWithData(string title)
    {
        UI.SetLabelText(lab_title, title);
    }
    #region show hidden
    public override void showView()
    {
        transform.localScale = Vector3.zero;
        StartCoroutine(willShow());
    }

    IEnumerator willShow()
    {
        yield return new WaitForSeconds(0.2f);
        MiniItween it = MiniItween.ScaleTo(gameObject, Vector3.one, 0.2f);
        it.myDelegateFunc += showViewEnd;
    }

    public override void hiddenView()
    {
        MiniItween it = MiniItween.ScaleTo(gameObject, Vector3.zero, 0.2f);
        it.myDelegateFunc += hiddenViewEnd;
    }

    #endregion

    #region create
	 
	 /// <summary>
	 /// Instantiates the prefab found by that name and returns its GetDSView, or null when no
	 /// prefab is found.
	 /// </summary>
	 public static GetDSView CreateDSView()
    {
        Object baseObj = TALVENO.YENotLanguageObj("GetDSView");
        if (baseObj != null)
        {
            GameObject gb = Object.Instantiate(baseObj) as GameObject;
 
            GetDSView uiv = gb.GetComponent<GetDSView>();
            return uiv;
        }
        return null;
    }
    #endregion
}
