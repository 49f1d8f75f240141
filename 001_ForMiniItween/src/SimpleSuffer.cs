// A pet hit or healed before the first turn, and its HP after it.

public class SimpleSuffer
{
    public int pve_index;
    public int curhp;
    public int hurt;
    public SimpleSuffer(int pve_index, int curhp, int hurt)
    {
        this.pve_index = pve_index;
        this.curhp = curhp;
        this.hurt = hurt;
    }
}
