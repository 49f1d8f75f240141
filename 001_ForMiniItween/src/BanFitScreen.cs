// Fits the battle board to the screen: the scale from the design size to the screen size.
using UnityEngine;

public class BanFitScreen : MonoBehaviour
{
}
