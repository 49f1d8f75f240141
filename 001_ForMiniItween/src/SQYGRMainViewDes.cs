using UnityEngine;

/// <summary>
/// The raiders guide's description page (a raiders row of kind 1): its text is in the prefab, so
/// the view only has to be made and moved in and out. Made from the "SQYGRMainViewDes" prefab.
/// </summary>
public class SQYGRMainViewDes : MonoBehaviour
{
    public static SQYGRMainViewDes CreateGRMainView()
    {
        return TALVENO.YEComponent<SQYGRMainViewDes>("SQYGRMainViewDes");
    }
}
