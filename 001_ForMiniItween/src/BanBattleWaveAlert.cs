/*
 * Shows a wave banner such as "!2/3" for Set(2, 3). The text is hidden for 0.1 s, then shown. One
 * second later it scales to twice its size and fades to transparent over 0.5 s. The object is
 * destroyed 1.5 s after Set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BanBattleWaveAlert : MonoBehaviour
{
    public EzSpriteText mySpriteText;

    public void Set(int curWave, int totalWave)
    {
        this.mySpriteText.renderer.enabled = false;
        // Both coroutines start together, so the destroy delay is counted from Set, not from when
        // the text appears.
        base.StartCoroutine(this.SetIE(curWave, totalWave));
        base.StartCoroutine(this.MyDestroy());
    }

    private IEnumerator SetIE(int curWave, int totalWave)
    {
        yield return new WaitForSeconds(0.1f);
        this.mySpriteText.renderer.enabled = true;
        this.mySpriteText.Text = "!" + curWave + "/" + totalWave;
        Vector3 v = this.mySpriteText.transform.localScale;
        MiniItween.ScaleTo(this.mySpriteText.gameObject, v * 2f, 0.5f).f_DelayTime = 1f;
        MiniItween.VertexColorTo(this.mySpriteText.gameObject, new V4(1f, 1f, 1f, 0f), 0.5f, MiniItween.EasingType.Normal, false).f_DelayTime = 1f;
        yield break;
    }

    private IEnumerator MyDestroy()
    {
        yield return new WaitForSeconds(1.5f);
        UnityEngine.Object.Destroy(base.gameObject);
        yield break;
    }
}
