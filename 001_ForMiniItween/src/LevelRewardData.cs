/// <summary>
/// The pets a level reward gave.
/// </summary>
public class LevelRewardData
{
    public Gambling[] pet;
}
