/*
 * Declares stateless callback contracts: implementers take receipt and product strings,
 * reachability results, dialog input and login ids or errors, supply scroll cells and a cell count
 * by index, and report a cell's width, height and Transform.
 */
using UnityEngine;

public interface IAPDelegate {
    void didCompleteWithRecepit(string recepit, string productId);
    void didFailedBuyProduct();
    void didReceivedProducts();
}

public interface MDPanelViewCellInterFace {
    float getCellWidth();
    float getCellHeight();
    Transform getTransform();
}

public interface ReachabilityDelegate {
    void reachabilityChanged(string result);
}

public interface TALVENOScrollDelegate {
    /// <summary>
    /// The scroll view is passed in, so one implementation can serve several views and tell them
    /// apart.
    /// </summary>
    TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index);
    int NumberOfScrollCells();
    void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index);
    void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index);
    void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index);
}

public interface ShowNetWorkErrorDelegate {
    void OnBtnOkDownEnd(string input);
}

public interface SinaWeiBoDelegate {
    void sinaWeiBoDidLogIn(string openId);
    void sinaWeiBoDidLogInFail(string error);
    void sinaWeiBoDidLogOut();
}
