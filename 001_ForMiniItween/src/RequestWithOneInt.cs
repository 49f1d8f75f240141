/// <summary>
/// DAYMISSION_PRIZE / RANK_INFO: the player (taken from the one logged in) and one number: the day
/// mission's index, or the rank list's type.
/// </summary>
public class RequestWithOneInt
{
    public int ur_id;
    public int value;

    public RequestWithOneInt()
    {
    }

    public RequestWithOneInt(int value)
    {
        if (onApplicationLaunched.playerController != null)
        {
            ur_id = onApplicationLaunched.playerController.ur_id;
        }
        this.value = value;
    }
}
