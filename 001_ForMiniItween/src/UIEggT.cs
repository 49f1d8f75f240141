/// <summary>
/// Mesh index of the lottery button's item picture: the friend-point ball or the gem heart.
/// </summary>
public enum UIEggT
{
    BallUI = 0,
    hearUI = 1,
}
