/// <summary>
/// The client's own colour numbering of an attack, the one of the board and of Manager.prefab_Dian
/// (0 dark, 1 light, 2 water, 3 heart, 4 fire, 5 leaf: BanTools.TransTypeToInt). Bang, Cao and
/// Gang name the three hit sounds that follow fire's and water's; PetBattleModel picks the hit
/// sound from the attack's colour in the pet attribute numbering (1 fire … 5 dark), and these are
/// the values left there for fire (1), leaf (3) and dark (5).
/// </summary>
public enum CustomMadeType
{
    Dark = 0,
    Light = 1,
    Water = 2,
    Fire = 4,
    Leaf = 5,
    Bang = 1,
    Cao = 3,
    Gang = 5,
}
