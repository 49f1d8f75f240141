using UnityEngine;

/// <summary>
/// The touch dispatcher on the UI camera. A press is cast from the camera through the pointer, and
/// the RedUILisener on the collider it hits becomes the current listener: it gets the press, every
/// move while the pointer stays down, and the release. A listener that has taken the gesture for
/// itself (a hold, a tap already handled) calls RemoveCurListener so it hears no more of it. No new
/// press is taken while SQYUIController.CanTouch is false (a dialog is animating).
/// </summary>
public class RedUICamera : MonoBehaviour
{
	static RedUICamera _St_Self;
	public static RedUICamera St_Self
	{
		get { return _St_Self; }
	}

	Camera _uiCamera;
	public Camera uiCamera
	{
		get
		{
			if (_uiCamera == null)
			{
				_uiCamera = GetComponent<Camera>();
			}
			return _uiCamera;
		}
	}

	RedUILisener curListener;

	void Awake()
	{
		_St_Self = this;
	}

	void OnDestroy()
	{
		if (_St_Self == this)
		{
			_St_Self = null;
		}
	}

	void Update()
	{
		Vector3 mousePosition = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			curListener = null;
			if (!SQYUIController.CanTouch || uiCamera == null)
			{
				return;
			}
			RaycastHit hit;
			if (Physics.Raycast(uiCamera.ScreenPointToRay(mousePosition), out hit))
			{
				curListener = hit.transform.GetComponent<RedUILisener>();
			}
			if (curListener != null)
			{
				curListener.OnRedMouseDown(mousePosition);
			}
		}
		else if (Input.GetMouseButton(0))
		{
			if (curListener != null)
			{
				curListener.OnRedMouseMove(mousePosition);
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			if (curListener != null)
			{
				RedUILisener listener = curListener;
				curListener = null;
				listener.OnRedMouseUp(mousePosition);
			}
		}
	}

	public void RemoveCurListener()
	{
		curListener = null;
	}
}
