// An inspector-set animation curve (number movement, stage camera moves), kept as a component.
using UnityEngine;

public class Curve : MonoBehaviour
{
    public AnimationCurve curve;
}
