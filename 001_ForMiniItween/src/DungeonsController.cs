using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dungeons (cities) and their floors from the dungeous / subdungeous tables, which of them
/// the player has opened and cleared (from the login record and the battles won since), and the
/// special dungeons the server has opened.
/// </summary>
public class DungeonsController
{
    public const int TYPE_COMMON = 0;
    public const int TYPE_HEAVENS = 2;
    public const int TYPE_HERO = 3;

    private const int LOCKED = -1;
    private const int NEW = 0;
    private const int TRIED = 1;
    private const int CLEARED = 2;

    private static DungeonsController _instance;

    public Dictionary<int, Dungeons> DungeonsList = new Dictionary<int, Dungeons>();
    private SortedDictionary<int, SubDungeons> subDungeonsList = new SortedDictionary<int, SubDungeons>();
    private List<DungeonsUI> specDungeons = new List<DungeonsUI>();

    private DungeonsController()
    {
        foreach (string line in TableReader.Lines(InstanceOnce.St_Self.config_Dungones_Bytes))
        {
            try
            {
                Dungeons d = fastJSON.JSON.Instance.ToObject<Dungeons>(line);
                d.status = LOCKED;
                DungeonsList.Add(d.cityid, d);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("dungeous: " + line + " " + ex.Message);
            }
        }
        foreach (string line in TableReader.Lines(InstanceOnce.St_Self.config_SubDungones_Bytes))
        {
            try
            {
                SubDungeons s = fastJSON.JSON.Instance.ToObject<SubDungeons>(line);
                s.status = LOCKED;
                subDungeonsList.Add(s.floorid, s);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("subdungeous: " + line + " " + ex.Message);
            }
        }
    }

    public static DungeonsController getInstance()
    {
        if (_instance == null)
        {
            _instance = new DungeonsController();
        }
        return _instance;
    }

    /// <summary>
    /// After login: floors up to the last one cleared of each kind are cleared, the next one is
    /// new, the rest locked; floors of special dungeons are cleared or new.
    /// </summary>
    public void fullfillStatusByNetwork()
    {
        PlayerController player = onApplicationLaunched.playerController;
        foreach (int kind in new int[] { TYPE_COMMON, TYPE_HEAVENS, TYPE_HERO })
        {
            int finished = finishedFloor(player, kind);
            bool nextOpened = false;
            foreach (SubDungeons sub in subDungeonsList.Values)
            {
                if (kindOf(sub) != kind)
                {
                    continue;
                }
                if (sub.floorid <= finished)
                {
                    sub.status = CLEARED;
                }
                else if (!nextOpened)
                {
                    sub.status = NEW;
                    nextOpened = true;
                }
                else
                {
                    sub.status = LOCKED;
                }
            }
        }
        foreach (SubDungeons sub in subDungeonsList.Values)
        {
            if (isSpecial(kindOf(sub)))
            {
                sub.status = player.finishedSpecSubDungonsIds.Contains(sub.floorid) ? CLEARED : NEW;
            }
        }
        foreach (Dungeons d in DungeonsList.Values)
        {
            refreshCityStatus(d);
        }
    }

    /// <summary>
    /// SPECIAL_DUNGONES: the special dungeons open now, with their closing times.
    /// </summary>
    public void handleHttpResponse(SpecialDungonesResp response)
    {
        List<DungeonsUI> list = new List<DungeonsUI>();
        if (response.data != null)
        {
            for (int i = 0; i < response.data.Length; i++)
            {
                Dungeons d;
                if (DungeonsList.TryGetValue(response.data[i], out d))
                {
                    long end = (response.end != null && i < response.end.Length) ? response.end[i] : 0;
                    list.Add(new DungeonsUI(d, 0, 1f, 0, end));
                }
            }
        }
        lock (specDungeons)
        {
            specDungeons = list;
        }
    }

    public List<DungeonsUI> getSpecDungoneList()
    {
        lock (specDungeons)
        {
            return new List<DungeonsUI>(specDungeons);
        }
    }

    public List<DungeonsUI> getCommDungoneList()
    {
        return openCities(TYPE_COMMON);
    }

    public List<DungeonsUI> getCommHeavensDungoneList()
    {
        return openCities(TYPE_HEAVENS);
    }

    public List<DungeonsUI> getCommHeroDungoneList()
    {
        return openCities(TYPE_HERO);
    }

    /// <summary>
    /// The floors of a city the player may enter (not locked), in order.
    /// </summary>
    public List<SubDungeons> getCommSubDungoneList(int cityid)
    {
        List<SubDungeons> list = new List<SubDungeons>();
        foreach (SubDungeons sub in subDungeonsList.Values)
        {
            if (sub.cityid == cityid && sub.status != LOCKED)
            {
                list.Add(sub);
            }
        }
        return list;
    }

