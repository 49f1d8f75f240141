using UnityEngine;

/// <summary>
/// A pet's small icon on the team and socket PVP screens: the pet by its number (ID, 0 for an
/// empty slot), its level (0: no level shown) and the favourite mark (b_Prefer).
/// </summary>
public class PetIcon : MonoBehaviour
{
	public int ID;
	public int level;
	public bool b_Prefer;
}
