using UnityEngine;

/// <summary>
/// The progress bar of the login waiting screen (WaitingPrefab). Once shown it creeps towards
/// 90% while the login and the resource check run, and fills when the download is done.
/// </summary>
public class LoginProgress : MonoBehaviour
{
    //share of the bar gained per second while waiting
    const float SPEED = 0.3f;
    const float WAIT_LIMIT = 0.9f;

    public float progress = 0f;
    public bool shown = false;

    public void showProgress()
    {
        shown = true;
        progress = 0f;
    }

    public void fullProgress()
    {
        shown = true;
        progress = 1f;
    }

    void Update()
    {
        if (shown && progress < WAIT_LIMIT)
        {
            progress = Mathf.Min(WAIT_LIMIT, progress + Time.deltaTime * SPEED);
        }
    }
}
