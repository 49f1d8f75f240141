/// <summary>
/// Kinds of floating battle numbers. Each value is the board colour whose number is drawn in that
/// kind's colour (Number.returnColor): 0 dark, 1 light, 2 water, 3 heart, 4 fire, 5 wood, the
/// board numbering BanTools.TypeConvert gives.
/// </summary>
public class XianYu
{
    public enum AttackType
    {
        COMMON = 0,
        JINGYAN = 1,
        QIANLI = 2,
        BAOJI = 3,
        SKILL = 4,
        RESET = 5,
    }
}
