/// <summary>
/// Parameter of the requests that need nothing but the player: it takes the id of the player
/// logged in.
/// </summary>
public class RequestOnlyWithPlayerID
{
    public int ur_id;

    public RequestOnlyWithPlayerID()
    {
        if (onApplicationLaunched.playerController != null)
        {
            ur_id = onApplicationLaunched.playerController.ur_id;
        }
    }
}
