/*
 * First-in, first-out queue of BaseParameter messages: Enqueue and Dequeue lock on the instance,
 * and Dequeue returns null when the queue is empty.
 */
using System.Collections;
using System.Collections.Generic;

public class MessageLoop  
{

	Queue<BaseParameter> messageLoop;

	public MessageLoop()
	{
		messageLoop = new Queue<BaseParameter>();
	}

	public void Enqueue(BaseParameter msg)
	{
		lock(this)
		{
			messageLoop.Enqueue(msg);
		}
	}

	public BaseParameter Dequeue()
	{
		lock(this)
		{
			if(messageLoop.Count>=1)
				return messageLoop.Dequeue();
			else
				return null;
		}
	}

}
