// Parameters of an AI entry's enter or exit condition.

public class ConParameter
{
    public int type;
    public float value1;
    public float value2;
}
