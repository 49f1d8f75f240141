/// <summary>
/// GET_PARTITION_SERVER: the game servers the player can choose from.
/// </summary>
public class GetPartitionServerResponse : Response
{
    public PartitionServer[] data;
    // with SERVER_NEED_UPDATE: the text the player is shown and where the new app is
    public string updateVersionStr;
    public string updateVersionURL;

    public GetPartitionServerResponse()
    {
    }
}
