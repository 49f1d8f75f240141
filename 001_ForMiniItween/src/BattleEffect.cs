// Effect prefabs the battle playback spawns (set on PetManager in the scene).
using UnityEngine;

[System.Serializable]
public class BattleEffect
{
    public GameObject Prefab_SkillEffect;
    public GameObject prefab_GuangBo;
    public GameObject prefab_ShanDian;
    public GameObject prefab_ShanGuang;
}
