using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The pet jobs (Part 2) played by a player's taps from the main menu, as Launch/taps/pets.txt plays
/// them: the Part 2 menu's cells, the box, team, merge, passive feeding, evolution, super evolution,
/// skills, sell, box size, pet info and the pet book; after each, the client shows what the server
/// holds. The pets a job works on besides the three starters are the server's start pets (as a
/// lottery or a battle would have left them).
/// </summary>
public class PetTapsTests
{
    /// <summary>
    /// The Part 2 menu's cells (TALVENOMenuCellController.MENU_TYPE, one a row).
    /// </summary>
    private const string TEAM = "row TALVENOMenuViewController 0";
    private const string MERGE = "row TALVENOMenuViewController 1";
    private const string EVOLUTION = "row TALVENOMenuViewController 2";
    private const string SKILL = "row TALVENOMenuViewController 3";
    private const string BOX = "row TALVENOMenuViewController 4";
    private const string SELL = "row TALVENOMenuViewController 5";
    private const string SUPER_EVO = "row TALVENOMenuViewController 6";
    private const string PART2 = "SQYUIController OnBtnPartWithIndex 1";
    private const string BACK = "SQYUIController OnBtnBack";

    private static PetDataController Pets
    {
        get { return onApplicationLaunched.petController; }
    }

    private static PlayerController Pc
    {
        get { return onApplicationLaunched.playerController; }
    }

    /// <summary>
    /// The client's box is the server's: the same pets and books, at the same levels; and the same
    /// coin and gems.
    /// </summary>
    private static void Agree(TapSession s)
    {
        Assert.Equal(s.Me.Pets.Count, Pets.ownedPetsArray.Count + Pets.ownedSkillBookArray.Count);
        foreach (GameServer.OwnedPet owned in s.Me.Pets)
        {
            Pet pet = Pets.getPetObjectFromID(owned.Id);
            Assert.True(pet != null || Pets.getSkillBookFromId(owned.Id) != null, "pet " + owned.Id + " not in the client's box");
            if (pet != null)
            {
                Assert.Equal(owned.Number, pet.number);
                Assert.Equal(owned.Level, pet.level);
            }
        }
        Assert.Equal(s.Me.Coin, Pc.ur_coin);
        Assert.Equal(s.Me.Stone, Pc.ur_stone);
    }

    [Fact]
    public void TheBoxSortsAndTwoPetsAreMadeFavourites()
    {
        using (TapSession s = new TapSession())
        {
            int sort = Pc.prefs.fPetSortIndex;
            s.Play(PART2, BOX, "TALVENOPetBoxController OnBtnRank");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(TALVENOPetBoxController)));
            Assert.Equal(sort + 1, Pc.prefs.fPetSortIndex);

            s.Play("row TALVENOPetBoxController 0", "TALVENOPetOperatView OnBtnAddPreference", "TALVENOPetOperatView OnBtnCancel",
                "row TALVENOPetBoxController 2", "TALVENOPetOperatView OnBtnAddPreference", "TALVENOPetOperatView OnBtnCancel", BACK);

