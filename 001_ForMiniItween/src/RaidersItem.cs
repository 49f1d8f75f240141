/// <summary>
/// A row of the raider items table (raiders_item): one way to get stronger, by its id (what a
/// raiders row's King_Include names) and its name (the title of its page).
/// </summary>
public class RaidersItem
{
    public int id;
    public string name;
}
