// Animation event list of a skill animation: its default clip and what it generates.
using UnityEngine;

public class SMEvent : MonoBehaviour
{
}
