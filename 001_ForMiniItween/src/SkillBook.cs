// A skill book the player owns: the skill it teaches (number) and how the box shows it.
public class SkillBook
{
    public int id;
    public int number;
    public string name;
    public string description;
    public int bookType;
    public int level;
    public int rarity;
    public int curStatus;
    public bool isNew;
    public bool isPreference;
}
