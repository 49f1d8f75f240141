using UnityEngine;

/// <summary>
/// A row of the super evolution list: the pet the evolution makes, and whether the player has the
/// pets it eats (a row that cannot be done yet is dimmed). Made from the "SuperEVOListItem"
/// prefab, which the list copies.
/// </summary>
public class SuperEVOListItem : MonoBehaviour
{
    PetIllustrationsData _targetInfo;
    bool _canEVO;

    public PetIllustrationsData targetInfo
    {
        get { return _targetInfo; }
    }

    public bool canEVO
    {
        get { return _canEVO; }
    }

    public void InitItem(PetIllustrationsData targetInfo, bool canEVO)
    {
        _targetInfo = targetInfo;
        _canEVO = canEVO;
    }
}
