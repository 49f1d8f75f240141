using UnityEngine;

/// <summary>
/// The missions menu: two buttons, the story missions (index 0) and the battle mission of the day
/// (index 1), each told to myOnClickIndex. Made from the "Mission" prefab under the object given.
/// </summary>
public class Mission : MonoBehaviour
{
    public delegate void OnClickIndex(int index);

    public event OnClickIndex myOnClickIndex;

    public static Mission Create(GameObject parent)
    {
        Object o = TALVENO.YEObject("Mission");
        if (o == null)
        {
            return null;
        }
        GameObject g = Instantiate(o) as GameObject;
        Mission mission = g.GetComponent<Mission>();
        if (mission == null)
        {
            mission = g.AddComponent<Mission>();
        }
        if (parent != null)
        {
            g.transform.parent = parent.transform;
        }
        return mission;
    }

    public GameObject GetObj()
    {
        return gameObject;
    }

    public void OnBtnIndex(int index)
    {
        if (myOnClickIndex != null)
        {
            myOnClickIndex(index);
        }
    }

    public void DeleteMe()
    {
        Destroy(gameObject);
    }
}
