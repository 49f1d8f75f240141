using UnityEngine;

/// <summary>
/// Asks once more before the limited-time bundle on offer (ShopController.mLimitedTimeBundle) is
/// bought: its message and both prices. OK and cancel go to myAlertViewBehaviour with alertTag.
/// Made from the "LimitedTimeConfirmDialog" prefab.
/// </summary>
public class LimitedTimeConfirmDialog : MDBaseAlertView
{
    const float ANIM_TIME = 0.3f;

    string _description = string.Empty;
    string _priceBefore = string.Empty;
    string _priceAfter = string.Empty;

    public string description
    {
        get { return _description; }
    }

    public string priceBefore
    {
        get { return _priceBefore; }
    }

    public string priceAfter
    {
        get { return _priceAfter; }
    }

    void FreshUI()
    {
        Bundle bundle = onApplicationLaunched.shopController.mLimitedTimeBundle;
        if (bundle == null)
        {
            _description = string.Empty;
            _priceBefore = string.Empty;
            _priceAfter = string.Empty;
            return;
        }
        _description = bundle.message == null ? string.Empty : bundle.message;
        _priceBefore = "$" + bundle.old_price;
        _priceAfter = "$" + bundle.new_price;
    }

    public override void showView()
    {
        FreshUI();
        base.showView();
        showViewScale(ANIM_TIME);
    }

    public override void hiddenView()
    {
        base.hiddenView();
        hiddenViewScale(ANIM_TIME);
    }

    public static LimitedTimeConfirmDialog CreateLimitedTimeConfirmDialog()
    {
        return TALVENO.YEComponent<LimitedTimeConfirmDialog>("LimitedTimeConfirmDialog");
    }
}
