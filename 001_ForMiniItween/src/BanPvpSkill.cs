// Passive-skill button of a pet in the PVP battle: its cooldown, readiness and target arrow.
using UnityEngine;

public class BanPvpSkill : MonoBehaviour
{
}
