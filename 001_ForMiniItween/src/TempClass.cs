// A target picked for an attack, with the damage before and after defence.

public class TempClass
{
    public Pet pet;
    public float tanut;
    public float primitiveDamage;
    public float finalDamage;
    public TempClass(Pet pet, float tanut, float finalDamage, float primitiveDamage)
    {
        this.pet = pet;
        this.tanut = tanut;
        this.finalDamage = finalDamage;
        this.primitiveDamage = primitiveDamage;
    }
}
