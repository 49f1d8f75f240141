// Marks the hurt data a curved-line projectile still has to deliver when it arrives.
/// <summary>
/// What a curved-line projectile (BanCurveLine) delivers on arrival: the hurt of targetPBM with
/// the attack's damages, the target's hp, shield and god-farm values left after it, and the
/// attack's element; animatingTime is how long the flight takes.
/// </summary>
public class CurlineNeedSend
{
    public float animatingTime;
    public PetBattleModel targetPBM;
    public int primitiveDamage;
    public int finalDamage;
    public int targetLeftHp;
    public int targetShieldEnergy;
    public int targetGodFarm;
    public BattleActionOnceHurt.Type banType;
}
