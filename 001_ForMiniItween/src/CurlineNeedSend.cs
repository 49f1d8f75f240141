// Marks the hurt data a curved-line projectile still has to deliver when it arrives.
public class CurlineNeedSend
{
}
