using System.Collections.Generic;

/// <summary>
/// What the client keeps for the moment and never writes to a file: the account answers of the
/// login (register and MAC checks, the third-party account being bound, the platform's unique id,
/// the network type), replies held back until another one arrives (the team list before the pet
/// list, the secret shop), and the record of the battle just fought that WIN_BATTLE sends.
/// </summary>
public class TemporyData
{
    private static TemporyData _instance;

    //login
    public bool requiredBind = false;
    public string UNIQUE_PLATFORM_ID;
    public AccountData accountData;
    public CheckMacResponse checkMacResp;
    public CheckRegisterResponse checkResp;
    public string netWorkType;

    //replies held back
    public PetTeamInfoResponse teamResp;
    public SecretItemResponse secretItemResp;

    //battle: 1 when the battle runs on auto
    public int autoBattle = 0;
    public List<WinBattleCheckSumParam> battlePetStatics = new List<WinBattleCheckSumParam>();
    public StatictisParam statictisParam;
    //the dragon-soul dungeon (type 911) was tried once
    public bool hasTryToChanllenge = false;

    private TemporyData()
    {
    }

    public static TemporyData getInstance()
    {
        if (_instance == null)
        {
            _instance = new TemporyData();
        }
        return _instance;
    }

    /// <summary>
    /// Records the end of a battle for the WIN_BATTLE request: won or lost, the floor, its waves,
    /// the rounds played, the revives, and the player's pets that fought (their ids, in team order;
    /// 0 for an empty slot).
    /// </summary>
    public void anylizeBattle(MatchEnd matchEnd, SubDungeons subDungeons, PetTeam selfTeam, int reviveTimes, int rounds)
    {
        StatictisParam param = new StatictisParam();
        param.isWin = (matchEnd != null && matchEnd.isWin) ? 1 : 0;
        if (subDungeons != null)
        {
            param.floorid = subDungeons.floorid;
            param.waves = subDungeons.waves;
        }
        param.rounds = rounds;
        param.revive = reviveTimes;
        if (selfTeam != null && selfTeam.team != null)
        {
            param.pets = new int[selfTeam.team.Count];
            for (int i = 0; i < selfTeam.team.Count; i++)
            {
                Pet pet = selfTeam.team[i];
                param.pets[i] = pet != null ? pet.id : 0;
            }
        }
        else
        {
            param.pets = new int[0];
        }
        statictisParam = param;
    }
}
