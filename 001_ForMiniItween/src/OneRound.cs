// One wave of a floor: its number and its monsters.

public class OneRound
{
    public int currentRound;
    public Monster[] monsters;
}
