/*
 * A MonoBehaviour that holds a MessageLoop field and has empty Start and Update methods.
 */
using UnityEngine;

public class MyTest : MonoBehaviour
{
    private MessageLoop loop;
    void Start()
    {
    }

    void Update()
    {
    }
}
