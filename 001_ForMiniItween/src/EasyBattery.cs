/// <summary>
/// Power bottles of one kind: the bottle number (6001-6003) and how many.
/// </summary>
public class EasyBattery
{
    public int number;
    public int count;
}
