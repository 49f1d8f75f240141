// The lock-on marker over the enemy the player targets.
using UnityEngine;

public class Focus : MonoBehaviour
{
}
