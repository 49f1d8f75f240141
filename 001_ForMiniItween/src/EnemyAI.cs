using System.Collections.Generic;

// The enemy side's move in a battle: which colours it "clears" and how strongly, as an AttackParameter like the player's.
public static class EnemyAI
{
    /// <summary>
    /// PVE monsters (battle type 2) each strike once at their own attack: every element attacks
    /// with power 1. A PVP opponent (type 1) plays the board like a player: each colour is cleared
    /// 0 to 6 times at random, and a colour cleared 3 times or more strikes with power count / 3.
    /// </summary>
    public static AttackParameter generateEnemyAttackCombo(int battleType)
    {
        Property_Type[] colours = new Property_Type[]
        {
            Property_Type.FIRE, Property_Type.WATER, Property_Type.WOOD, Property_Type.BRIGHT, Property_Type.DARK, Property_Type.HEART
        };
        List<ComboX> combos = new List<ComboX>();
        foreach (Property_Type colour in colours)
        {
            if (battleType != 1)
            {
                if (colour != Property_Type.HEART)
                {
                    combos.Add(new ComboX(colour, 1f, 3));
                }
            }
            else
            {
                int cleared = PseudoRandom.getInstance().next(7);
                if (cleared >= 3)
                {
                    combos.Add(new ComboX(colour, cleared / 3f, cleared));
                }
            }
        }
        AttackParameter ap = new AttackParameter(combos.Count);
        foreach (ComboX combo in combos)
        {
            ap.appendCombo(combo);
        }
        ap.allComboCount = combos.Count;
        return ap;
    }
}
