/// <summary>
/// Index of each rarity's hatch animation in the lottery screen's AnimationObj array.
/// </summary>
public enum E_STONE_ID
{
    A_P1_R = 0,
    A_P2_VERY_R = 1,
    A_P3_SUPER_R = 2,
    A_P4_SUPER_R_MAN = 3,
    A_P5_SUPER_R_YAM = 4,
}
