// Countdown clock of the skill-show pause.
using UnityEngine;

public class CyreVik_TimeWatch : MonoBehaviour
{
}
