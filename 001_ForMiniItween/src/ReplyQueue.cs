using System.Collections.Generic;

/// <summary>
/// The replies to one part's requests, kept from the network thread that receives them until the
/// main loop takes them, with the callback of the request that waits for each (one per request
/// type: a new request of the same type replaces it).
/// </summary>
public class ReplyQueue<T> where T : class
{
    private readonly object queueLock = new object();
    private readonly Queue<Response> replies = new Queue<Response>();
    private readonly Dictionary<int, T> callBacks = new Dictionary<int, T>();

    /// <summary>
    /// The request of this type waits for its reply with this callback.
    /// </summary>
    public void Wait(RequestType type, T callBack)
    {
        lock (queueLock)
        {
            callBacks[(int)type] = callBack;
        }
    }

    /// <summary>
    /// A reply received (network thread).
    /// </summary>
    public void Add(Response response)
    {
        lock (queueLock)
        {
            replies.Enqueue(response);
        }
    }

    /// <summary>
    /// Takes the oldest reply and the callback its request waits with (null when none); false
    /// when no reply is left.
    /// </summary>
    public bool Take(out Response response, out T callBack)
    {
        lock (queueLock)
        {
            callBack = null;
            if (replies.Count == 0)
            {
                response = null;
                return false;
            }
            response = replies.Dequeue();
            if (callBacks.TryGetValue(response.act, out callBack))
            {
                callBacks.Remove(response.act);
            }
            return true;
        }
    }
}
