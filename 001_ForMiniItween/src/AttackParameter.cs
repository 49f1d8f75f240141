// The gems cleared in one move: one ComboX per colour, and the combo count.

public class AttackParameter : BaseParameter
{
    public ComboX[] combos;
    public int comboCount;
    public int allComboCount;
    public AttackParameter(int count) : base(0)
    {
    combos = new ComboX[count];
    }
    public void appendCombo(ComboX combo)
    {
    combos[comboCount] = combo;
    comboCount++;
    }
}
