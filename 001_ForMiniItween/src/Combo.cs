// Combo number shown over a cleared group of gems.
using UnityEngine;

public class Combo : MonoBehaviour
{
}
