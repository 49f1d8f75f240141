// Base behaviour of the reward screens.
using UnityEngine;

public class QuavedexBehavior : MonoBehaviour
{
}
