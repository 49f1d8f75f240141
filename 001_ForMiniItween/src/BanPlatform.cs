using UnityEngine;

/// <summary>
/// Adding it gives no behaviour, since Start and Update are both empty.
/// </summary>
public class BanPlatform : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }
}
