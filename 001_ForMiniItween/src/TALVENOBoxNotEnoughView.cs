using UnityEngine;

/// <summary>
/// The "pet box is full" dialog: how many pets and books are over the box size (FreshUI), with
/// OK (to the merge screen, to use some pets up), Other (to extend the box) and Cancel, each told
/// to myAlertViewBehaviour as MDBaseAlertView does; the listener hides the dialog and destroys it
/// once hidden. It grows in and shrinks out. Made from the "TALVENOBoxNotEnoughView" prefab.
/// </summary>
public class TALVENOBoxNotEnoughView : MDBaseAlertView
{
    const float ANIM_TIME = 0.2f;

    int _overCount;

    /// <summary>
    /// How many items are over the box size.
    /// </summary>
    public int overCount
    {
        get { return _overCount; }
    }

    public void FreshUI(int overCount)
    {
        _overCount = overCount;
    }

    public override void showView()
    {
        base.showView();
        showViewScale(ANIM_TIME);
    }

    public override void hiddenView()
    {
        base.hiddenView();
        hiddenViewScale(ANIM_TIME);
    }

    public static TALVENOBoxNotEnoughView CreateBoxNotView()
    {
        return TALVENO.YEComponent<TALVENOBoxNotEnoughView>("TALVENOBoxNotEnoughView");
    }
}
