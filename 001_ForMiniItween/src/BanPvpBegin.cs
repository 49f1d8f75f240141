// The PVP battle tutorial steps at the start of a PVP battle.
using UnityEngine;

public class BanPvpBegin : MonoBehaviour
{
}
