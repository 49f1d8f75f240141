// Defence stance at work: who was stunned and who was hit.
using System.Collections.Generic;

public class Empire_Defend_Cast : NegativeEffect
{
    public int pveindex;
    public int stunRound;
    public bool buff_is_gone;
    public List<int> whoStun = new List<int>();
    public List<SimpleSuffer> whoSuffer = new List<SimpleSuffer>();
    public Empire_Defend_Cast(int op) : base(op)
    {
    }
}
