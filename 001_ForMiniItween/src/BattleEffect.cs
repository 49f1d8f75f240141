// Effect prefabs the battle playback spawns.
using UnityEngine;

public class BattleEffect
{
}
