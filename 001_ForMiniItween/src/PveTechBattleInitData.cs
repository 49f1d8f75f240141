/*
 * Holds the server battle response and sub-dungeon for a PvE battle and turns them into the enemy
 * team, per-wave drop lists and a summary of dungeon progress. getCurDungeonsInfo fills the
 * summary and adds up drops through getDropInfo, which reads enemyTeam.team, so it relies on
 * enemyTeam having been built, as generateEnemyTeam does. Drop totals include every monster of
 * earlier rounds plus only the dead monsters of the requested round.
 */
using System.Collections.Generic;

/// <summary>
/// the detail data pass to target battle scene
/// </summary>
public class PveTechBattleInitData : TechBattleInitData
{
    public PveTechBattleInitData() { }
    public PveTechBattleInitData(BattleResponse battleResp,SubDungeons subDungeons,int selfWhichTeam,int isFriendOrStanger , Pet aimPet,MessageLoop loops)
    {
        this.enemyResp = battleResp;
        this.selfWhichTeam = selfWhichTeam;
        this.aimPet = aimPet;
        this.isFriendOrStanger = isFriendOrStanger;
        this.loop = loops;
        this.subDungeons = subDungeons;
        BattleType = 2;
    }
    public override void generateEnemyTeam(int WaveTh)
    {
        // When enemyResp is null, enemyTeam and totalRound keep their previous values, but the
        // success warning is still logged.
        if (enemyResp != null)
        {
            this.enemyTeam = PetTeam.generateEnemyTeam(enemyResp, WaveTh);
            totalRound = enemyResp.rounds.Count;
        }
        BanTools.LogWarning("GenerateEnemyTeam succeed, waveTh: " + WaveTh);
    }
    /// <summary>
    /// call when battle finished, get the drop info of the given wave
    /// </summary>
    /// <param name="WaveTh"></param>
    public override Monster[] getDrapInfo(int WaveTh)
    {
        return BattleUtility.getCurDrapInfo(enemyResp, WaveTh);
    }

   public int getViolentBossRound(int WaveTh)
   {
       return BattleUtility.getViolentBossRound(enemyResp, WaveTh);
   }

    public int getViolent()
    {
        return enemyResp.data.violent;
    }
    /// <summary>
    /// get the battle result include the sub dungeons info
    /// </summary>
    /// <returns></returns>
    public DungeonsInformation getCurDungeonsInfo(int WaveTh)
    {
        DungeonsInformation info = new DungeonsInformation();
        // A wave of 0 is shown as wave 1; any other value is shown unchanged.
        info.curWave = (WaveTh != 0 ? WaveTh : 1);
        info.totalWave = this.subDungeons.waves;
        //extract current dungeon info from sub dungeon info
        Dungeons parentDungeon = null;
        // Name and status come from the parent dungeon found by city id; when no entry exists they
        // keep the defaults of a new DungeonsInformation.
        if (onApplicationLaunched.dungeonsController.DungeonsList.TryGetValue(subDungeons.cityid, out parentDungeon))
        {
            info.DungeonsName = parentDungeon.cityname;
            info.status = parentDungeon.status;
        }
        info.SubDungeonsId = subDungeons.floorid;
        info.SubDungeonsName = subDungeons.floorname;

        int battery = 0;
        getDropInfo(ref info.gainedEgg,ref battery, ref info.gainedChest, ref info.gainedCoin,ref info.gainedExp ,WaveTh);

        return info;
    }

    private void getDropInfo(ref int item_egg_count, ref int item_bettery_count, ref int item_box_count,ref int item_coin,ref int exp, int WaveTh)
    {
        // All totals are reset first, so values the caller passed in are overwritten, not added
        // to.
        item_egg_count = 0;
        item_bettery_count = 0;
        item_box_count = 0;
        item_coin = 0;
        exp = 0;
            if (enemyResp != null)
            {
                LinkedListNode<OneRound> curNode = enemyResp.rounds.First;
                OneRound round = null;
                while (curNode != null)
                {
                    round = curNode.Value;
                    // Rounds are walked in list order and the walk relies on them being ordered by
                    // currentRound.
                    if (round.currentRound == WaveTh)//find the specific round in the all rounds
                    {
                        // Monster index i is paired with enemyTeam.team[i], so a monster counts
                        // only if the pet in the same slot exists and is dead.
                        for (int i = 0, count = round.monsters.Length; i < count; i++)
                        {
                            Pet pet = enemyTeam.team[i];
                            if ((pet != null) && (!pet.isAlive))
                            {
                                Monster monster = round.monsters[i];
                                getOneMonsterDropInfo(monster,ref item_egg_count, ref item_bettery_count, ref item_box_count, ref item_coin,ref exp);
                            }
                        }
                        break;
                    }
                    else
                    {
                        // Earlier rounds add all their monsters, since those waves were finished;
                        // a later round ends the walk.
                        if (round.currentRound < WaveTh)//when currentround < wave th, just get all before and include current round info
                        {
                            foreach (Monster monster in round.monsters)
                            {
                                getOneMonsterDropInfo(monster, ref item_egg_count, ref item_bettery_count, ref item_box_count, ref item_coin, ref exp);
                            }
                        }
                        else//when currentround > wave th, quite the method
                        {
                            break;
                        }
                    }
                    curNode = curNode.Next;
                }
            }
    }

    /// <summary>
    /// Adds one monster's drops to the running totals; a null monster adds nothing. Example: coin
    /// 5, baseCoin 3, egg 1, two extraEgg entries, boss 1 gives coin +8, eggs +4 (1 + 2 + 1 for the
    /// boss), boxes +1 because coin is above zero, and exp + baseExp.
    /// </summary>
    public void getOneMonsterDropInfo(Monster monster, ref int item_egg_count, ref int item_bettery_count, ref int item_box_count,ref int item_coin,ref int exp)
    {
        if (monster != null)
        {
            item_coin += monster.coin+monster.baseCoin;
            item_egg_count += monster.egg;
            if (monster.extraEgg != null)
            {
                item_egg_count += monster.extraEgg.Length;
            }
            if (monster.boss > 0)
            {
                item_egg_count += 1;
            }
            if (monster.coin > 0)
            {
                item_box_count += 1;
            }
            exp+=monster.baseExp;
        }
    }

}
