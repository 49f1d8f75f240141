/*
 * A tab bar that highlights the chosen button and reports each change. Start grays every button,
 * highlights the first one and labels the titles with strings 1302, 1303 and so on.
 * OnBtnNavigation moves the highlight and calls the subscribers of myNavigationIndex with the new
 * and the old index.
 */
using UnityEngine; //MonoBehaviour.
using System; //Delegate.
using System.Collections; //IEnumerator.
using System.Collections.Generic; //List<T>.

//! 用于角色界面和商城界面的标签切换.
public class TALVENOShopBuyNavigationView : MonoBehaviour
{
    private const string grayFrameName = "EU-(A5A6A7A8A9)-59.png";
    private const string selectFrameName = "EU-(A5A6A7A8A9)-60.png";

    [SerializeField]
    private List<QuarternSXSprite> lstButtons;

    [SerializeField]
    private List<MDSQYText> lstBtnTitles;

    /// <summary>
    /// Both indexes start at 0, which matches tab 0 being highlighted in Start.
    /// </summary>
    private int currentIndex;   //!现在页面的下标.
    private int previousIndex;  //!之前页面的下标.

    public delegate void OnBehaviourNavigationWithIndex(int idx, int old);
    private OnBehaviourNavigationWithIndex navigationHandlers;
    /// <summary>
    /// Subscribers are added to and removed from the private navigationHandlers delegate.
    /// </summary>
    public event OnBehaviourNavigationWithIndex myNavigationIndex
    {
        add
        {
            navigationHandlers += value;
        }
        remove
        {
            navigationHandlers -= value;
        }
    }

    void Start()
    {
        for (int i = 0; i < lstButtons.Count; i++)
        {
            lstButtons[i].setSpriteName(grayFrameName);
        }

        lstButtons[0].setSpriteName(selectFrameName);

        for (int i = 0; i < lstBtnTitles.Count; i++)
        {
            UI.SetLabelText(lstBtnTitles[i], 1302 + i);
        }
    }

    /// <summary>
    /// Tapping the current tab does nothing. For example, tapping 2 while on tab 0 grays button 0,
    /// highlights button 2, calls the handlers with (2, 0) and then sets previousIndex to 2.
    /// </summary>
    private void OnBtnNavigation(int index)
    {
        if (currentIndex == index) return;
        currentIndex = index;
        Debug.Log("currentIndex=" + currentIndex + ";previousIndex=" + previousIndex);
        lstButtons[previousIndex].setSpriteName(grayFrameName);
        lstButtons[currentIndex].setSpriteName(selectFrameName);

        if (navigationHandlers != null)
        {
            navigationHandlers(index, previousIndex);
        }
        previousIndex = currentIndex;
    }

    public static TALVENOShopBuyNavigationView CreateShopNavigationView()
    {
        // Loads the prefab by name. Returns null when it is not found, otherwise the component on
        // a new instance.
        UnityEngine.Object go = TALVENO.YEObject("TALVENOShopBuyNavigationView");

        if (go != null)
        {
            GameObject objPanelView = UnityEngine.Object.Instantiate(go) as GameObject;
            TALVENOShopBuyNavigationView tmpView = objPanelView.GetComponent<TALVENOShopBuyNavigationView>();

            return tmpView;
        }
        else
        {
            return null;
        }

    }
}
