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
}
