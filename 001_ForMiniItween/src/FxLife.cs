// An effect object of a pet model that is shown only in high quality.
using UnityEngine;

[System.Serializable]
public class FxLife
{
    public GameObject Life_FX;
    public bool ON_OFF;
}
