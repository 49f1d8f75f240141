// A pet's element, as PetBattleModel reads it from the int attribute (1 fire … 5 dark, as BanPearlCount counts them).
public enum Attribute {
    FIRE = 1,
    WOTER = 2,
    WOOD = 3,
    LIGHT = 4,
    DARK = 5,
}
