/// <summary>
/// A server reply: the JSON object the game server sends for one request, read into the subclass
/// ResponseFactory picks for the request's RequestType. status is OK or ERROR (other values, such as
/// ADDUP_REWARD's 3, are successes with a meaning of their own); on ERROR, errorCode is a key of the
/// strings table; act is the request's act code as the server echoes it (see RequestFactory).
/// </summary>
public class Response
{
    public const int OK = 0;
    public const int ERROR = 1;

    public int status;
    public int errorCode;
    public int act;

    public Response()
    {
    }

    /// <summary>
    /// Runs once after the reply is read and before EventCenter handles it; subclasses turn the
    /// wire data into the forms the controllers read.
    /// </summary>
    public virtual void handleResponse()
    {
    }
}
