using UnityEngine;

/// <summary>
/// A place of the super evolution's food list, round the target pet of SuperEVOView (places are
/// spread evenly on a circle, the first at the top): the owned pet chosen to be eaten there, or
/// only the number of the pet it needs when none is chosen (0: empty). A tap on it (OnBtnClick)
/// goes to OnClickItem with the place's index; PlayAnim moves it into the target over the given
/// time; DestroyItem takes it away. Made from the "SuperEVOFoodItem" prefab.
/// </summary>
public class SuperEVOFoodItem : MonoBehaviour
{
    public delegate void onClickedItem(int index);

    public onClickedItem OnClickItem;

    const float RADIUS = 2.2f;

    int _index;
    Pet _pet;
    int _petNumber;

    public int index
    {
        get { return _index; }
    }

    /// <summary>
    /// The owned pet chosen for this place; null when none is.
    /// </summary>
    public Pet pet
    {
        get { return _pet; }
    }

    /// <summary>
    /// The number of the pet shown: the chosen pet's, or the one needed.
    /// </summary>
    public int petNumber
    {
        get { return _petNumber; }
    }

    public void SetPetInfo(Pet pet)
    {
        _pet = pet;
        _petNumber = pet == null ? 0 : pet.number;
    }

    public void SetPetInfo(int num)
    {
        _pet = null;
        _petNumber = num;
    }

    public void OnBtnClick()
    {
        if (OnClickItem != null)
        {
            OnClickItem(_index);
        }
    }

    public void PlayAnim(float time)
    {
        MiniItween.MoveTo(gameObject, transform.parent == null ? Vector3.zero : transform.parent.position, time,
            MiniItween.EasingType.Normal, true);
        MiniItween.ScaleTo(gameObject, Vector3.zero, time, MiniItween.EasingType.Normal);
    }

    public void DestroyItem()
    {
        OnClickItem = null;
        Destroy(gameObject);
    }

    public static SuperEVOFoodItem CreateFoodItem(int index)
    {
        GameObject prefab = GalbelixLoadPrefab.GetPrefab("SuperEVOFoodItem");
        if (prefab == null)
        {
            return null;
        }
        GameObject g = Instantiate(prefab) as GameObject;
        SuperEVOFoodItem item = g.GetComponent<SuperEVOFoodItem>();
        if (item == null)
        {
            item = g.AddComponent<SuperEVOFoodItem>();
        }
        item._index = index;
        int count = SuperEVOView.count > 0 ? SuperEVOView.count : 1;
        float angle = Mathf.PI / 2f + 2f * Mathf.PI * index / count;
        g.transform.parent = SuperEVOView._Traget;
        g.transform.localPosition = new Vector3(Mathf.Cos(angle) * RADIUS, Mathf.Sin(angle) * RADIUS, 0f);
        return item;
    }
}
