/*
 * Replays taps through a TapSession, opening each of parts 1 to 5 from the bottom bar and tapping
 * index 0 after each one, and checks the hub's current part index after every tap.
 */
using Xunit;

/// <summary>
/// The main menu's bottom tabs, tapped as Launch/taps/tabs.txt taps them.
/// </summary>
public class TabsTests
{
    [Fact]
    public void EachTabOpensItsPartAndTheHubTakesTheNextTap()
    {
        using (TapSession session = new TapSession())
        {
            for (int part = 1; part < 6; part++)
            {
                session.Play("SQYUIController OnBtnPartWithIndex " + part);
                Assert.Equal(part, SQYUIController.uiCtrlInstance.CurrentPartIndex);
                session.Play("SQYUIController OnBtnPartWithIndex 0");
                Assert.Equal(0, SQYUIController.uiCtrlInstance.CurrentPartIndex);
            }
        }
    }
}
