// Op code of a negative-skill record (NegativeEffect.op), and the debuff icon codes 0-3 (poison, seal, frozen, disease) that BattleProcess reads.
public enum NEGATIVE_TYPE
{
    POISON = 0,
    SEAL = 1,
    ICECE = 2,
    DESEASE = 3,
    DEBUFF = 1,
    SUCK = 2,
    CRITICAL = 4,
    GODBLESS = 14,
    REFLECT_NEG = 15,
}
