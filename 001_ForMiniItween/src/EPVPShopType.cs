/// <summary>
/// Kind of a PVP shop item: a pet, a pack of five pets, or a HeLa item.
/// </summary>
public enum EPVPShopType
{
    Pet,
    FivePets,
    HeLa,
}
