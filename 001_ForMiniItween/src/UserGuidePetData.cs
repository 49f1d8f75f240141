/// <summary>
/// A pet of the tutorial's team: its id, number and level.
/// </summary>
public class UserGuidePetData
{
    public int pet_id;
    public int pet_num;
    public int pet_level;
}
