// What one pet did before the first turn of a wave, and to whom.
using System.Collections;

public class SimpleAction
{
    public int attacker_index;
    public int triggerSkill;
    public ArrayList sufferAttack = new ArrayList();
    public void appendSuffer(SimpleSuffer suffer)
    {
    sufferAttack.Add(suffer);
    }
}
