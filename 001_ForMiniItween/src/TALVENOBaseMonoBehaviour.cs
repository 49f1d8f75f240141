/*
 * Base behaviour that caches its GameObject and Transform in protected fields during Awake;
 * InitBehaviour fills only fields that are still null.
 */
using UnityEngine;

public class TALVENOBaseMonoBehaviour : MonoBehaviour
{
    protected GameObject _gameObject;
    protected Transform _transform;

    public TALVENOBaseMonoBehaviour()
    {
    }

    protected void InitBehaviour()
    {
        if (_gameObject == null)
        {
            _gameObject = this.gameObject;
        }

        if (_transform == null)
        {
            _transform = this.transform;
        }

    }

    void Awake()
    {
        this.InitBehaviour();
    }
}
