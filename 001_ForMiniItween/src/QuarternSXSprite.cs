using UnityEngine;

/// <summary>
/// A sheet sprite of the masks and navigation buttons; shown by name and tinted like SXSprite.
/// </summary>
public class QuarternSXSprite : SXSprite
{
}
