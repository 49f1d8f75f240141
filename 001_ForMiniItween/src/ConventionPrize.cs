/// <summary>
/// What CONVENTION_PRIZE gave: the power (value) added to the player's.
/// </summary>
public class ConventionPrize
{
    public int value;
}
