/// <summary>
/// The player's energy and gem totals after refilling the energy.
/// </summary>
public class RecoveryManaData
{
    public int power;
    public int stone;
}
