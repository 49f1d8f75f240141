/*
 * Records a device model name and answers whether it belongs to the iPhone 5 family, the
 * low-performance group or the low-memory group. The name lives in a static field, so every
 * instance and the static checks share it.
 */
using UnityEngine;

public class BanDeviceInfo : MonoBehaviour
{
	public const string IPAD1 = "iPad";

	public const string IPHONE5 = "iPhone 5(AT&T)";

	public const string IPHONE5_2 = "iPhone 5(GSM/CDMA)";

	public const string IPHONE4S = "iPhone 4S";

	public const string IPHONE4 = "iPhone 4";

	public const string IPHONE4_2 = "Verizon iPhone 4";

	public const string IPOD4 = "iPod Touch 4G";

	public const string BEST = "Best";

	public const string IPOD5 = "iPod Touch 5G";

	public const string IPHONE5S = "iPhone 5S";

	public const string IPHONE5C = "iPhone 5C";

	public MDSQYText textMesh;

	/// <summary>
	/// The default "Best" matches none of the checks below, so all three return false until
	/// OnReciveDeviceInfo stores another name.
	/// </summary>
	private static string str_CurDevice = "Best";

	public static bool IsIPHONE5()
	{
		if (str_CurDevice == "iPhone 5(AT&T)" || str_CurDevice == "iPhone 5(GSM/CDMA)" || str_CurDevice == "iPod Touch 5G" || str_CurDevice == "iPhone 5C" || str_CurDevice == "iPhone 5S")
		{
			return true;
		}
		return false;
	}

	public static bool IsLowPerformanceDevice()
	{
		// Names must match exactly, including case. "iPod Touch 4G" is also in the low-memory set.
		if (str_CurDevice == "Verizon iPhone 4")
		{
			return true;
		}
		if (str_CurDevice == "iPhone 4")
		{
			return true;
		}
		if (str_CurDevice == "iPod Touch 4G")
		{
			return true;
		}
		if (str_CurDevice == "iPad")
		{
			return true;
		}
		return false;
	}

	public static bool IsLowMemoryDevice()
	{
		if (str_CurDevice == "iPhone 4S")
		{
			return true;
		}
		if (str_CurDevice == "iPod Touch 4G")
		{
			return true;
		}
		return false;
	}

	private void OnReciveDeviceInfo(string deviceStr)
	{
		// Logs the previous value, since the log runs before the assignment.
		GeneralDebugger.ConsoleDebug("---- str_curdevice = " + str_CurDevice);
		str_CurDevice = deviceStr;
		if (textMesh != null)
		{
			textMesh.text = str_CurDevice;
		}
	}

	private void Start()
	{
		Init();
	}

	private void Init()
	{
	}
}
