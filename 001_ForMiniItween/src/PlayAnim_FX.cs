// Drives the animation state of a pet model in the battle and show scenes.
using UnityEngine;

public class PlayAnim_FX : MonoBehaviour
{
}
