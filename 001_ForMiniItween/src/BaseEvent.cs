// An input from the battle screen (attack, skill, target) with its parameter.

public class BaseEvent
{
    public Event_Type EventID;
    public BaseParameter para;
    public int arg0;
    public int arg1;
    public BaseEvent(Event_Type EventID)
    {
        this.EventID = EventID;
    }
}
