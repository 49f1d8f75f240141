/// <summary>
/// RECOVERY_MANA: the energy refilled for gems.
/// </summary>
public class RecoveryManaResponse : Response
{
    public RecoveryManaData data;

    public RecoveryManaResponse()
    {
    }
}
