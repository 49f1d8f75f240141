/// <summary>
/// Mesh index of the lottery start button: blue (gems) or shadow (friend points).
/// </summary>
public enum UIEggTbgb
{
    BlueBt = 0,
    ShadowBt = 1,
}
