/// <summary>
/// A pet of the team the user guide lends for its battle: its id, pet number and level.
/// </summary>
public class UserGuidePetData
{
    public int pet_id;
    public int pet_num;
    public int pet_level;
}
