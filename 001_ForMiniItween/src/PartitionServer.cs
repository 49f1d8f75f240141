/// <summary>
/// One game server (partition) of the server list: where its requests go (url) and where its
/// resources are downloaded from (cdn, up).
/// </summary>
public class PartitionServer
{
    //stat of a server that takes no new accounts (8 marks an empty list slot, 9 new, 10 hot)
    public const int FULL_STATE = 11;

    public string id;
    public string name;
    public string url;
    public string cdn;
    public string up;
    public string cb;
    public int stat;
}
