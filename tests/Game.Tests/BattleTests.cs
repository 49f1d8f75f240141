/*
 * Exercises the game's battle code. BattlePlaybackTests feeds one round's ActionParameter to the
 * shared BattleProcess.Instance. BattleJobTests runs whole PVE battles through TechBattle, sending
 * moves by PvpManager.AttackButton and draining the MessageLoop after each move. BattleRulesTests
 * calls Pet and BattleUtility rules on pets, teams and monsters built by BattleFixture's helpers.
 * BattleServerTests sends JSON requests to a GameServer.Server loaded from the table folder.
 * Classes with the fixture share the static onApplicationLaunched controllers across their tests,
 * so SetTeam rewrites every slot of team 0 and each test sets the indices and stats it checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle playback rules: how one round's results (ActionParameter from TechBattle) become
/// BattleProcess's timed actions, which fighters it counts as dead, and how a hit's element is
/// coloured. These go through BattleProcess.HandleResult as PetManager calls it.
/// </summary>
public class BattlePlaybackTests : IDisposable
{
    /// <summary>
    /// The battle scene as HandleResult reads it while PetManager plays a round: the "Game"
    /// scene's Manager, with the pet manager Unity's serializer gives it (our pets 0 and 1, the
    /// enemies 6 and 7) and the attack manager its Start makes. Its object stays inactive, so the
    /// rest of Awake and Start (board, camera, UI) does not run; St_Self is what Awake sets.
    /// </summary>
    public BattlePlaybackTests()
    {
        // xUnit makes a new instance for every test and calls Dispose after it, so each test gets
        // its own Manager, built between this Clear and the Stop in Dispose.
        GameBoot.Clear();
        GameObject go = new GameObject("Manager");
        // The object is made inactive before the component is added. In Unity, AddComponent on an
        // active object runs Awake at once, and doing this step first is what keeps Awake from
        // running.
        go.SetActive(false);
        Manager manager = go.AddComponent<Manager>();
        manager.myPetManager = new PetManager();
        // Attacks in these tests go from 0 to 6 and from 1 to 7, which are the indices set here
        // for the two sides.
        manager.myPetManager.list_OurPetsIndex.AddRange(new[] { 0, 1 });
        manager.myPetManager.list_EnemyPetsIndex.AddRange(new[] { 6, 7 });
        manager.myAttackManager = new AttackManager();
        manager.myAttackManager.Init();
        Manager.St_Self = manager;
    }

    public void Dispose()
    {
        GameBoot.Stop();
    }

    /// <summary>
    /// Builds one normal attack as a round result carries it. The action is always WATER and the
    /// attacker is left at 100 HP. The primitive value goes both to primitiveAttack and to the
    /// Suffer, which gets the target, the target's HP after the hit, the primitive damage and the
    /// final damage, in that order; leftHp 0 marks a killed target.
    /// </summary>
    static Action NormalAttack(int attacker, int target, int primitive, int final, int leftHp)
    {
        Action a = new Action();
        a.attacker_index = attacker;
        a.type = Property_Type.WATER;
        a.leftHp = 100;
        a.primitiveAttack = primitive;
        a.sufferAttack.Add(new Suffer(target, leftHp, primitive, final));
        return a;
    }

    [Fact]
    public void KilledTargetIsCountedDeadAndTheAttackIsQueued()
    {
        ActionParameter ap = new ActionParameter();
        ap.appendAction(NormalAttack(0, 6, 120, 90, 0));
        // BattleProcess.Instance outlives the test, so its queue is emptied first and the loop
        // below sees only what this HandleResult queued.
        BattleProcess.Instance.list.Clear();
        BattleProcess.Instance.HandleResult(ap);

        // The Suffer left 6 at 0 HP, so 6 is the only index expected in the dead list.
        Assert.Equal(new List<int> { 6 }, BattleProcess.Instance.list_DeadPetIndex);
        BattleActionNormalAttack attack = null;
        // HandleResult may queue other kinds of action along with the attack; the loop keeps the
        // NormalAttack one, or the last one if there are several.
        foreach (BattleAction ba in BattleProcess.Instance.list)
        {
            if (ba.type == BattleAction.Type.NormalAttack)
            {
                attack = (BattleActionNormalAttack)ba;
            }
        }
        Assert.NotNull(attack);
        Assert.Equal(0, attack.i_SelfID);
        Assert.Equal(6, attack.targetHurt.i_TargetID);
        Assert.Equal(120, attack.targetHurt.i_PrimitiveHurtHp);
        Assert.Equal(90, attack.targetHurt.i_FinalHurtHp);
        // Water follows from the WATER type that NormalAttack gives every action.
        Assert.Equal(BattleActionOnceHurt.Type.Water, attack.targetHurt.myType);
    }

    [Fact]
    public void SurvivingTargetIsNotCountedDead()
    {
        ActionParameter ap = new ActionParameter();
        // Target 7 keeps 20 HP after the hit, so no fighter should be counted dead.
        ap.appendAction(NormalAttack(1, 7, 50, 30, 20));
        BattleProcess.Instance.list.Clear();
        BattleProcess.Instance.HandleResult(ap);
        Assert.Empty(BattleProcess.Instance.list_DeadPetIndex);
    }

    [Theory]
    [InlineData(1, BattleActionOnceHurt.Type.Fire)]
    [InlineData(2, BattleActionOnceHurt.Type.Water)]
    [InlineData(3, BattleActionOnceHurt.Type.Leaf)]
    [InlineData(4, BattleActionOnceHurt.Type.Light)]
    [InlineData(5, BattleActionOnceHurt.Type.Dark)]
    [InlineData(6, BattleActionOnceHurt.Type.Others)]
    public void HitIsColouredByTheAttackersAttribute(int attribute, BattleActionOnceHurt.Type expected)
    {
        // Only the last argument differs between the cases while the other six stay fixed, so
        // myType is shown to follow the attribute alone.
        BattleActionOnceHurt hurt = new BattleActionOnceHurt(3, 10, 8, 40, 0, 0, attribute);
        Assert.Equal(expected, hurt.myType);
    }

    [Fact]
    public void SkillTagsNeverShareAValue()
    {
        // PetManager dispatches on skillType with ==, so two tags with one value would play one
        // skill as the other.
        BattleAction.SkillType[] tags =
        {
            BattleAction.SkillType.Attack, BattleAction.SkillType.Recover, BattleAction.SkillType.Taunt,
            BattleAction.SkillType.JustShow, BattleAction.SkillType.Suck, BattleAction.SkillType.Sacrifice,
            BattleAction.SkillType.Underwing, BattleAction.SkillType.GodLess, BattleAction.SkillType.Reflect,
            BattleAction.SkillType.GodFarm, BattleAction.SkillType.EnemyDisable, BattleAction.SkillType.DamageReduce,
            BattleAction.SkillType.Scorpion, BattleAction.SkillType.Strong, BattleAction.SkillType.DamageAdd,
            BattleAction.SkillType.Shiled, BattleAction.SkillType.Speacial, BattleAction.SkillType.RoundPrompt,
        };
        HashSet<int> seen = new HashSet<int>();
        foreach (BattleAction.SkillType t in tags)
        {
            // HashSet.Add returns false for a value already seen, so the assertion fails with the
            // name of the later tag of a pair. A tag left out of the array above is not checked.
            Assert.True(seen.Add((int)t), t.ToString());
        }
    }
}

/// <summary>
/// Boots the client as the Launch host does (InstanceOnce loads the tables and the skill, pet and
/// event controllers), with a player controller, so TechBattle and the Pet battle core can run.
/// </summary>
public class BattleFixture : PlayerFixture
{
    /// <summary>A pet of the pet table at a level, with full HP.</summary>
    public static Pet MakePet(int id, int number, int level)
    {
        Pet p = onApplicationLaunched.petController.generatePetFromNum(id, number);
        p.level = level;
        p.updatePet();
        p.curHp = p.getHp();
        p.totalHp = p.curHp;
        return p;
    }

    /// <summary>An enemy pet as a battle's monsters become one.</summary>
    public static Pet MakeEnemy(int pveIndex, int attribute, int hp, int attack, int defense, int speed)
    {
        Monster m = new Monster();
        // Every enemy is made from monster number 5 at level 1. Only its stats and attribute vary,
        // and pveIndex is the index the tests lock on or look up (5 and 6 in the rule tests).
        m.num = 5;
        m.lev = 1;
        m.hp = hp;
        m.attack = attack;
        m.defense = defense;
        m.speed = speed;
        m.property = attribute;
        Pet p = onApplicationLaunched.petController.convertToPet(m);
        // camp and pveIndex are set after convertToPet, so the pet keeps these values whatever the
        // conversion gave it.
        p.camp = CAMP_TYPE.CAMP_ENMEY_ARMY;
        p.pveIndex = pveIndex;
        return p;
    }

    public static PetTeam Team(params Pet[] pets)
    {
        PetTeam team = new PetTeam();
        for (int i = 0; i < pets.Length; i++)
        {
            team.setMember(i, pets[i], false);
        }
        team.generateTeamData();
        // pveIndex is set after generateTeamData, so our pets are 0, 1, … in the order given. The
        // enemies in the tests use 5 and 6, so the two sides never share an index.
        for (int i = 0; i < pets.Length; i++)
        {
            pets[i].pveIndex = i;
        }
        return team;
    }

    public static PetTeam EnemyTeam(params Pet[] pets)
    {
        PetTeam team = new PetTeam();
        // The list is emptied and filled directly, without setMember or generateTeamData, so the
        // team holds exactly the given pets in that order.
        team.team.Clear();
        team.team.AddRange(pets);
        return team;
    }

    /// <summary>A floor's battle reply: the waves of monsters (num, hp, attack, defense, speed).</summary>
    public static BattleResponse Floor(params Monster[][] waves)
    {
        BattleResponse resp = new BattleResponse();
        resp.data = new HttpBattleData();
        resp.data.fl = waves;
        // Only the waves and violent are filled, and then handleResponse runs as it would on a
        // received reply. PetTeam.generateEnemyTeam(resp, n) reads wave n counting from 1, as the
        // waves test shows.
        resp.data.violent = 100;
        resp.handleResponse();
        return resp;
    }

    public static Monster Monster(int num, int hp, int attack, int defense, int speed)
    {
        // property is left unset, so these monsters keep the default attribute that Monster gives.
        Monster m = new Monster();
        m.num = num;
        m.lev = 1;
        m.hp = hp;
        m.attack = attack;
        m.defense = defense;
        m.speed = speed;
        return m;
    }
}

/// <summary>
/// The PVE battle job through TechBattle as PvpManager joins it: PveTechBattleInitData from the
/// battle reply, the player's moves through PvpManager.AttackButton (EventCenter.notifyUserInput),
/// and the battle's messages read back from the MessageLoop as PvpManager.Update does.
/// </summary>
public class BattleJobTests : IClassFixture<BattleFixture>
{
    /// <summary>
    /// The class fixture keeps team 0 across tests, so it may still hold the last test's pets.
    /// Every slot past the given pets is set to null before generateTeamData, so a smaller team
    /// does not keep an old member.
    /// </summary>
    private static void SetTeam(params Pet[] pets)
    {
        PetTeam team = onApplicationLaunched.petController.myTeams[0];
        for (int i = 0; i < pets.Length; i++)
        {
            team.setMember(i, pets[i], false);
        }
        for (int i = pets.Length; i < PetTeam.MAX_TEAM_COUNT; i++)
        {
            team.setMember(i, null, false);
        }
        team.generateTeamData();
    }

    private static List<BaseParameter> Drain(MessageLoop loop)
    {
        // Dequeue gives null once the loop is empty, which ends the drain. Messages keep their
        // queued order, so all[0] is the first message the battle sent.
        List<BaseParameter> list = new List<BaseParameter>();
        for (BaseParameter bp = loop.Dequeue(); bp != null; bp = loop.Dequeue())
        {
            list.Add(bp);
        }
        return list;
    }

    /// <summary>Plays fire moves until the battle ends; returns every message.</summary>
    private static List<BaseParameter> Fight(TechBattle battle, MessageLoop loop, int maxMoves)
    {
        // Messages queued by Init are taken before any move, which puts MatchBegin at index 0.
        List<BaseParameter> all = Drain(loop);
        PvpManager manager = new GameObject("PvpManager").AddComponent<PvpManager>();
        try
        {
            // The end check runs before each move, so no move is sent after a MatchEnd, and a
            // battle gets at most maxMoves calls of AttackButton (20 and 5 below).
            for (int move = 0; move < maxMoves && all.Find(m => m is MatchEnd) == null; move++)
            {
                manager.AttackButton(0f, 2f, 0f, 0f, 0f, 0f, 0, 3, 0, 0, 0, 0, 1);
                all.AddRange(Drain(loop));
            }
        }
        finally
        {
            // The PvpManager object is destroyed in finally, so it is removed even when a move
            // throws.
            UnityEngine.Object.DestroyImmediate(manager.gameObject);
        }
        return all;
    }

    [Fact]
    public void StrongTeamClearsBothWavesAndWins()
    {
        // Two level 30 pets face a floor of two waves: first one monster, then two, each with 300
        // HP, attack 10, defence 0 and speed 5. floor.waves is set to match.
        SetTeam(BattleFixture.MakePet(901, 3, 30), BattleFixture.MakePet(902, 3, 30));
        BattleResponse resp = BattleFixture.Floor(
            new Monster[] { BattleFixture.Monster(5, 300, 10, 0, 5) },
            new Monster[] { BattleFixture.Monster(5, 300, 10, 0, 5), BattleFixture.Monster(5, 300, 10, 0, 5) });
        SubDungeons floor = new SubDungeons();
        floor.floorid = 101;
        floor.waves = 2;
        MessageLoop loop = new MessageLoop();
        TechBattle battle = new TechBattle();
        battle.Init(new PveTechBattleInitData(resp, floor, 1, BattleHelper.FRIEND, null, loop));
        try
        {
            List<BaseParameter> all = Fight(battle, loop, 20);

            Assert.IsType<MatchBegin>(all[0]);
            Assert.Equal(2, all.FindAll(m => m is RoundBegin).Count);
            MatchEnd end = (MatchEnd)all.Find(m => m is MatchEnd);
            Assert.NotNull(end);
            Assert.True(end.isWin);
            // Every monster took hits from the team: fire on wood is 1.5 x the attack.
            int hits = 0;
            foreach (BaseParameter bp in all)
            {
                ActionParameter ap = bp as ActionParameter;
                if (ap == null)
                {
                    continue;
                }
                foreach (Action a in ap.attacks)
                {
                    foreach (Suffer s in a.sufferAttack)
                    {
                        // Attacker indices 0 and 1 are taken as our two pets, so hits the enemy
                        // lands on us are not counted.
                        if (a.attacker_index < 2)
                        {
                            hits++;
                            // With defence 0, restraint alone sets the final damage: 1.5 x a
                            // primitive of 100 gives 150, which is above the primitive.
                            Assert.True(s.finalDamage > s.primitiveDamage);
                        }
                    }
                }
            }
            // There are three monsters across the two waves, which gives the lower bound of 3.
            Assert.True(hits >= 3);
            // The win is also kept in TemporyData's statistics, as the int 1.
            Assert.Equal(1, TemporyData.getInstance().statictisParam.isWin);
        }
        finally
        {
            // Destory runs in finally, so the battle is ended even when an assertion fails.
            battle.Destory();
        }
    }

    [Fact]
    public void WeakTeamLosesAndReviveBringsItBackWithFullHp()
    {
        // One level 1 pet faces a single monster with 100000 HP, 100000 attack and speed 99, so
        // the team is expected to fall within the 5 moves that Fight allows.
        Pet weak = BattleFixture.MakePet(903, 5, 1);
        SetTeam(weak);
        BattleResponse resp = BattleFixture.Floor(new Monster[] { BattleFixture.Monster(3, 100000, 100000, 0, 99) });
        MessageLoop loop = new MessageLoop();
        TechBattle battle = new TechBattle();
        battle.Init(new PveTechBattleInitData(resp, new SubDungeons(), 1, BattleHelper.FRIEND, null, loop));
        try
        {
            List<BaseParameter> all = Fight(battle, loop, 5);
            MatchEnd end = (MatchEnd)all.Find(m => m is MatchEnd);
            Assert.NotNull(end);
            Assert.False(end.isWin);

            BaseEvent revive = new BaseEvent(Event_Type.EVENT_REVIVE);
            // The revive goes through the same EventCenter.notifyUserInput path as the moves, and
            // its MatchRevive is read from the messages that call queues.
            onApplicationLaunched.eventCenter.notifyUserInput(revive);
            List<BaseParameter> after = Drain(loop);
            MatchRevive back = (MatchRevive)after.Find(m => m is MatchRevive);
            Assert.NotNull(back);
            Pet revived = back.FriendTeam.getLeader();
            Assert.True(revived.isAlive);
            // Full HP here is processHp for the revived leader in the revived team, rounded with
            // MidpointRounding, not the raw getHp value.
            Assert.Equal(MathHelper.MidpointRounding(revived.processHp(back.FriendTeam, revived)), revived.curHp);
        }
        finally
        {
            battle.Destory();
        }
    }
}

/// <summary>
/// The rules the battle rests on, each through the Pet battle core and BattleUtility.
/// </summary>
public class BattleRulesTests : IClassFixture<BattleFixture>
{
    // --- damage: attack minus defence, element restraint ---

    [Theory]
    [InlineData(1, 3, 1000, 100, 1400)] // fire on wood: 1000 x 1.5 - 100
    [InlineData(1, 2, 1000, 100, 400)]  // fire on water: 1000 x 0.5 - 100
    [InlineData(1, 4, 1000, 100, 900)]  // fire on light: no restraint
    [InlineData(1, 3, 50, 500, 1)]      // defence above the attack still leaves 1
    public void OurHitIsRestrainedAttackMinusDefence(int ourAttribute, int enemyAttribute, int attack, int defense, int expected)
    {
        // The pet's attribute from the table is overwritten, so only the InlineData attributes
        // decide restraint. The enemy's 10000 HP means no case kills it.
        Pet attacker = BattleFixture.MakePet(910, 1, 1);
        attacker.attribute = ourAttribute;
        PetTeam ours = BattleFixture.Team(attacker);
        Pet enemy = BattleFixture.MakeEnemy(5, enemyAttribute, 10000, 10, defense, 1);
        PetTeam enemies = BattleFixture.EnemyTeam(enemy);
        Action action = new Action();

        enemy.SufferAttack(attacker, attack, enemies, null, ref action, null);

        // One hit is recorded and HP falls by the final damage: for fire on wood, 10000 - 1400 =
        // 8600, which the Suffer's curhp also holds.
        Assert.Single(action.sufferAttack);
        Assert.Equal(expected, action.sufferAttack[0].finalDamage);
        Assert.Equal(10000 - expected, enemy.curHp);
        Assert.Equal(enemy.curHp, action.sufferAttack[0].curhp);
    }

    [Fact]
    public void EnemyHitIgnoresRestraintAndOurPetsHaveNoDefence()
    {
        Pet ours = BattleFixture.MakePet(911, 5, 1); // wood, no leader defence skill
        ours.lSkill = 0;
        PetTeam team = BattleFixture.Team(ours);
        int hp = ours.curHp;
        Pet enemy = BattleFixture.MakeEnemy(5, 1, 1000, 40, 0, 1); // fire beats wood, but enemies do not restrain
        Action action = new Action();

        // The fire enemy hits our wood pet for its attack of 40 and no other amount. With
        // restraint the hit would be 60, and any defence would make it less.
        ours.SufferAttack(enemy, 40, team, null, ref action, null);

        Assert.Equal(40, action.sufferAttack[0].finalDamage);
        Assert.Equal(hp - 40, ours.curHp);
    }

    [Fact]
    public void KilledPetIsDeadWithZeroHp()
    {
        Pet attacker = BattleFixture.MakePet(912, 1, 1);
        PetTeam ours = BattleFixture.Team(attacker);
        Pet enemy = BattleFixture.MakeEnemy(5, 4, 30, 10, 0, 1);
        Action action = new Action();
        // A 500 hit against 30 HP: curHp is expected to stop at 0 rather than go to -470, both on
        // the pet and in the Suffer record.
        enemy.SufferAttack(attacker, 500, BattleFixture.EnemyTeam(enemy), null, ref action, null);
        Assert.False(enemy.isAlive);
        Assert.Equal(0, enemy.curHp);
        Assert.Equal(0, action.sufferAttack[0].curhp);
    }

    [Fact]
    public void SkillHitIsRecordedOnTheSkillsCastRecord()
    {
        Pet attacker = BattleFixture.MakePet(913, 1, 1);
        PetTeam ours = BattleFixture.Team(attacker);
        Pet enemy = BattleFixture.MakeEnemy(5, 4, 1000, 10, 0, 1);
        SufferAtt sufAtt = new SufferAtt(BattleFixture.EnemyTeam(enemy), null);
        sufAtt.whatSkill = onApplicationLaunched.skillController.getSkill(201);
        HolyDamage cast = new HolyDamage(61);
        sufAtt.enemySkill = cast;
        // hit starts null and is passed by ref, so SufferAttack is expected to create the Action,
        // the same one it adds to the cast's sufferList.
        Action hit = null;

        enemy.SufferAttack(attacker, 200, sufAtt.selfTeam, null, ref hit, sufAtt);

        Assert.Single(cast.sufferList);
        Assert.Same(hit, cast.sufferList[0]);
        // The full 200 is expected to land on the enemy with defence 0: 1000 - 200 = 800.
        Assert.Equal(200, cast.sufferList[0].sufferAttack[0].finalDamage);
        Assert.Equal(800, enemy.curHp);
    }

    [Fact]
    public void ShieldThatTakesTheWholeSkillHitCoversIt()
    {
        Pet caster = BattleFixture.MakePet(914, 1, 1);
        Pet enemy = BattleFixture.MakeEnemy(5, 3, 1000, 10, 0, 1);
        enemy.protectShield = 300;
        SufferAtt sufAtt = new SufferAtt(BattleFixture.EnemyTeam(enemy), null);
        sufAtt.attacker = caster;
        sufAtt.enemySkill = new SkillDamage(36);

        sufAtt.damage = 200;
        // The 300 shield takes the whole 200 hit. It drops to 100, SufferAttackFromPas returns
        // false, and the skill records the hit with a final damage of 0.
        Assert.False(enemy.SufferAttackFromPas(sufAtt));
        Assert.Equal(100, enemy.protectShield);
        Assert.Single(sufAtt.enemySkill.sufferList);
        Assert.Equal(0, sufAtt.enemySkill.sufferList[0].sufferAttack[0].finalDamage);

        sufAtt.damage = 200; // more than the 100 left: the hit lands
        Assert.True(enemy.SufferAttackFromPas(sufAtt));
        // The 100 left cannot take a hit of 200, so the shield is expected to stay at 100 rather
        // than be used up.
        Assert.Equal(100, enemy.protectShield);
    }

    // --- normal attack: target and multiple ---

    [Fact]
    public void NormalAttackHitsTheLockedTargetWithTheComboMultiple()
    {
        Pet attacker = BattleFixture.MakePet(915, 1, 1);
        // With no leader skill, processAttack below gives the pet's attack with no captain bonus.
        attacker.lSkill = 0;
        PetTeam ours = BattleFixture.Team(attacker);
        Pet first = BattleFixture.MakeEnemy(5, 4, 100000, 10, 0, 1);
        Pet locked = BattleFixture.MakeEnemy(6, 4, 100000, 10, 0, 1);
        PetTeam enemies = BattleFixture.EnemyTeam(first, locked);
        AttackParameter param = new AttackParameter(1);
        param.appendCombo(new ComboX(Property_Type.FIRE, 2f, 3));
        Action action = new Action();
        // The target is locked on the second enemy, through its pveIndex 6 passed by ref.
        int target = 6;

        attacker.calculateAttack(ours, enemies, param, null, ref action, ref target, 2f, 3, false, new List<Pet>());

        bool reinforced = false;
        // The expected damage is the attack times the multiple 2f given to calculateAttack,
        // rounded. The enemy has defence 0, and the first enemy is expected to keep its 100000 HP.
        float expected = attacker.processAttack(ours, attacker, 0, ref action, ref reinforced) * 2f;
        Assert.Equal(6, action.sufferAttack[0].pve_index);
        Assert.Equal(MathHelper.MidpointRounding(expected), action.sufferAttack[0].finalDamage);
        Assert.Equal(100000, first.curHp);
    }

    [Fact]
    public void WithoutALockTheTargetIsTheOneHurtMostForItsHp()
    {
        Pet attacker = BattleFixture.MakePet(916, 1, 1);
        attacker.attribute = (int)Property_Type.FIRE;
        Pet water = BattleFixture.MakeEnemy(5, 2, 1000, 10, 0, 1);
        Pet wood = BattleFixture.MakeEnemy(6, 3, 1000, 10, 0, 1);
        Pet target = null;
        int cur = -1;
        float damage = 0, primitive = 0;

        // With an attack of 100 from a fire pet, water would take 50 and wood 150. Both have 1000
        // HP, so wood is hurt most and is chosen, with damage 150.
        BattleUtility.selectDamageTarget(attacker, 100, ref target, new List<Pet> { water, wood }, ref cur, ref damage, ref primitive);

        Assert.Same(wood, target);
        Assert.Equal(150f, damage);
    }

    // --- speed order ---

    [Fact]
    public void FasterPetsActFirstAcrossBothTeams()
    {
        Pet slow = BattleFixture.MakePet(917, 5, 1);
        Pet fast = BattleFixture.MakePet(918, 3, 1);
        slow.lSkill = 0;
        fast.lSkill = 0;
        PetTeam ours = BattleFixture.Team(slow, fast);
        Pet enemy = BattleFixture.MakeEnemy(5, 1, 100, 10, 0, 21);
        List<Pet> order = new List<Pet>();

        // The expected order needs pet 918's speed above the enemy's 21 and pet 917's speed below
        // it. Our team's own order, with the slow pet first, is not kept.
        BattleUtility.attackPriorityBySpeed(ours, BattleFixture.EnemyTeam(enemy), null, null, ref order);

        Assert.Equal(new List<Pet> { fast, enemy, slow }, order);
    }

    // --- buffs and debuffs ---

    [Fact]
    public void RoundOverTakesARoundOffAndDropsTheExpired()
    {
        Pet pet = BattleFixture.MakePet(919, 1, 1);
        Effect effect = onApplicationLaunched.skillController.effectController.getEffect(5);
        skill sk = onApplicationLaunched.skillController.getSkill(301);
        Debuff lasting = new Debuff(sk, effect, 2);
        Debuff ending = new Debuff(sk, effect, 0);
        Buff buff = new Buff(sk, effect, 1);
        pet.ownedDebuffArray.Add(lasting);
        pet.ownedDebuffArray.Add(ending);
        pet.ownedBuffArray.Add(buff);
        KeepFighting kf = new KeepFighting();

        // Each duration drops by one. The debuff at 2 goes to 1 and stays, and the one at 0 is
        // dropped. The buff at 1 reaches 0 but is still reported in BuffRound, tagged with the
        // pet's pveIndex.
        pet.updateBuffAndDeBuffWRO(ref kf);

        Assert.Equal(1, lasting.duration);
        Assert.DoesNotContain(ending, pet.ownedDebuffArray);
        Assert.Contains(lasting, kf.DebuffRound);
        Assert.Equal(0, buff.duration);
        Assert.Contains(buff, kf.BuffRound);
        Assert.Equal(pet.pveIndex, buff.benifitToWho);
    }

    [Fact]
    public void StunnedPetDoesNotAttack()
    {
        Pet attacker = BattleFixture.MakePet(920, 1, 1);
        PetTeam ours = BattleFixture.Team(attacker);
        Pet enemy = BattleFixture.MakeEnemy(5, 3, 1000, 10, 0, 1);
        PetTeam enemies = BattleFixture.EnemyTeam(enemy);
        Effect stun = new Effect();
        stun.operation = skill.STUN;
        stun.parameter = new EffectParameter();
        // The stun is built by hand with an empty parameter and lasts one round.
        attacker.ownedDebuffArray.Add(new Debuff(onApplicationLaunched.skillController.getSkill(201), stun, 1));
        AttackParameter param = new AttackParameter(1);
        param.appendCombo(new ComboX(Property_Type.FIRE, 1f, 3));
        ActionParameter ap = new ActionParameter();

        attacker.doAttackAction(ours, enemies, param, param, new CastSkillParameter(), -1, new List<Pet> { attacker, enemy }, ap, -1, false, false);

        // The enemy keeps its 1000 HP. An empty attacks list would also pass the loop below.
        Assert.Equal(1000, enemy.curHp);
        foreach (Action a in ap.attacks)
        {
            Assert.Empty(a.sufferAttack);
        }
    }

    // --- captain skills ---

    [Fact]
    public void LeadersFlameSkillRaisesEveryMembersAttackByItsPercent()
    {
        Pet leader = BattleFixture.MakePet(921, 1, 1); // lSkill 101: attack +20% (effect 1)
        Pet member = BattleFixture.MakePet(922, 4, 1);
        PetTeam led = BattleFixture.Team(leader, member);
        Action scratch = new Action();
        bool reinforced = false;
        float withLeader = member.processAttack(led, member, 0, ref scratch, ref reinforced);

        // Removing the leader's skill on the same team gives the base attack to compare with: if
        // getAttack were 100, the two values would be 100 and 120.
        leader.lSkill = 0;
        bool plain = false;
        float withoutLeader = member.processAttack(led, member, 0, ref scratch, ref plain);

        Assert.Equal(member.getAttack(), withoutLeader);
        // The values are compared to 3 decimal places, since 1.2f times the attack is a float
        // product.
        Assert.Equal(member.getAttack() * 1.2f, withLeader, 3);
        // reinforced is expected from the call with the leader's skill; plain is not checked.
        Assert.True(reinforced);
    }

    // --- waves ---

    [Fact]
    public void EachWaveBringsItsOwnMonstersAndThereIsNoneAfterTheLast()
    {
        BattleResponse resp = BattleFixture.Floor(
            new Monster[] { BattleFixture.Monster(5, 111, 1, 0, 1) },
            new Monster[] { BattleFixture.Monster(5, 222, 1, 0, 1), BattleFixture.Monster(4, 333, 1, 0, 1) });

        // Waves are numbered from 1, and each wave keeps its monsters' HP in order. Asking for
        // wave 3 of two gives null.
        Assert.Equal(new[] { 111 }, HpOf(PetTeam.generateEnemyTeam(resp, 1)));
        Assert.Equal(new[] { 222, 333 }, HpOf(PetTeam.generateEnemyTeam(resp, 2)));
        Assert.Null(PetTeam.generateEnemyTeam(resp, 3));
    }

    private static int[] HpOf(PetTeam team)
    {
        List<int> hp = new List<int>();
        foreach (Pet p in team.team)
        {
            hp.Add(p.curHp);
        }
        return hp.ToArray();
    }
}

/// <summary>
/// The server stand-in's battle requests, through its request handler.
/// </summary>
public class BattleServerTests
{
    private readonly GameServer.Server server;
    private readonly int uid;

    public BattleServerTests()
    {
        string dir = AppContext.BaseDirectory;
        // Walks up from the test output folder to the first folder that holds
        // Assembly-CSharp.csproj. If no such folder is found, dir becomes null and Path.Combine
        // throws ArgumentNullException.
        while (dir != null && !File.Exists(Path.Combine(dir, "Assembly-CSharp.csproj")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        server = new GameServer.Server(0, GameServer.Tables.Load(Path.Combine(dir, GameServer.Tables.DEFAULT_RELATIVE_FOLDER)));
        // The account is registered with uid -1, before it has an id. The ur_id in the reply is
        // then used for every later call.
        JsonObject reg = Call(GameServer.Server.REGISTER_NEW_ACCOUNT, -1, "{\"mac\":\"battle\",\"ur_name\":\"B\",\"pet_num\":1}");
        uid = (int)reg["data"]["ur_id"];
    }

    private JsonObject Call(int type, int id, string param)
    {
        // param is inserted as raw JSON, so it must itself be valid JSON. For uid 7 and param
        // {"floorid":5001}, the request is {"type":N,"uid":7,"param":{"floorid":5001}}. A reply
        // that is not a JSON object fails the cast.
        return (JsonObject)JsonNode.Parse(server.Handle("{\"type\":" + type + ",\"uid\":" + id + ",\"param\":" + param + "}"));
    }

    private JsonObject Call(int type, string param)
    {
        return Call(type, uid, param);
    }

    [Fact]
    public void EnteringAFloorCostsItsPowerAndSendsItsWaves()
    {
        // The same Player object is read again after the calls, so the test sees the server's
        // changes to it directly.
        GameServer.Player player = server.State.ById(uid);
        int before = player.Power;
        JsonObject reply = Call(GameServer.Server.GET_BATTLE_INFO, "{\"floorid\":5001}");
        Assert.Equal(Response.OK, (int)reply["status"]);
        Assert.Equal(before - 4, player.Power);          // floor 5001 costs 4
        Assert.Equal(player.Power, (int)reply["data"]["power"]);
        // fl holds one array per wave, each made of monster objects. The boss is the last monster
        // of the last wave.
        Assert.Equal(3, reply["data"]["fl"].AsArray().Count); // 3 waves
        JsonArray last = reply["data"]["fl"][2].AsArray();
        Assert.Equal(1, (int)last[last.Count - 1]["isboss"]);
    }

    [Fact]
    public void WinningGivesCoinsExpLevelsAndTheBossEggOnce()
    {
        GameServer.Player player = server.State.ById(uid);
        int coin = player.Coin;
        int pets = player.Pets.Count;
        JsonObject enter = Call(GameServer.Server.GET_BATTLE_INFO, "{\"floorid\":1001}");
        // The expected coins and exp are summed over every monster of every wave in the entry
        // reply.
        int coins = 0, exp = 0;
        foreach (JsonNode wave in enter["data"]["fl"].AsArray())
        {
            foreach (JsonNode m in wave.AsArray())
            {
                coins += (int)m["coin"];
                exp += (int)m["baseExp"];
            }
        }
        JsonObject win = Call(GameServer.Server.WIN_BATTLE, "{\"floorid\":1001,\"flag\":1}");
        Assert.Equal(Response.OK, (int)win["status"]);
        Assert.Equal(coins, (int)win["data"][0]["gainCoin"]);
        Assert.Equal(coin + coins, player.Coin);
        Assert.Equal(exp, player.Exp);
        Assert.True(player.Level > 1); // exp past the first userlevel row
        // The one new pet is also the single entry of the reply's Pets, the boss egg.
        Assert.Equal(pets + 1, player.Pets.Count);
        Assert.Single(win["Pets"].AsArray());
        Assert.Equal(10, player.FriendPoints);
        // The battle is over: a second win for it is refused.
        Assert.Equal(Response.ERROR, (int)Call(GameServer.Server.WIN_BATTLE, "{\"floorid\":1001}")["status"]);
    }

    [Fact]
    public void QuickWinAndReviveChargeTheClientsPrices()
    {
        GameServer.Player player = server.State.ById(uid);
        int stone = player.Stone;
        Call(GameServer.Server.GET_BATTLE_INFO, "{\"floorid\":1001}");
        // REVIVE during the floor charges GameUtils.getRevive() stones and reports the new balance
        // in data[0].ur_stone.
        Assert.Equal(stone - GameUtils.getRevive(), (int)Call(GameServer.Server.REVIVE, "{}")["data"][0]["ur_stone"]);
        // only a cleared floor is won at once, as the client offers it
        Assert.Equal(Response.ERROR, (int)Call(GameServer.Server.QUICK_WIN, "{\"floorid\":1001}")["status"]);
        // Once 1001 is marked as finished, the same request succeeds, and stones fall by both
        // prices: S - revive - quick-win fee.
        player.FinishedFloor = 1001;
        Assert.Equal(Response.OK, (int)Call(GameServer.Server.QUICK_WIN, "{\"floorid\":1001}")["status"]);
        Assert.Equal(stone - GameUtils.getRevive() - GameUtils.getQuickWinFee(), player.Stone);
        // No battle under way: nothing to revive.
        Assert.Equal(Response.ERROR, (int)Call(GameServer.Server.REVIVE, "{}")["status"]);
    }

    [Fact]
    public void NotEnoughPowerIsRefusedAndRecoveryFillsItForGems()
    {
        GameServer.Player player = server.State.ById(uid);
        player.Power = 1;
        // PowerTime is set to now together with Power, so the test starts from 1 power at the
        // current time, below the 4 that floor 5001 costs.
        player.PowerTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        Assert.Equal(Response.ERROR, (int)Call(GameServer.Server.GET_BATTLE_INFO, "{\"floorid\":5001}")["status"]);
        int stone = player.Stone;
        JsonObject rec = Call(GameServer.Server.RECOVERY_MANA, "{}");
        // Recovery gives at least 4 power, enough for floor 5001, for RECOVER_POWER_PRICE stones.
        Assert.True((int)rec["data"]["power"] >= 4);
        Assert.Equal(stone - GameServer.Server.RECOVER_POWER_PRICE, player.Stone);
        Assert.Equal(Response.OK, (int)Call(GameServer.Server.GET_BATTLE_INFO, "{\"floorid\":5001}")["status"]);
        // DEATH gives up the battle just entered, after which a WIN_BATTLE for it is refused.
        Assert.Equal(Response.OK, (int)Call(GameServer.Server.DEATH, "{}")["status"]); // give up
        Assert.Equal(Response.ERROR, (int)Call(GameServer.Server.WIN_BATTLE, "{\"floorid\":5001}")["status"]);
    }

    [Fact]
    public void ExtendingTeamsOpensTypesThreeAndFourOnce()
    {
        JsonObject reply = Call(GameServer.Server.EXTEND_TEAM_COUNT, "{}");
        // One call opens team types 3 and 4 together; a second call is refused.
        Assert.Equal(2, reply["data"].AsArray().Count);
        Assert.Equal(3, (int)reply["data"][0]["type"]);
        Assert.Equal(4, (int)reply["data"][1]["type"]);
        Assert.Equal(Response.ERROR, (int)Call(GameServer.Server.EXTEND_TEAM_COUNT, "{}")["status"]);
    }
}
