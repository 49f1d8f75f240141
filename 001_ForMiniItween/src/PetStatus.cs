// What the player knows of a pet in the encyclopedia.
public enum PetStatus
{
    UNSEEN = 0,
    SEEN = 1,
    OWNED = 2,
}
