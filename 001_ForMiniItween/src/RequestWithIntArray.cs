/// <summary>
/// PVP_CALC_INFO / PVP_CONTEST_CALC / PVP_REVENGE_CALC: the player (taken from the one logged in)
/// and the fight's numbers: the opponent's ur_id, the battle id, 1 for a win else 0.
/// </summary>
public class RequestWithIntArray
{
    public int ur_id;
    public int[] values;

    public RequestWithIntArray()
    {
    }

    public RequestWithIntArray(int[] values)
    {
        if (onApplicationLaunched.playerController != null)
        {
            ur_id = onApplicationLaunched.playerController.ur_id;
        }
        this.values = values;
    }
}
