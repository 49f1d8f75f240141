// Gems of one colour cleared in one move: the colour, the power multiplier and the count.

public class ComboX
{
    public Property_Type type;
    public float mulriple;
    public int wipeOffCount;
    public ComboX(Property_Type type, float mulriple, int wipeOffCount)
    {
        this.type = type;
        this.mulriple = mulriple;
        this.wipeOffCount = wipeOffCount;
    }
}
