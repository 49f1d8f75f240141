/*
 * Plays one of four animation prefabs and hides it after a delay. Create picks the prefab from
 * Index and sets OverTime to 3 seconds. The first Update then starts Hidde once; Hidde waits
 * OverTime, calls every myShowInfo subscriber and deactivates the object. Subscribers must attach
 * before that delay ends, and DeleteMe destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;


public class PlayRareEggAnimation : MonoBehaviour {

    public delegate void ShowInfo();
    private float OverTime;
    private bool bAddTime;
    private ShowInfo showInfoHandlers;
    public event ShowInfo myShowInfo
    {
        add { showInfoHandlers += value; }
        remove { showInfoHandlers -= value; }
    }

    public static PlayRareEggAnimation Create(int Index)
    {
        // Index 3, 4 and 5 map to prefabs 0, 1 and 2; 6 and above map to 3, and anything below 3
        // keeps 0. For example, Index 9 uses AnimationObj[3].
        int AnimationType = 0;
        if (Index == 3) AnimationType = 0;
        else if (Index == 4) AnimationType = 1;
        else if (Index == 5) AnimationType = 2;
        else if (Index == 6) AnimationType = 3;
        else if (Index >= 7) AnimationType = 3;

        GameObject obj = EmptyLoad.CreateObj(TALVENOPart4Controller.Instance.AnimationObj[AnimationType]);
        PlayRareEggAnimation PREA = obj.GetComponent<PlayRareEggAnimation>();
        switch (AnimationType)
        {
            case 0:
                PREA.OverTime = 3f;
                break;
            case 1:
                PREA.OverTime = 3f;
                break;
            case 2:
                PREA.OverTime = 3f;
                break;
            case 3:
                PREA.OverTime = 3f;
                break;
            case 4:
                PREA.OverTime = 3f;
                break;
        }

        PREA.bAddTime = true;
        return PREA;
    }

    void Start()
    {
    }

    IEnumerator Hidde(float time)
    {
        yield return new WaitForSeconds(time);
        if (showInfoHandlers != null)
            showInfoHandlers();
        gameObject.SetActiveRecursively(false);
    }

    public void DeleteMe()
    {
        Destroy(gameObject);
    }
	
	void Update()
    {
        // Create sets bAddTime, and it is cleared right after the timer starts, so the timer
        // starts only once.
        if (bAddTime)
        {
            StartCoroutine(Hidde(OverTime));
            bAddTime = false;
        }
    }
}
