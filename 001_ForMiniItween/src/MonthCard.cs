/// <summary>
/// A month card bought with gems: valid from startTime to endTime (unix seconds); while it runs the
/// team overload is raised by addedOverlaod. Read from the wire form [start, end, added overload].
/// </summary>
public class MonthCard
{
    public long startTime;
    public long endTime;
    public int addedOverlaod;

    public MonthCard()
    {
    }

    public MonthCard(long[] mon)
    {
        if (mon != null && mon.Length >= 3)
        {
            startTime = mon[0];
            endTime = mon[1];
            addedOverlaod = (int)mon[2];
        }
    }

    public MonthCard Clone()
    {
        MonthCard card = new MonthCard();
        card.startTime = startTime;
        card.endTime = endTime;
        card.addedOverlaod = addedOverlaod;
        return card;
    }
}
