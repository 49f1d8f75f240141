using System.Collections.Generic;
using Xunit;

/// <summary>
/// Dungeons, helpers, the fight confirmation and the gem battle, tapped from the main menu as
/// Launch/taps/dungeons.txt taps them.
/// </summary>
public class DungeonTapsTests
{
    /// <summary>
    /// The taps from the main menu to the confirmation of the first floor of the city in that row
    /// (a new player's first tap on a floor asks for the helpers, the second opens them).
    /// </summary>
    private static string[] ToConfirmation(int city)
    {
        return new[]
        {
            "TALVENOPart1Controller OnBtnMainView 4",
            "row TALVENODungeonsListView " + city,
            "row TALVENOSubDungeonsListView 0",
            "row TALVENOSubDungeonsListView 0",
            "row TALVENOHelperListView 0",
        };
    }

    [Fact]
    public void TheConfirmationsOwnOkEntersTheFloorAndTheFightIsPlayedToItsEnd()
    {
        using (TapSession session = new TapSession())
        {
            session.Play(ToConfirmation(0));
            // the floor row shows its cost and waves; the confirmation shows the helper's skill
            TALVENOFightConfirmation confirmation = UnityEngine.Object.FindObjectOfType(typeof(TALVENOFightConfirmation)) as TALVENOFightConfirmation;
            Assert.NotNull(confirmation);
            Assert.Equal(101, TALVENODataManager.getInstance().mSubDungonesID);
            int power = session.Me.Power;

            session.Play("TALVENOFightConfirmation OnBtnOK");
            session.Until(() => EmptyLoad.str_LoadedLevelName == "Game");
            // GET_BATTLE_INFO took the floor's power, and the client shows what the server holds
            Assert.Equal(power - 3, session.Me.Power);
            Assert.Equal(session.Me.Power, onApplicationLaunched.playerController.ur_power);
        }
    }

    /// <summary>
    /// The floor rows on show: each floor's name with its cost and waves.
    /// </summary>
    private static List<string> Floors()
    {
        List<string> rows = new List<string>();
        TALVENOSubDungeonsListView list = UnityEngine.Object.FindObjectOfType(typeof(TALVENOSubDungeonsListView)) as TALVENOSubDungeonsListView;
        foreach (SQYUIAdventure cell in list.GetComponentsInChildren<SQYUIAdventure>())
        {
            rows.Add(cell.Title + ", " + cell.Activity + ", " + cell.OverTime);
        }
        return rows;
    }

    [Fact]
    public void TheTimedHeavensAndHeroListsShowTheirFloors()
    {
        using (TapSession session = new TapSession())
        {
            // the timed (special) dungeons, as SPECIAL_DUNGONES named them at login
            session.Play("TALVENOPart1Controller OnBtnMainView 6", "row TALVENODungeonsTimeListView 0");
            Assert.Equal(new[] { "Temple Steps, Cost: 5, Waves: 2" }, Floors());
            Assert.Equal(new[] { 3 }, onApplicationLaunched.dungeonsController.getSpecDungoneList().ConvertAll(d => d.dungeons.cityid));
            // the heavens, then the hero dungeons, from the normal list's adventure button
            session.Play("SQYUIController OnBtnBack", "SQYUIController OnBtnBack", "TALVENOPart1Controller OnBtnMainView 4",
                "SQYUIController OnBtnAdventure", "row TALVENOAdventureTJPView 0");
            Assert.Equal(new[] { "First Stair, Cost: 5, Waves: 2" }, Floors());
            session.Play("SQYUIController OnBtnBack", "SQYUIController OnBtnAdventure", "row TALVENOAdventureYXPView 0");
            Assert.Equal(new[] { "Hall Gate, Cost: 5, Waves: 2" }, Floors());
        }
    }
}
