using UnityEngine;

/// <summary>
/// The daily-reward screen's controller; the menu only holds it and lets go of it when the view
/// tells so (flag 12).
/// </summary>
public class QQDailyRewardCtr : MonoBehaviour
{
}
