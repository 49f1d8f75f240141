/*
 * Hides every child Renderer at Start and re-enables them after time seconds, then removes only
 * this component.
 */
using UnityEngine;
//用于延迟渲染的类
public class RalsalixDelayShow : MonoBehaviour
{
	public float time = 0.01f;
    void Start()
    {
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer rend in renderers)
        {
            rend.enabled = false;
        }
        Invoke("Show", time);
    }
    void Show()
    {
        // Queried again, so renderers added after Start are enabled too.
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer rend in renderers)
        {
            rend.enabled = true;
        }
        Destroy(this);
    }
}
