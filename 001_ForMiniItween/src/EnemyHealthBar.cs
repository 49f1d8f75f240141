// Health bar of an enemy in the battle, with its element icon.
using UnityEngine;

public class EnemyHealthBar : HealthBar
{
}
