using UnityEngine;

/// <summary>
/// The mystery shop's notice: the time left before the goods change (lab_Time) and the gems a
/// refresh costs (lab_Cost); the merchant fills both. Made from the "mysticalHelp" prefab.
/// </summary>
public class mysticalHelp : MonoBehaviour
{
    public MDSQYText lab_Time;
    public MDSQYText lab_Cost;

    /// <summary>
    /// A prefab without its labels gets them as children.
    /// </summary>
    void Awake()
    {
        if (lab_Time == null)
        {
            lab_Time = NewLabel("lab_Time");
        }
        if (lab_Cost == null)
        {
            lab_Cost = NewLabel("lab_Cost");
        }
    }

    MDSQYText NewLabel(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        return go.AddComponent<MDSQYText>();
    }
}
