/// <summary>
/// The game's button sounds: a button names the kind of click it makes and Music plays it.
/// </summary>
public class Button
{
	public enum ButtonSoundType
	{
		Yes = 0,
	}
}
