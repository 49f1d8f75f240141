using UnityEngine;

/// <summary>
/// The white flash laid over a pet of the won-battle screen while it turns from an egg into its
/// pet: img_WhiteView is the white image whose colour the screen fades. Made from the
/// "TALVENOWhiteView" prefab (the image is made under the view when the prefab has none).
/// </summary>
public class TALVENOWhiteView : MonoBehaviour
{
    public SXImage img_WhiteView;

    public static TALVENOWhiteView CreateWhiteView()
    {
        Object o = TALVENO.YEObject("TALVENOWhiteView");
        if (o == null)
        {
            return null;
        }
        GameObject g = Instantiate(o) as GameObject;
        TALVENOWhiteView view = g.GetComponent<TALVENOWhiteView>();
        if (view == null)
        {
            view = g.AddComponent<TALVENOWhiteView>();
        }
        if (view.img_WhiteView == null)
        {
            GameObject image = new GameObject("WhiteImage");
            image.transform.parent = g.transform;
            image.transform.localPosition = Vector3.zero;
            view.img_WhiteView = image.AddComponent<SXImage>();
        }
        return view;
    }
}
