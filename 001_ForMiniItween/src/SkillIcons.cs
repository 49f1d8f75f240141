// Skill icon in the battle: which skill it shows.
using UnityEngine;

public class SkillIcons : MonoBehaviour
{
    public int id;
}
