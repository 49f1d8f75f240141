// Result bits of PetData.evolutionStatus: OK (16) when the pet can evolve and every material is in the box; BASIC when it cannot evolve at all; COIN, MATERIAL and SKILL name what is missing.
public enum EVOSTATUS
{
    EVOSTATUS_BASIC = 1,
    EVOSTATUS_COIN = 2,
    EVOSTATUS_MATERIAL = 4,
    EVOSTATUS_SKILL = 8,
    EVOSTATUS_OK = 16,
}
