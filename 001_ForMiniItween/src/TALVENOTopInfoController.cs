using UnityEngine;

/// <summary>
/// The top bar of the menu: the player's level, experience, power and money as last read from the
/// player controller. Its "+" on the power opens the power bottles.
/// </summary>
public class TALVENOTopInfoController : MonoBehaviour
{
    int level;
    int exp;
    int power;
    int maxPower;
    int stone;
    int coin;
    int friendPoint;

    public int Level
    {
        get { return level; }
    }

    public int Exp
    {
        get { return exp; }
    }

    public int Power
    {
        get { return power; }
    }

    public int MaxPower
    {
        get { return maxPower; }
    }

    public int Stone
    {
        get { return stone; }
    }

    public int Coin
    {
        get { return coin; }
    }

    public int FriendPoint
    {
        get { return friendPoint; }
    }

    void Start()
    {
        freshTopInformation();
    }

    public void freshTopInformation()
    {
        PlayerController player = onApplicationLaunched.playerController;
        if (player == null)
        {
            return;
        }
        level = player.ur_level;
        exp = player.ur_exp;
        power = player.ur_power;
        maxPower = player.maxpower;
        stone = player.ur_stone;
        coin = player.ur_coin;
        friendPoint = player.ur_fvalue;
    }

    /// <summary>
    /// The "+" of the power (SQYUIController.ReceiveTapButton(TB_AddPower) lands here too).
    /// </summary>
    void OnBtnAddPower()
    {
        TALVENOUsePowerBottleView view = TALVENOUsePowerBottleView.CreateUseBottleView();
        if (view != null)
        {
            view.showView();
        }
    }
}