    /// <summary>
    /// The place of a floor in the subdungeous table, whose lines run in floor id order (0 for the
    /// first floor); -1 for a floor the table lacks.
    /// </summary>
    public int getFloorPlace(int floorid)
    {
        int place = 0;
        foreach (int id in subDungeonsList.Keys)
        {
            if (id == floorid)
            {
                return place;
            }
            place++;
        }
        return -1;
    }

    /// <summary>
    /// Gem price of entering a floor. The floors of these tables are all paid with power only,
    /// so the defaults the caller passes stay.
    /// </summary>
    public void challengeIfSpendStone(int floorid, ref int state, ref int times, ref int cost)
    {
    }

    /// <summary>
    /// A floor already cleared may be won at once (quick win); the coin price is the caller's
    /// default.
    /// </summary>
    public bool canYiYangZhi(int floorid, ref int coin)
    {
        SubDungeons sub;
        return subDungeonsList.TryGetValue(floorid, out sub) && sub.status == CLEARED;
    }

    /// <summary>
    /// Where a task's floor is: -1 no such floor, 0 still locked, 1 open.
    /// </summary>
    public int isAvaliable(int floorid, ref DungeonsUI dungeonsui, ref Dungeons dungeons, ref SubDungeons subDungeons)
    {
        SubDungeons sub;
        if (!subDungeonsList.TryGetValue(floorid, out sub) || !DungeonsList.TryGetValue(sub.cityid, out dungeons))
        {
            return -1;
        }
        subDungeons = sub;
        dungeonsui = new DungeonsUI(dungeons, 0, 1f, 0, 0);
        return sub.status == LOCKED ? 0 : 1;
    }

    /// <summary>
    /// A floor was entered (1) or won (2). Winning a floor for the first time opens the next one
    /// of its kind.
    /// </summary>
    public void updateStatus(int floorid, int status)
    {
        SubDungeons sub;
        if (!subDungeonsList.TryGetValue(floorid, out sub) || status <= sub.status)
        {
            return;
        }
        sub.status = status;
        int kind = kindOf(sub);
        if (status == CLEARED)
        {
            PlayerController player = onApplicationLaunched.playerController;
            if (isSpecial(kind))
            {
                if (!player.finishedSpecSubDungonsIds.Contains(floorid))
                {
                    player.finishedSpecSubDungonsIds.Add(floorid);
                }
            }
            else
            {
                setFinishedFloor(player, kind, floorid);
                foreach (SubDungeons next in subDungeonsList.Values)
                {
                    if (next.floorid > floorid && kindOf(next) == kind)
                    {
                        if (next.status == LOCKED)
                        {
                            next.status = NEW;
                        }
                        break;
                    }
                }
            }
        }
        foreach (Dungeons d in DungeonsList.Values)
        {
            refreshCityStatus(d);
        }
    }

    private List<DungeonsUI> openCities(int kind)
    {
        List<DungeonsUI> list = new List<DungeonsUI>();
        foreach (Dungeons d in DungeonsList.Values)
        {
            if (d.type == kind && d.status != LOCKED)
            {
                list.Add(new DungeonsUI(d, 0, 1f, 0, 0));
            }
        }
        list.Sort((a, b) => a.dungeons.cityid.CompareTo(b.dungeons.cityid));
        return list;
    }

    //a city is as far as its least advanced open floor; locked when none is open
    private void refreshCityStatus(Dungeons d)
    {
        int status = LOCKED;
        foreach (SubDungeons sub in subDungeonsList.Values)
        {
            if (sub.cityid != d.cityid || sub.status == LOCKED)
            {
                continue;
            }
            if (status == LOCKED || sub.status < status)
            {
                status = sub.status;
            }
        }
        d.status = status;
    }

    private int kindOf(SubDungeons sub)
    {
        Dungeons d;
        return DungeonsList.TryGetValue(sub.cityid, out d) ? d.type : TYPE_COMMON;
    }

    private static bool isSpecial(int kind)
    {
        return kind != TYPE_COMMON && kind != TYPE_HEAVENS && kind != TYPE_HERO;
    }

    private static int finishedFloor(PlayerController player, int kind)
    {
        if (kind == TYPE_HEAVENS)
        {
            return player.finishedHeavensSubDungonsId;
        }
        if (kind == TYPE_HERO)
        {
            return player.finishedHeroSUbDungonsId;
        }
        return player.finishedSubDungonsId;
    }

    private static void setFinishedFloor(PlayerController player, int kind, int floorid)
    {
        if (kind == TYPE_HEAVENS)
        {
            player.finishedHeavensSubDungonsId = Mathf.Max(player.finishedHeavensSubDungonsId, floorid);
        }
        else if (kind == TYPE_HERO)
        {
            player.finishedHeroSUbDungonsId = Mathf.Max(player.finishedHeroSUbDungonsId, floorid);
        }
        else
        {
            player.finishedSubDungonsId = Mathf.Max(player.finishedSubDungonsId, floorid);
        }
    }
}
