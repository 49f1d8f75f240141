using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The pet book: one cell per pet of the book (the PetInfo table), by pet number. A tap on a pet
/// goes to mySelectPetWithPetData with the pet's data and its book entry (a pet with no data is
/// not shown). Made from the "TALVENOPetIllustrations" prefab, whose mPetList is the scroll view
/// (one is made under the view when the prefab has none).
/// </summary>
public class TALVENOPetIllustrations : MonoBehaviour, TALVENOScrollDelegate
{
    public delegate void SelectPetWithPetData(PetData pData, PetIllustrationsData petIttd);

    public SelectPetWithPetData mySelectPetWithPetData;

    [SerializeField]
    TALVENOScrollView mPetList;

    List<PetIllustrationsData> pets = new List<PetIllustrationsData>();

    public List<PetIllustrationsData> Pets
    {
        get { return pets; }
    }

    public void reloadPetIllustrations()
    {
        pets = new List<PetIllustrationsData>();
        PetDataController pdCtrl = onApplicationLaunched.petController;
        foreach (PetIllustrationsData pid in pdCtrl.dic_PetIllustrations.Values)
        {
            if (pdCtrl.getPetDataFromNum(pid.number) != null)
            {
                pets.Add(pid);
            }
        }
        pets.Sort(delegate(PetIllustrationsData a, PetIllustrationsData b) { return a.number.CompareTo(b.number); });
        mPetList.AllReset();
        mPetList.reloadData();
        mPetList.UpdateHeight(true);
    }

    public TALVENOScrollViewCell TALVENOScrollCellWithIndex(TALVENOScrollView scrView, int index)
    {
        TALVENOScrollViewCell cell = scrView.getCacheCellsWithIdentifier(0);
        if (cell == null)
        {
            cell = new GameObject("PetIllustration").AddComponent<TALVENOScrollViewCell>();
        }
        cell.name = "NO." + pets[index].number;
        return cell;
    }

    public int NumberOfScrollCells()
    {
        return pets.Count;
    }

    public void selectScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
        PetIllustrationsData pid = pets[index];
        if (mySelectPetWithPetData != null)
        {
            mySelectPetWithPetData(onApplicationLaunched.petController.getPetDataFromNum(pid.number), pid);
        }
    }

    public void holdScrollViewCellAndIndex(TALVENOScrollViewCell aCell, int index)
    {
    }

    public void updataShowScrollViewCell(TALVENOScrollViewCell aCell, int index)
    {
    }

    public static TALVENOPetIllustrations CreataPetIllustrationsView()
    {
        Object o = TALVENO.YEObject("TALVENOPetIllustrations");
        if (o == null)
        {
            return null;
        }
        GameObject g = Instantiate(o) as GameObject;
        TALVENOPetIllustrations view = g.GetComponent<TALVENOPetIllustrations>();
        if (view == null)
        {
            view = g.AddComponent<TALVENOPetIllustrations>();
        }
        if (view.mPetList == null)
        {
            GameObject go = new GameObject("PetList");
            go.transform.parent = g.transform;
            go.transform.localPosition = Vector3.zero;
            view.mPetList = go.AddComponent<TALVENOScrollView>();
        }
        view.mPetList.csDelegate = view;
        return view;
    }
}
