// Kinds of gem combo; a cure combo is one of heart gems.
public static class ComboType
{
    public const Property_Type Combo_Cure = Property_Type.HEART;
}
