// An enemy turned into a sheep, and for how many rounds.

public class Polymorph_Sheep_Target
{
    public int toWHo;
    public int round;
}
