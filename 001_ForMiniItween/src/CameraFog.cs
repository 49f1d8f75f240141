/*
 * Sets fog to this component's enabled state while this camera renders, then restores the previous
 * setting.
 */
using UnityEngine;

public class CameraFog : MonoBehaviour
{
	bool revertFogState;

	void OnPreRender ()
	{
		revertFogState = RenderSettings.fog;
		RenderSettings.fog = enabled;
	}

	void OnPostRender ()
	{
		RenderSettings.fog = revertFogState;
	}

}
