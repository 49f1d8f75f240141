using UnityEngine;

/// <summary>
/// The raiders guide's description page (a raiders row of kind 1): its text is in the prefab, so
/// the view only has to be made and moved in and out. Made from the "SQYGRMainViewDes" prefab.
/// </summary>
public class SQYGRMainViewDes : MonoBehaviour
{
    public static SQYGRMainViewDes CreateGRMainView()
    {
        Object o = TALVENO.YEObject("SQYGRMainViewDes");
        if (o == null)
        {
            return null;
        }
        GameObject g = Instantiate(o) as GameObject;
        SQYGRMainViewDes view = g.GetComponent<SQYGRMainViewDes>();
        if (view == null)
        {
            view = g.AddComponent<SQYGRMainViewDes>();
        }
        return view;
    }
}
