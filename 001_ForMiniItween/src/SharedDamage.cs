// Damage a pet took for a friend (shared damage), with its HP and shields after it.
public class SharedDamage
{
    public int pve_index;
    public int curhp;
    public int sharedDamage;
    public int shieldEnegy;
    public int godShieldEnegy;

    public static SharedDamage createInstance(int pve_index, int curhp, int sharedDamage, int shieldEnegy, int godShieldEnegy)
    {
        SharedDamage ans = new SharedDamage();
        ans.pve_index = pve_index;
        ans.curhp = curhp;
        ans.sharedDamage = sharedDamage;
        ans.shieldEnegy = shieldEnegy;
        ans.godShieldEnegy = godShieldEnegy;
        return ans;
    }
}
