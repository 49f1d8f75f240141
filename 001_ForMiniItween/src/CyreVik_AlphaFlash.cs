// Flashing frame of the skill-show pause.
using UnityEngine;

public class CyreVik_AlphaFlash : MonoBehaviour
{
    public void DeleteObj()
    {
        Destroy(gameObject);
    }
}
