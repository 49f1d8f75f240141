using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The heads of the pets eaten in a merge: CreateHeadPort puts one head per eaten pet (by pet
/// number) on a circle round the merged pet, and they fly into it one after the other; the merge
/// bonus (0: x1, 1: x1.5, 2: x2) is kept for the effect shown with them. Made from the
/// "HeadPortraits_System" prefab, under the merge animation.
/// </summary>
public class HeadPortraits_System : MonoBehaviour
{
    const float RADIUS = 2.5f;
    const float FLY_TIME = 0.5f;
    const float FLY_GAP = 0.3f;

    int[] _petNumbers = new int[0];
    int _bonus;
    List<GameObject> heads = new List<GameObject>();

    public int[] petNumbers
    {
        get { return _petNumbers; }
    }

    public int bonus
    {
        get { return _bonus; }
    }

    public List<GameObject> Heads
    {
        get { return heads; }
    }

    public void CreateHeadPort(int[] numbers, int bonus)
    {
        foreach (GameObject head in heads)
        {
            if (head != null)
            {
                Destroy(head);
            }
        }
        heads.Clear();
        _petNumbers = numbers == null ? new int[0] : numbers;
        _bonus = bonus;
        for (int i = 0; i < _petNumbers.Length; i++)
        {
            GameObject head = new GameObject("Head" + _petNumbers[i]);
            head.transform.parent = transform;
            float angle = Mathf.PI / 2f + 2f * Mathf.PI * i / _petNumbers.Length;
            head.transform.localPosition = new Vector3(Mathf.Cos(angle) * RADIUS, Mathf.Sin(angle) * RADIUS, 0f);
            MiniItween mi = MiniItween.MoveTo(head, transform.position, FLY_TIME, MiniItween.EasingType.Normal, true);
            mi.f_DelayTime = i * FLY_GAP;
            mi.myDelegateFuncWithObject += HeadArrived;
            heads.Add(head);
        }
    }

    void HeadArrived(GameObject head)
    {
        heads.Remove(head);
        Destroy(head);
    }
}
