using UnityEngine;

/// <summary>
/// One prize of the daily sign-in week: the item (a pet, a skill book from 3000 to 4999, a power
/// bottle from 6000) and how many. Made from the "QQDailyRewardCell" prefab.
/// </summary>
public class QQDailyRewardCell : MonoBehaviour
{
    public enum ECellKind
    {
        None,
        Pet,
        Book,
        PowerBottle,
    }

    int _number;
    int _count;
    ECellKind _kind = ECellKind.None;

    public int number
    {
        get { return _number; }
    }

    public int count
    {
        get { return _count; }
    }

    public ECellKind kind
    {
        get { return _kind; }
    }

    public void refreshUI(QQRewardItem item)
    {
        if (item == null || item.p <= 0)
        {
            _number = 0;
            _count = 0;
            _kind = ECellKind.None;
            return;
        }
        _number = item.p;
        _count = item.n;
        if (item.p >= PowerBottle.POWER_BOTTLE_NUMBER_MIN)
        {
            _kind = ECellKind.PowerBottle;
        }
        else if (item.p >= 3000 && item.p < 5000)
        {
            _kind = ECellKind.Book;
        }
        else
        {
            _kind = ECellKind.Pet;
        }
    }

    public static QQDailyRewardCell CreateView()
    {
        return TALVENO.YEComponent<QQDailyRewardCell>("QQDailyRewardCell");
    }
}
