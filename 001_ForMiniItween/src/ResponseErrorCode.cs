/// <summary>
/// errorCode values of a login reply that stop the game: the client is too old, or the server is being updated. Outside the strings-table keys that other error codes are.
/// </summary>
public enum ResponseErrorCode
{
    CLIENT_VERSION_OLD = 9010,
    SERVER_NEED_UPDATE = 9011,
}
