using System.Collections.Generic;

/// <summary>
/// Skill book order by the skill taught (number), so copies of one book stand together; books that tie keep the order they were got in (smaller id first).
/// </summary>
public class bookNumberComparer : IComparer<SkillBook>
{
    public int Compare(SkillBook x, SkillBook y)
    {
        int result = x.number.CompareTo(y.number);
        return result != 0 ? result : x.id.CompareTo(y.id);
    }
}
