/// <summary>
/// GET_PARTITION_SERVER: the game servers the player can choose from.
/// </summary>
public class GetPartitionServerResponse : Response
{
    public PartitionServer[] data;

    public GetPartitionServerResponse()
    {
    }
}
