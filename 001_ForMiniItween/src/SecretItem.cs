/// <summary>
/// A pet or skill book on offer (secret shop, auction) in the server's pet form, with its shop id,
/// price, how many, and whether it is sold (1). getGs rates it as Pet.getGs rates an owned pet.
/// </summary>
public class SecretItem : Gambling
{
    public int id;
    public int price;
    public int count;
    public int sold;

    public SecretItem()
    {
    }

    /// <summary>
    /// HP × 0.07 + (recovery + attack) × 0.333 + speed × 0.5, bonus points counted with Pet's
    /// factors (pet_add: HP, attack, recovery, speed); times the passive skill's factor
    /// ((GS − 1) × level + 1, or 0.8 without one) and each learned skill's GS; rounded.
    /// </summary>
    public int getGs()
    {
        int hp = pet_hp;
        int attack = pet_attack;
        int recover = pet_recover;
        int speed = pet_speed;
        if (pet_add != null && pet_add.Length == 4)
        {
            hp += pet_add[0] * Pet.ADDITIONAL_HP_FACTOR;
            attack += pet_add[1] * Pet.ADDITIONAL_ATT_FACTOR;
            recover += pet_add[2] * Pet.ADDITIONAL_CURE_FACTOR;
            speed += pet_add[3] * Pet.ADDITIONAL_SPEED_FACTOR;
        }
        float gs = hp * 0.07f + recover * 0.333f + attack * 0.333f + speed * 0.5f;
        SkillController skillController = onApplicationLaunched.skillController;
        float skillGs = 0.8f;
        if (easySkill != null && easySkill.com != null)
        {
            skill pskill = skillController.getSkill(easySkill.com.id);
            if (pskill != null)
            {
                skillGs = (pskill.GS - 1) * easySkill.com.level + 1f;
            }
        }
        gs = gs * skillGs;
        if (easySkill != null && easySkill.own != null)
        {
            foreach (NegSkillInfo skillInfo in easySkill.own)
            {
                if (skillInfo != null)
                {
                    skill nskill = skillController.getSkill(skillInfo.id);
                    if (nskill != null)
                    {
                        gs = gs * nskill.GS;
                    }
                }
            }
        }
        return MathHelper.MidpointRounding(gs);
    }
}
