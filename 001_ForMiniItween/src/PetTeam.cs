// A team of pets: fixed member slots (slot 0 the leader), the helper (aim) pet that joins it in battle, and the team's runes.
using System;
using System.Collections.Generic;

public class PetTeam : ICloneable
{
    //teams a player has: 1 normal, 2 play with a friend, 3 and 4 extended
    public const int MAX_TEAM_COUNT = 4;
    public const int NORMAL_TEAM = 1;
    public const int PLAY_WITH_FRIEND_TEAM = 2;

    public int team_id;
    public int team_type;
    public int rank;
    //BattleHelper.FRIEND or BattleHelper.STRANGER for the helper; 2 also marks the guide team
    public int isFriendOrStranger;
    //members by slot (null for an empty slot), then the aim pet once generateTeamData ran
    public List<Pet> team = new List<Pet>();
    public int currentTeamOverload;
    /// <summary>The team's score (PVP rank beads); TechBattle turns it into an attack bonus.</summary>
    public int trick_point;

    private Pet aimPet;
    private Dictionary<int, Dgift> teamGifts = new Dictionary<int, Dgift>();

    public PetTeam()
    {
        for (int i = 0; i < Consts.TEAM_MEMBER_COUNT; i++)
        {
            team.Add(null);
        }
    }

    /// <summary>
    /// Opens the fifth slot, once.
    /// </summary>
    public void enlargePetTeam()
    {
        if (memberSlots() == Consts.TEAM_MEMBER_COUNT)
        {
            team.Insert(Consts.TEAM_MEMBER_COUNT, null);
        }
    }

    private int memberSlots()
    {
        int n = team.Count;
        if (aimPet != null && team.Contains(aimPet))
        {
            n--;
        }
        return n;
    }

    public Pet getMember(int idx)
    {
        if (idx < 0 || idx >= memberSlots())
        {
            return null;
        }
        return team[idx];
    }

    public Pet getLeader()
    {
        return getMember(0);
    }

    public void setMember(int idx, Pet pet, bool regenerate)
    {
        if (idx < 0 || idx >= memberSlots())
        {
            return;
        }
        team[idx] = pet;
        if (regenerate)
        {
            generateTeamData();
        }
    }

    /// <summary>
    /// False when the pet already stands in another slot of this team or the slot does not exist.
    /// </summary>
    public bool setMember(int idx, Pet pet)
    {
        if (idx < 0 || idx >= memberSlots())
        {
            return false;
        }
        for (int i = 0; i < memberSlots(); i++)
        {
            if (i != idx && team[i] != null && pet != null && team[i].id == pet.id)
            {
                return false;
            }
        }
        setMember(idx, pet, true);
        return true;
    }

    public void rmMember(int idx)
    {
        setMember(idx, null, true);
    }

    /// <summary>
    /// Puts newOne in the slot of the pet with id oldPetid, if that pet is in the team.
    /// </summary>
    public void replaceWith(int oldPetid, Pet newOne)
    {
        for (int i = 0; i < memberSlots(); i++)
        {
            if (team[i] != null && team[i].id == oldPetid)
            {
                team[i] = newOne;
            }
        }
        generateTeamData();
    }

    public bool checkInTeam(int petId)
    {
        for (int i = 0; i < memberSlots(); i++)
        {
            if (team[i] != null && team[i].id == petId)
            {
                return true;
            }
        }
        return false;
    }

    public void setAimPet(Pet pet)
    {
        if (aimPet != null)
        {
            team.Remove(aimPet);
        }
        aimPet = pet;
    }

    public Pet getAimPet()
    {
        return aimPet;
    }

    public bool beAimPetIsFriend()
    {
        return isFriendOrStranger == BattleHelper.FRIEND;
    }

    /// <summary>
    /// Brings the team up to date: the aim pet goes after the members, the team cost is summed,
    /// and the player's learned runes become the team's runes.
    /// </summary>
    public void generateTeamData()
    {
        if (aimPet != null && !team.Contains(aimPet))
        {
            team.Add(aimPet);
        }
        currentTeamOverload = 0;
        for (int i = 0; i < memberSlots(); i++)
        {
            if (team[i] != null)
            {
                team[i].isInTeam = true;
                currentTeamOverload += team[i].teamOverload;
            }
        }
        teamGifts = new Dictionary<int, Dgift>();
        if (onApplicationLaunched.playerController != null && onApplicationLaunched.playerController.giftController != null
            && onApplicationLaunched.playerController.giftController.learnedGifts != null)
        {
            foreach (KeyValuePair<int, Dgift> kv in onApplicationLaunched.playerController.giftController.learnedGifts)
            {
                teamGifts[kv.Key] = kv.Value;
            }
        }
    }

    public Dgift getTeamGift(int giftId)
    {
        Dgift gift = null;
        teamGifts.TryGetValue(giftId, out gift);
        return gift;
    }

    public List<Dgift> getTeamGifts()
    {
        return new List<Dgift>(teamGifts.Values);
    }

    public skill getCaptainSkill()
    {
        Pet leader = getLeader();
        return leader == null ? null : onApplicationLaunched.skillController.getSkill(leader.lSkill);
    }

    public skill getAimCaptainSkill()
    {
        return aimPet == null ? null : onApplicationLaunched.skillController.getSkill(aimPet.lSkill);
    }

    public Pet getMemberFromPveIndex(int pveIndex)
    {
        foreach (Pet p in team)
        {
            if (p != null && p.pveIndex == pveIndex)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// Mean recovery of the living pets of the team (0 for none).
    /// </summary>
    public int getAvgRecovery()
    {
        int sum = 0;
        int n = 0;
        foreach (Pet p in team)
        {
            if (p != null && p.isAlive)
            {
                sum += p.getRecover();
                n++;
            }
        }
        return n == 0 ? 0 : sum / n;
    }

    /// <summary>
    /// Mean recovery of the living pets given, each raised by the captain skills as processRecoery
    /// computes it.
    /// </summary>
    public float getImprovedAvgRec(List<Pet> pets)
    {
        float sum = 0;
        int n = 0;
        foreach (Pet p in pets)
        {
            if (p != null && p.isAlive)
            {
                bool reinforced = false;
                sum += p.processRecoery(this, p, ref reinforced);
                n++;
            }
        }
        return n == 0 ? 0 : sum / n;
    }

    /// <summary>
    /// Team strength: the sum of the members' GS.
    /// </summary>
    public int getTeamGs()
    {
        int gs = 0;
        for (int i = 0; i < memberSlots(); i++)
        {
            if (team[i] != null)
            {
                gs += team[i].getGs();
            }
        }
        return gs;
    }

    /// <summary>
    /// The enemies of one wave of a floor as a team, in the monsters' order; null when the floor
    /// has no such wave (TechBattle then counts the battle as won).
    /// </summary>
    public static PetTeam generateEnemyTeam(BattleResponse resp, int wave)
    {
        PetTeam enemy = new PetTeam();
        enemy.team.Clear();
        int i = 0;
        foreach (OneRound round in resp.rounds)
        {
            if (++i == wave)
            {
                onApplicationLaunched.petController.CopyTeam(0, round, enemy.team, false);
                return enemy;
            }
        }
        return null;
    }

    public object Clone()
    {
        PetTeam copy = (PetTeam)MemberwiseClone();
        copy.team = new List<Pet>(team);
        copy.teamGifts = new Dictionary<int, Dgift>(teamGifts);
        return copy;
    }
}
