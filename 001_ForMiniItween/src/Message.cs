/// <summary>
/// The handlers EventCenter keeps for one (DelegateType, EventReceiver) pair: one list per delegate
/// kind. Dispatch runs on the caller's thread (HTTP replies arrive on HttpThread's worker).
/// </summary>
public class Message
{
    public DelegateType type;
    public EventReceiver receiver;

    private NotifySocketDelegate socketHandlers;
    private NotifyHttpResponseDelegate httpHandlers;
    private NotifyUserInputDelegate userInputHandlers;
    private object handlerLock = new object();

    public Message(DelegateType type, EventReceiver receiver)
    {
        this.type = type;
        this.receiver = receiver;
    }

    public void RegisterEvent(NotifySocketDelegate method)
    {
        lock (handlerLock)
        {
            socketHandlers += method;
        }
    }

    public void unRegisterEvent(NotifySocketDelegate method)
    {
        lock (handlerLock)
        {
            socketHandlers -= method;
        }
    }

    public void RegisterEvent(NotifyHttpResponseDelegate method)
    {
        lock (handlerLock)
        {
            httpHandlers += method;
        }
    }

    public void unRegisterEvent(NotifyHttpResponseDelegate method)
    {
        lock (handlerLock)
        {
            httpHandlers -= method;
        }
    }

    public void RegisterEvent(NotifyUserInputDelegate method)
    {
        lock (handlerLock)
        {
            userInputHandlers += method;
        }
    }

    public void unRegisterEvent(NotifyUserInputDelegate method)
    {
        lock (handlerLock)
        {
            userInputHandlers -= method;
        }
    }

    // Each dispatch calls the handlers registered at that moment; a handler that unregisters
    // itself while running does not disturb the others of this round.
    public void dispatchMessage(Response response)
    {
        NotifyHttpResponseDelegate handlers;
        lock (handlerLock)
        {
            handlers = httpHandlers;
        }
        if (handlers != null)
        {
            handlers(response);
        }
    }

    public void dispatchMessage(SFS.Proto.MsgHead head, object body)
    {
        NotifySocketDelegate handlers;
        lock (handlerLock)
        {
            handlers = socketHandlers;
        }
        if (handlers != null)
        {
            handlers(head, body);
        }
    }

    public void dispatchMessage(BaseEvent pa)
    {
        NotifyUserInputDelegate handlers;
        lock (handlerLock)
        {
            handlers = userInputHandlers;
        }
        if (handlers != null)
        {
            handlers(pa);
        }
    }
}
