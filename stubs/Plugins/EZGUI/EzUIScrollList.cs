// Stand-in for EZ GUI's UIScrollList (the plug-in is not available here): a list of items with a scroll position.
using System.Collections.Generic;
using UnityEngine;

public class EzUIScrollList : MonoBehaviour
{
    public Vector2 viewableArea;
    public GameObject[] sceneItems = new GameObject[0];

    protected List<EzUIListItem> items = new List<EzUIListItem>();
    protected EzRect3D clientClippingRect;
    protected float scrollPos;
    protected bool isScrolling;

    /// <summary>
    /// Scroll position from 0 (first item) to 1 (last item).
    /// </summary>
    public float ScrollPosition
    {
        get { return scrollPos; }
        set { scrollPos = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// Takes the items placed in the scene into the list, in order, under the list.
    /// </summary>
    protected void Start()
    {
        foreach (GameObject go in sceneItems)
        {
            if (go == null)
            {
                continue;
            }
            EzUIListItem item = go.GetComponent<EzUIListItem>();
            if (item != null)
            {
                item.transform.parent = transform;
                items.Add(item);
            }
        }
    }

    /// <summary>
    /// The pointer that was dragging the list has been released.
    /// </summary>
    public virtual void PointerReleased()
    {
        isScrolling = false;
    }
}
