using UnityEngine;

/// <summary>
/// The bulletin banner of the main view; the main view only holds it.
/// </summary>
public class BulletinManager : MonoBehaviour
{
}
