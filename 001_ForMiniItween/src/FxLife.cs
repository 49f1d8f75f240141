// An effect object that a pet model keeps alive while it plays.
using UnityEngine;

public class FxLife
{
}