            Assert.Equal(2, Pets.ownedPetsArray.Cast<Pet>().Count(p => p.isPreference));
            Assert.True(((Pet)Pets.ownedPetsArray[0]).isPreference);
            Agree(s);
        }
    }

    [Fact]
    public void APetJoinsEachOfTwoTeamsAndTheRankIsFetched()
    {
        // the other players' pets strong: their teams rank above the player's
        using (TapSession s = new TapSession(server =>
        {
            server.StartPets.AddRange(new[] { new[] { 4, 1 }, new[] { 5, 1 } });
            foreach (GameServer.Player other in server.State.Players.Values)
            {
                other.Pets.ForEach(p => p.Attack = 100000);
            }
        }))
        {
            int[] extra = s.Me.Pets.Skip(3).Select(p => p.Id).ToArray();
            // the offer to extend the teams declined; slot 3 is empty: a tap opens the box on it,
            // whose first cell is "none"; the rank button turns to the next team
            List<string> lines = s.Play(PART2, TEAM, "TALVENOAlertView OnBtnCancel", "TALVENOPetTeamEController OnBtnSelectPet 3", "row TALVENOPetBoxController 4",
                "SQYUIController OnBtnRank", "TALVENOPetTeamEController OnBtnSelectPet 3", "row TALVENOPetBoxController 5",
                "TALVENOPetTeamEController OnBtnFresh");
            Assert.Contains(lines, l => l.Contains("TALVENOPetTeamView"));
            // the rank shown is the server's: behind the other players' second teams
            Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(TALVENOAlertView)));
            Assert.Equal(TapSession.PLAYERS + 1, ((TALVENOTeamCombatInfo)UnityEngine.Object.FindObjectOfType(typeof(TALVENOTeamCombatInfo))).rank);
            Assert.Equal(TapSession.PLAYERS + 1, s.Me.Teams.Single(t => t.Type == 2).Rank);
            s.Play(BACK);

            for (int i = 0; i < 2; i++)
            {
                PetTeam team = Pets.myTeams[i];
                Assert.Contains(team.team, p => p != null && extra.Contains(p.id));
                GameServer.Team onServer = s.Me.Teams.First(t => t.Id == team.team_id);
                Assert.Equal(team.team.Select(p => p == null ? 0 : p.id), onServer.Members.Take(team.team.Count));
            }
            Assert.True(Pets.myTeams[1].rank > 0);
            Assert.Equal(Pets.myTeams[1].rank, Pc.team_ranking[1]);
            Agree(s);
        }
    }

    [Fact]
    public void APetEatsTwoPetsAndLevelsUp()
    {
        using (TapSession s = new TapSession(server => server.StartPets.AddRange(new[] { new[] { 5, 1 }, new[] { 5, 1 } })))
        {
            int coin = s.Me.Coin;
            // the head pet, picked in the box (the operating view's select), then its food
            s.Play(PART2, MERGE, "row TALVENOPetBoxController 0", "TALVENOPetOperatView OnBtnAddPreference",
                "TALVENOMergeController OnBtnAddMore", "row TALVENOPetBoxController 3", "row TALVENOPetBoxController 4",
                "TALVENOPetBoxController OnBtnSellOk", "TALVENOMergeController OnBtnOk");

            Assert.Equal(3, s.Me.Pets.Count);
            Assert.Contains(s.Me.Pets, p => p.Level > 1);
            Assert.True(s.Me.Coin < coin);
            Agree(s);
        }
    }

    [Fact]
    public void APetsPassiveSkillEatsPetsOfTheSamePassiveAndLevelsUp()
    {
        using (TapSession s = new TapSession(server => server.StartPets.AddRange(new[]
        {
            new[] { 2, 1 }, new[] { 1, 1 }, new[] { 1, 1 }, new[] { 1, 1 }, new[] { 1, 1 }, new[] { 1, 1 },
        })))
        {
            int pet = s.Me.Pets[3].Id;
            int[] foods = s.Me.Pets.Skip(4).Select(p => p.Id).ToArray();
            int level = s.Me.Pet(pet).PassiveLevel;
            int coin = s.Me.Coin;
            s.Play(PART2, SKILL);
            // the pet's skill screen, its passive skill's row, the foods in the box, OK, confirm
            s.Play(Cell(pet), "SQYUISkillController OnBtnLearnedSkillWithSkill 0");
            s.Play(foods.Select(Cell).ToArray());
            s.Play("TALVENOPetBoxController OnBtnSellOk", "TALVENOSellAlertView OnBtnOk");

            Assert.Equal(level + 1, s.Me.Pet(pet).PassiveLevel);
            Assert.Equal(level + 1, Pets.getPetObjectFromID(pet).pSkill.level);
            Assert.All(foods, id => Assert.Null(s.Me.Pet(id)));
            Assert.True(s.Me.Coin < coin);
            Agree(s);
        }
    }

    [Fact]
    public void TwoMaxLevelPetsEvolveForTheirMaterials()
    {
        using (TapSession s = new TapSession(server => server.StartPets.AddRange(new[]
        {
            new[] { 1, 10 }, new[] { 1, 10 }, new[] { 4, 1 }, new[] { 4, 1 },
        })))
        {
            int[] evolving = { s.Me.Pets[3].Id, s.Me.Pets[4].Id };
            int coin = s.Me.Coin;
            int evolved = s.Me.Pets.Count(p => p.Number == 2);
            foreach (int id in evolving)
            {
                // from the main menu, or back from the new pet's info through the box to the menu
                s.Play(id == evolving[0] ? new[] { PART2, EVOLUTION } : new[] { BACK, BACK, EVOLUTION });
                int cell = Pets.ownedPetsArray.IndexOf(Pets.getPetObjectFromID(id));
                s.Play("row TALVENOPetBoxController " + cell, "TALVENOPetOperatView OnBtnAddPreference", "TALVENOEvolutionController OnBtnOk");
                // the animation, then the new pet's info
                s.Until(() => SQYUIController.CanTouch);
                s.Play();
            }

            Assert.All(evolving, id => Assert.Null(s.Me.Pet(id)));
            Assert.Equal(evolved + 2, s.Me.Pets.Count(p => p.Number == 2));
            Assert.True(s.Me.Coin < coin);
            Agree(s);
        }
    }

    [Fact]
    public void TwoSuperEvolutionsEatTheirFoodsAndMakeTheirPets()
    {
        using (TapSession s = new TapSession(server => server.StartPets.AddRange(new[] { new[] { 2, 1 }, new[] { 5, 1 }, new[] { 5, 1 }, new[] { 5, 1 } })))
        {
            int[] foods = s.Me.Pets.Skip(3).Select(p => p.Id).ToArray();
            int coin = s.Me.Coin;
            int stone = s.Me.Stone;
            int[] made = { s.Me.Pets.Count(p => p.Number == 4), s.Me.Pets.Count(p => p.Number == 3) };
            // the list's second recipe (Tide Turtle from two slimes), then, back through the menu
            // (the list counts the pets afresh), its first (Inferno Wolf)
            for (int i = 1; i >= 0; i--)
            {
                s.Play(i == 1 ? new[] { PART2, SUPER_EVO } : new[] { BACK, BACK, SUPER_EVO });
                s.Play("row SuperEVOManager " + i, "SuperEVOView OnClickEVO", "TALVENOAlertView OnBtnOk");
                // the foods move into the new pet, then it shows
                s.Until(() => SQYUIController.CanTouch);
                s.Play();
            }

            Assert.All(foods, id => Assert.Null(s.Me.Pet(id)));
            Assert.Equal(made[0] + 1, s.Me.Pets.Count(p => p.Number == 4));
            Assert.Equal(made[1] + 1, s.Me.Pets.Count(p => p.Number == 3));
            Assert.True(s.Me.Coin < coin);
            Assert.True(s.Me.Stone < stone - 10);
            Agree(s);
        }
    }

    /// <summary>
    /// The cell of a pet or book in the box on show: its tab lists them in the client's order, the
    /// All tab the books after the pets.
    /// </summary>
    private static string Cell(int id)
    {
        return Cell(id, false);
    }

    private static string Cell(int id, bool allTab)
    {
        Pet pet = Pets.getPetObjectFromID(id);
        int index = pet != null ? Pets.ownedPetsArray.IndexOf(pet)
            : (allTab ? Pets.ownedPetsArray.Count : 0) + Pets.ownedSkillBookArray.IndexOf(Pets.getSkillBookFromId(id));
        return "row TALVENOPetBoxController " + index;
    }

    [Fact]
    public void TwoPetsLearnTheSkillsOfTwoBooks()
    {
        using (TapSession s = new TapSession(server => server.StartPets.AddRange(new[] { new[] { 4, 1 }, new[] { 4, 1 }, new[] { 3001, 1 }, new[] { 3003, 1 } })))
        {
            int[] pets = { s.Me.Pets[3].Id, s.Me.Pets[4].Id };
            int[] books = { s.Me.Pets[5].Id, s.Me.Pets[6].Id };
            for (int i = 0; i < 2; i++)
            {
                // the pet in the box, an open slot on its skill screen, the book in the box, OK
                s.Play(i == 0 ? new[] { PART2, SKILL } : new[] { BACK });
                s.Play(Cell(pets[i]), "SQYUISkillController OnBtnStudyNewSkill 0");
                s.Play(Cell(books[i]), "TALVENOStudyBookView OnBtnOk");
                // the skill's animation
                s.Until(() => SQYUIController.CanTouch);
            }

            Assert.Equal(3001, Pets.getPetObjectFromID(pets[0]).skills.Single().d);
            Assert.Equal(3003, Pets.getPetObjectFromID(pets[1]).skills.Single().d);
            Assert.Equal(3001, s.Me.Pet(pets[0]).Skills.Single().d);
            Assert.Equal(3003, s.Me.Pet(pets[1]).Skills.Single().d);
            Assert.All(books, id => Assert.Null(s.Me.Pet(id)));
            Agree(s);
        }
    }

    [Fact]
    public void ASkillSlotIsAddedTheSkillUpgradedAndAnotherReset()
    {
        using (TapSession s = new TapSession(server => server.StartPets.AddRange(new[]
        {
            new[] { 4, 1 }, new[] { 3001, 1 }, new[] { 3001, 1 }, new[] { 3003, 1 }, new[] { 5, 1 },
        })))
        {
            int pet = s.Me.Pets[3].Id;
            int[] books = s.Me.Pets.Skip(4).Take(3).Select(p => p.Id).ToArray();
            int slime = s.Me.Pets[7].Id;
            int stone = s.Me.Stone;
            s.Play(PART2, SKILL);
            s.Play(Cell(pet), "SQYUISkillController OnBtnStudyNewSkill 0");
            s.Play(Cell(books[0]), "TALVENOStudyBookView OnBtnOk");
            s.Until(() => SQYUIController.CanTouch);
            int slots = Pets.getPetObjectFromID(pet).slot;
            // with too few gems the locked slot is refused, and the refusal is what shows
            s.Me.Stone = 0;
            Assert.Contains("alert: " + StringsController.GetString(GameServer.Server.NOT_ENOUGH_STONE), s.Play("SQYUISkillController OnBtnStudyNewSkill 1"));
            s.Play("TALVENOAlertView OnBtnOk");
            s.Me.Stone = stone;
            // the locked slot bought; a second skill learned in it
            s.Play("SQYUISkillController OnBtnStudyNewSkill 1", "TALVENOAlertView OnBtnOk", "SQYUISkillController OnBtnStudyNewSkill 0");
            s.Play(Cell(books[2]), "TALVENOStudyBookView OnBtnOk");
            s.Until(() => SQYUIController.CanTouch);
            Assert.Equal(slots + 1, Pets.getPetObjectFromID(pet).slot);

            // the first skill (the row after the passive one) upgraded with the other book of its chain
            s.Play("SQYUISkillController OnBtnLearnedSkillWithSkill 1", "TALVENOStudySkillAlertView OnBtnOk");
            s.Until(() => SQYUIController.CanTouch);
            Assert.Equal(3002, Pets.getPetObjectFromID(pet).skills[0].d);

            // reset: the first skill deleted
            s.Play("SQYUISkillController OnBtnReset", "SQYUISkillController OnBtnDeleteSkillWithIndex 1", "TALVENOAlertView OnBtnOk");

            Assert.Equal(3003, Pets.getPetObjectFromID(pet).skills.Single().d);
            Assert.Equal(3003, s.Me.Pet(pet).Skills.Single().d);
            Assert.Equal(slots + 1, s.Me.Pet(pet).Slots);
            Assert.All(books, id => Assert.Null(s.Me.Pet(id)));
            Assert.True(s.Me.Stone < stone);

            // the slime's screen: its passive (at its top level) and after it its open slot and the locked one
            s.Play(BACK, Cell(slime));
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType(typeof(TALVENOCellsSkillNoLearned)).Length);
            Agree(s);
        }
    }

    [Fact]
    public void TwoPetsAndABookAreSold()
    {
        using (TapSession s = new TapSession(server => server.StartPets.AddRange(new[] { new[] { 4, 3 }, new[] { 5, 1 }, new[] { 3003, 1 } })))
        {
            int[] sold = s.Me.Pets.Skip(3).Select(p => p.Id).ToArray();
            int coin = s.Me.Coin;
            s.Play(PART2, SELL);
            s.Play(sold.Select(id => Cell(id, true)).ToArray());
            int price = PetData.getSellPriceWithPets(sold.Take(2).Select(id => Pets.getPetObjectFromID(id)).ToArray())
                + PetData.getSellPriceWithSkillBook(new[] { Pets.getSkillBookFromId(sold[2]) });
            // a book among them asks first; then the price to confirm
            s.Play("TALVENOPetBoxController OnBtnSellOk", "TALVENOAlertView OnBtnOk", "TALVENOSellAlertView OnBtnOk");

            Assert.All(sold, id => Assert.Null(s.Me.Pet(id)));
            Assert.Equal(coin + price, s.Me.Coin);
            Agree(s);
        }
    }

    [Fact]
    public void ThePetBoxIsExtendedTwiceForGems()
    {
        using (TapSession s = new TapSession())
        {
            int box = s.Me.PetBox;
            int stone = s.Me.Stone;
            // the extend cell after the box's last place, in the row below the screen: a first
            // touch moves the list by nothing, which lays that row out
            // (TALVENOScrollView.UpdataParentPosition); the second opens the dialog. The Pets tab
            // counts every place, then the skill books' tab the places after the pets.
            s.Play(PART2, BOX);
            string extend = "row TALVENOPetBoxController " + (Pc.ur_petBox - Pets.ownedSkillBookArray.Count);
            s.Play(extend, extend, "TALVENOExtendPetBoxNumberView OnBtnOk", "TALVENOPetBoxController OnBtnSkill");
            extend = "row TALVENOPetBoxController " + (Pc.ur_petBox - Pets.ownedPetsArray.Count);
            s.Play(extend, extend, "TALVENOExtendPetBoxNumberView OnBtnOk");

            Assert.True(s.Me.PetBox > box);
            Assert.Equal(s.Me.PetBox, Pc.ur_petBox);
            Assert.Equal(stone - 2 * GameUtils.getExtendPetBox(), s.Me.Stone);
            Agree(s);
        }
    }

    [Fact]
    public void TwoPetsInfoFromTheBoxAndTwoFromTheBookShowTheirModels()
    {
        using (TapSession s = new TapSession())
        {
            // a held pet in the box shows its info and model, back returns to the box
            s.Play(PART2, BOX);
            for (int i = 0; i < 2; i++)
            {
                Pet pet = (Pet)Pets.ownedPetsArray[i];
                s.Play("hold TALVENOPetBoxController " + i);
                Assert.Equal(pet.number, ShowOne.soInstance.ShowCharacterID);
                s.Play(BACK);
            }

            // the pet book from the main menu: a tapped pet shows its data and model
            s.Play("SQYUIController OnBtnPartWithIndex 0", "TALVENOMainView ButtonOnClick 7");
            TALVENOPetIllustrations book = (TALVENOPetIllustrations)UnityEngine.Object.FindObjectOfType(typeof(TALVENOPetIllustrations));
            Assert.True(book.Pets.Count >= 2);
            for (int i = 0; i < 2; i++)
            {
                s.Play("row TALVENOPetIllustrations " + i);
                Assert.Equal(book.Pets[i].number, ShowOne.soInstance.ShowCharacterID);
                Assert.NotNull(QGPetInformation.me);
                s.Play(BACK);
            }
            Agree(s);
        }
    }

    [Fact]
    public void TalentsAreLearnedFromTheTopBarAndResetForGems()
    {
        using (TapSession s = new TapSession())
        {
            // the points a level-up would have given, as the next login carries them
            s.Me.GiftPoints = 4;
            s.Restart();
            int stone = s.Me.Stone;
            // the top bar's XQ button: the talent screen, whose card shows the first gift; three
            // learns, then the second gift (open once the first is learned) and its learn
            s.Play("SQYUIController OnBtnXQ", "TALVENOTalentInfoView OnBtnLearn", "TALVENOTalentInfoView OnBtnLearn",
                "TALVENOTalentInfoView OnBtnLearn", "TALVENOTalentGiftViews OnBtnGift 2", "TALVENOTalentInfoView OnBtnLearn");
            Assert.Equal("1:3,2:1", s.Me.Gifts);
            Assert.Equal(1, Pc.giftController.getGift(2).level);
            Assert.Equal(0, Pc.totalGiftPoint);
            // the points bar's reset and its OK: the points back, for gems
            s.Play("SQYTF_BottomCtrl OnBtnResetTalent", "TALVENOAlert_Reset OnBtnOk");
            Assert.Equal(4, s.Me.GiftPoints);
            Assert.Equal(4, Pc.totalGiftPoint);
            Assert.False(Pc.giftController.checkIfLearn(1));
            Assert.True(s.Me.Stone < stone);
            Assert.Equal(s.Me.Stone, Pc.ur_stone);
        }
    }
}
