// The line segment of a battle curve that is still to be sent.
public class CurlineNeedSend
{
}
