// Flip-book picture: steps through its frames.
using UnityEngine;

public class BanPixelPerfect : MonoBehaviour
{
}
