using UnityEngine;

/// <summary>
/// One power bottle of the use-bottle dialog: the bottle (its number, 6001 to 6003), how many the
/// player has, and its place in the dialog. Its use button tells myUsePowerWithPointIndex the
/// bottle's number and place.
/// </summary>
public class TALVENOUsePowerCell : MonoBehaviour
{
    public delegate void UsePowerWithPointIndex(int number, int index);

    public event UsePowerWithPointIndex myUsePowerWithPointIndex;

    int _bottleNumber;
    int _count;
    int _index;

    public int bottleNumber
    {
        get { return _bottleNumber; }
    }

    public int count
    {
        get { return _count; }
    }

    public int index
    {
        get { return _index; }
    }

    public void SetCellInfomation(int number, int count, int index)
    {
        _bottleNumber = number;
        _count = count;
        _index = index;
    }

    public void OnBtnUse()
    {
        if (myUsePowerWithPointIndex != null)
        {
            myUsePowerWithPointIndex(_bottleNumber, _index);
        }
    }
}
