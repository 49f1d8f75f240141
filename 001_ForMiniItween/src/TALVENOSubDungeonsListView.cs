using UnityEngine;

/// <summary>
/// The frame of a city's floor list: mSubDungeonsList is the scroll view the menu fills with a
/// row per floor, then the raiders row and the adventure row, and whose taps it handles. Made
/// from the "TALVENOSubDungeonsListView" prefab (a scroll view is made under the view when the
/// prefab has none).
/// </summary>
public class TALVENOSubDungeonsListView : MonoBehaviour
{
    public TALVENOScrollView mSubDungeonsList;

    public static TALVENOSubDungeonsListView CreatSubDungeonsList()
    {
        Object o = TALVENO.YENotLanguageObj("TALVENOSubDungeonsListView");
        if (o == null)
        {
            return null;
        }
        GameObject g = Instantiate(o) as GameObject;
        TALVENOSubDungeonsListView view = g.GetComponent<TALVENOSubDungeonsListView>();
        if (view == null)
        {
            view = g.AddComponent<TALVENOSubDungeonsListView>();
        }
        if (view.mSubDungeonsList == null)
        {
            GameObject go = new GameObject("SubDungeonsList");
            go.transform.parent = g.transform;
            go.transform.localPosition = Vector3.zero;
            view.mSubDungeonsList = go.AddComponent<TALVENOScrollView>();
            view.mSubDungeonsList.I_Lie = 1;
        }
        return view;
    }
}
