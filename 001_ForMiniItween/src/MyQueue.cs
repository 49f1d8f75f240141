/*
 * Wraps a Queue of BaseEvent behind one lock, so different threads can enqueue and dequeue without
 * corrupting it.
 */
using System.Collections;
using System.Collections.Generic;

public class MyQueue
{
    private Queue<BaseEvent> messageLoop = null;
    private readonly object _locker = new object();

    public MyQueue()
    {
        messageLoop = new Queue<BaseEvent>();
    }

    public void Enqueue(BaseEvent msg)
    {
        lock (_locker)
        {
            messageLoop.Enqueue(msg);
        }
    }

    public BaseEvent Dequeue()
    {
        lock (_locker)
        {
            // On an empty queue it returns null instead of throwing, so callers can poll.
            if (messageLoop.Count >= 1)
            {
                return messageLoop.Dequeue();
            }
            else
            {
                return null;
            }
        }
    }
}
