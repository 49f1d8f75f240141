/*
 * Shows a frames-per-second counter on a UILabel, which displays 60 until the first measurement.
 */
using UnityEngine;

public class BanFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;

	private double lastInterval;

	private float frames;

	private float fps;

	public UILabel text;

	private void Start()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0f;
		text.text = string.Empty + 60;
	}

	private void Update()
	{
		frames += 1f;
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		if (realtimeSinceStartup > lastInterval + updateInterval)
		{
			// Frames are divided by real elapsed time, so timeScale has no effect. For example, 31
			// frames in 0.52 s gives 59.6, shown as 59.
			fps = (float)((double)frames / ((double)realtimeSinceStartup - lastInterval));
			frames = 0f;
			lastInterval = realtimeSinceStartup;
			text.text = string.Empty + (int)fps;
		}
	}
}
