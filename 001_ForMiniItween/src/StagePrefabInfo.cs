/*
 * Holds a stage's normal, boss and scene prefabs, with no behaviour.
 */
using UnityEngine;

public class StagePrefabInfo : MonoBehaviour
{
	public GameObject prefab_Normal;
	public GameObject prefab_Boss;
	public GameObject prefab_Scene;
}
