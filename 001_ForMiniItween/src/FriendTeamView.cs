using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The team of another player (a friend, a rival of the ranking or of a report) over the screen
/// that opened it: one icon per pet and the details of the pet tapped, the leader first. The view
/// last opened is _fdteam; destory closes it.
/// </summary>
public class FriendTeamView : MonoBehaviour
{
    public static FriendTeamView _fdteam;

    public List<Transform> petPos = new List<Transform>();

    private FriendList friend;
    private List<Pet> pets = new List<Pet>();
    private TALVENOPetInformation petInfoInstance;

    public static FriendTeamView getInstance(FriendList info)
    {
        FriendTeamView view = GalbelixLoadPrefab.GetPrefabClass<FriendTeamView>();
        if (view == null)
        {
            return null;
        }
        view.friend = info;
        view.init();
        view.show(0);
        _fdteam = view;
        return view;
    }

    private void init()
    {
        pets.Clear();
        if (friend != null && friend.pets != null)
        {
            foreach (SimplePetList simple in friend.pets)
            {
                Pet p = simple == null ? null : onApplicationLaunched.petController.convertToPet(simple);
                if (p != null)
                {
                    pets.Add(p);
                }
            }
        }
        petInfoInstance = TALVENOPetInformation.CreatePetInfo();
        if (petInfoInstance != null)
        {
            petInfoInstance.transform.parent = transform;
            petInfoInstance.transform.localPosition = Vector3.zero;
            petInfoInstance.ShowTeamInfo(true);
            petInfoInstance.ShowBackBtn(false);
        }
        for (int i = 0; i < pets.Count && i < petPos.Count; ++i)
        {
            TALVENOPetView view = TALVENOPetView.CreatePetView();
            if (view == null)
            {
                continue;
            }
            view.transform.parent = petPos[i];
            view.transform.localPosition = Vector3.zero;
            view.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            view.IconID = pets[i].number;
            view.Level = pets[i].level;
            view.levelActive = true;
        }
    }

    /// <summary>
    /// Shows the details of the pet at index; an empty place changes nothing.
    /// </summary>
    private void show(int index)
    {
        if (index >= 0 && index < pets.Count && petInfoInstance != null)
        {
            petInfoInstance.updateInfoWithPet(pets[index]);
        }
    }

    private void OnBtnClick(int index)
    {
        show(index);
    }

    public void destory()
    {
        if (petInfoInstance != null)
        {
            petInfoInstance.HiddenPetInfoView();
        }
        Destroy(gameObject);
        if (_fdteam == this)
        {
            _fdteam = null;
        }
    }
}
