/*
 * Holds the daily-mission data: item records read from a line-per-JSON text asset, and the server
 * responses for mission state and prize claims. DayMissionDataManager parses the asset once into a
 * SortedDictionary keyed by item index. It then overwrites each item's state from index/state
 * pairs passed to TransformData. DayMissionPrizeResponse prepares pet skill data in handleResponse
 * and converts rewards into display entries in TransData. TransData also credits coin and gem
 * totals to the player as it goes.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 结点信息
/// </summary>
public class DayMissionItemData
{
    /// <summary>
    /// Dictionary key in DayMissionDataManager.config and the slot used for list position and
    /// reward numbering.
    /// </summary>
    public int index;
    /// <summary>
    /// DayMissionItem draws the name in cyan when this is 1, otherwise in white.
    /// </summary>
    public int type;
    public string name;
    public string prize;
    /// <summary>
    /// Read as an EDayMissionType value. ResetState sets it back to 0 before each TransformData
    /// run.
    /// </summary>
    public int state;
}

/// <summary>
/// 每日必做状态 响应
/// </summary>
public class DayMissionStateResponse : Response
{
    /// <summary>
    /// TransformData reads only the inner arrays of length two, as [index, state].
    /// </summary>
    public int[][] data;
}

/// <summary>
/// 每日必做奖励领取 响应
/// </summary>
public class DayMissionPrizeResponse : Response
{
    /// <summary>
    /// 领取奖品详情
    /// </summary>
    public RewardData[] data;
    
    /// <summary>
    /// 处理数据
    /// </summary>
    public override void handleResponse()
    {
        // For rewards of type 2 or 3, builds easySkill from the raw pet_skill fields. A reward
        // without pet_skill keeps its existing easySkill.
        if (data != null)
        {
            foreach (RewardData item in data)
            {
                if (item.type == 2 || item.type == 3)
                {
                    Gambling _gambling = item.rw_pet;
                    
                    if (_gambling != null && _gambling.pet_skill != null)
                    {
                        _gambling.easySkill = new PetSkill();
                        _gambling.easySkill.cap = _gambling.pet_skill.cap;
                        _gambling.easySkill.com = new PassiveSkillInfo(_gambling.pet_skill.com, _gambling.pet_skill.l, _gambling.pet_skill.e);
                        _gambling.easySkill.n = _gambling.pet_skill.n;

                        // Fills a new array with clone() of each own entry. A missing or empty own
                        // list becomes null rather than an empty array.
                        if (_gambling.pet_skill.own != null && _gambling.pet_skill.own.Length > 0)
                        {
                            _gambling.easySkill.own = new NegSkillInfo[_gambling.pet_skill.own.Length];
                            for (int i = 0; i < _gambling.pet_skill.own.Length; ++i)
                            {
                                _gambling.easySkill.own[i] = _gambling.pet_skill.own[i].clone();
                            }
                        }
                        else
                        {
                            _gambling.easySkill.own = null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Calling this also adds coin and gem rewards to the player's totals, so it should run once
    /// per response or the amounts are credited again.
    /// </summary>
    public List<TALVENORewardType> TransData()
    {
        List<TALVENORewardType> list = new List<TALVENORewardType>();
        if (data != null)
        {
            foreach (RewardData item in data)
            {
                if (item != null)
                {
                    TALVENORewardType data1 = null;

                    switch ((ERewardItemType)item.type)
                    {
                        case ERewardItemType.Coin:
                            data1 = RewardDataTransform.WithCoin(item.value);
                            PlayerController.getInstance().ur_coin += item.value;
                            break;
                        case ERewardItemType.Gem:
                            data1 = RewardDataTransform.WithStone(item.value);
                            PlayerController.getInstance().ur_stone += item.value;
                            break;
                        case ERewardItemType.Pet:
                            data1 = RewardDataTransform.WithGambling(item.rw_pet);
                            break;
                        case ERewardItemType.Book:
                            data1 = RewardDataTransform.WithGamblingBook(item.rw_pet);
                            break;
                    }
                    // Reward types without a case leave data1 null and are left out of the
                    // returned list, as are null entries.
                    if (data1 != null)
                    {
                        list.Add(data1);
                    }
                }
            }
        }

        return list;
    }
}

public class DayMissionDataManager
{
    /// <summary>
    /// 每周天数
    /// </summary>
    public const int DayOfDayMission = 7;
    /// <summary>
    /// Starts empty, and MissionData returns it as is. It holds parsed items only after
    /// TransformData has triggered ReadConfig.
    /// </summary>
    public static SortedDictionary<int, DayMissionItemData> config = new SortedDictionary<int, DayMissionItemData>();

    private static bool isRead = false;

    public static SortedDictionary<int, DayMissionItemData> MissionData
    {
        get
        {
            return DayMissionDataManager.config;
        }
    }

    /// <summary>
    /// 读取配置
    /// </summary>
    private static void ReadConfig()
    {
        if (isRead)
        {
            return;
        }
        // The flag is set before the asset check, so a missing asset is reported once and never
        // retried.
        isRead = true;
        if (InstanceOnce.St_Self.text_DayMission == null)
        {
            Debug.LogWarning("Loss DayMission  Data!");
            return;
        }

        GeneralDebugger.ConsoleDebug("load DayMission data from document! ");
        using (StreamReader textReader = new StreamReader(new MemoryStream(InstanceOnce.St_Self.text_DayMission.bytes)))
        {
            config = new SortedDictionary<int, DayMissionItemData>();
            string jdata;
            while ((jdata = textReader.ReadLine()) != null)
            {
                try
                {
                    var obj = JsonFx.Json.JsonReader.Deserialize<DayMissionItemData>(jdata);
                    if (obj != null)
                    { 
                        // A duplicate index makes Add throw. The catch then logs that line, so the
                        // first entry for an index wins.
                        config.Add(obj.index, obj);
                    }
                }
                catch (Exception)
                {
                    Debug.LogError(jdata);
                }
            }
        }
        // The text asset is released after parsing, which is why the isRead guard must stop any
        // second read.
        Resources.UnloadAsset(InstanceOnce.St_Self.text_DayMission);
    }

    /// <summary>
    /// 重设状态
    /// </summary>
    private static void ResetState()
    {
        if(config != null)
        {
            foreach (var item in config.Values)
            {
                if(item != null)
                {
                    item.state = 0;
                }
            }
        }
    }

    /// <summary>
    /// Order matters: the config is loaded, every state is cleared to 0, and then the incoming
    /// pairs are applied. Indices absent from the input stay at 0.
    /// </summary>
    public static void TransformData(int[][] _state)
    {
        ReadConfig();

        ResetState();

        Dictionary<int, int> dataState = new Dictionary<int, int>();

        foreach (int[] item in _state)
        {
            if (item != null && item.Length == 2)
            {
                // Dictionary.Add throws if two pairs share the same index.
                dataState.Add(item[0], item[1]);
            }
        }

        foreach (var _kv in dataState)
        {
            // Pairs whose index has no config entry are ignored.
            if (config.ContainsKey(_kv.Key))
            {
                config[_kv.Key].state = _kv.Value;
            }
        }
    }
}
