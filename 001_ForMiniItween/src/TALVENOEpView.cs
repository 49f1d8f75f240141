using UnityEngine;

/// <summary>
/// An equipment slot of the team screen; the screen only keeps a list of them.
/// </summary>
public class TALVENOEpView : MonoBehaviour
{
}
