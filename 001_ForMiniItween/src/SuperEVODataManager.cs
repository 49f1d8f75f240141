using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The super evolutions on offer (listData, by the number of the pet each makes), worked out
/// from the super evolution table and the pets the player owns each time InitData is called.
/// A row whose target pet is not in the pet book is left out.
/// </summary>
public class SuperEVODataManager
{
    static SuperEVODataManager _instance;

    public Dictionary<int, SuperEVOItemData> listData = new Dictionary<int, SuperEVOItemData>();

    public static SuperEVODataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SuperEVODataManager();
            }
            return _instance;
        }
    }

    public void InitData()
    {
        listData = new Dictionary<int, SuperEVOItemData>();
        TextAsset text = InstanceOnce.St_Self == null ? null : InstanceOnce.St_Self.text_SuperEVO;
        if (text == null)
        {
            return;
        }
        PetDataController pdCtrl = onApplicationLaunched.petController;
        foreach (string line in TableReader.Lines(text.bytes))
        {
            SuperEVOConfig config = JsonFx.Json.JsonReader.Deserialize<SuperEVOConfig>(line);
            PetIllustrationsData target;
            if (config.foodList == null || !pdCtrl.dic_PetIllustrations.TryGetValue(config.target_ID, out target))
            {
                continue;
            }
            SuperEVOItemData item = new SuperEVOItemData();
            item.config = config;
            item.targetInfo = target;
            Dictionary<int, int> need = new Dictionary<int, int>();
            foreach (int food in config.foodList)
            {
                need[food] = need.ContainsKey(food) ? need[food] + 1 : 1;
                if (!item.mDic.ContainsKey(food))
                {
                    item.mDic.Add(food, new List<Pet>());
                }
            }
            foreach (Pet pet in pdCtrl.ownedPetsArray)
            {
                List<Pet> pets;
                if (item.mDic.TryGetValue(pet.number, out pets) && !pet.isInTeam && !pet.isPreference)
                {
                    pets.Add(pet);
                }
            }
            item.canEVO = true;
            foreach (KeyValuePair<int, int> kv in need)
            {
                if (item.mDic[kv.Key].Count < kv.Value)
                {
                    item.canEVO = false;
                }
            }
            listData[config.target_ID] = item;
        }
    }
}
