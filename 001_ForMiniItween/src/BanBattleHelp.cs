/*
 * Plays scripted battle hints that are set in the inspector as Items. Each Item is tied to a
 * sub-dungeon id string and a wave, and holds an ordered list of steps. CheckHelp starts the items
 * that match the current dungeon and wave. DoItem performs the step at curStep, advances curStep
 * and arms leftTime with that step's delay. CheckTime, called by some driver, counts the delay
 * down and then runs the next step. After the last step, SomethingInEnd removes the hint texture
 * and the helper, and sets wave to -1 so the item never matches again. An ArrowOnIcon step retires
 * the item at once and leaves the arrow with BanBattle.
 */
using System;
using UnityEngine;

public class BanBattleHelp : MonoBehaviour
{
    /// <summary>
    /// The item being played. inUse reports whether it is set.
    /// </summary>
    [NonSerialized]
    public Item curItem;

    public Item[] items;

    /// <summary>
    /// -1 means no step is pending. Any other value is the number of seconds left before the next
    /// DoItem.
    /// </summary>
    private float leftTime = -1f;

    public bool inUse
    {
        get
        {
            return this.curItem != null;
        }
    }

    /// <summary>
    /// Rewrites items[3] at run time so that it matches the current dungeon and wave. It also
    /// stores the highest pet index, for example "2", as the param of that item's second step. This
    /// needs at least four items, and at least two steps in the fourth.
    /// </summary>
    public void SoltemexNeed()
    {
        DungeonsInformation dungeonsInformation = BanBattle.getCurDungeonsInfo();
        this.items[3].levelName = dungeonsInformation.SubDungeonsId.ToString();
        this.items[3].wave = dungeonsInformation.curWave;
        this.items[3].itemDetails[1].param = string.Empty + BanBattle.i_RightPetIndex;
        this.CheckHelp();
    }

    /// <summary>
    /// The player tapped the arrow an ArrowOnIcon step left on an icon: that item is over, so the
    /// hint that follows it on this floor and wave, if any, starts.
    /// </summary>
    public void JerryNeed()
    {
        this.CheckHelp();
    }

    /// <summary>
    /// The loop does not stop at the first match. Every matching item becomes curItem in turn and
    /// gets its first step, so the last match is the one left playing.
    /// </summary>
    public void CheckHelp()
    {
        if (TALVENOPart1Controller.part1Instance != null && TALVENOPart1Controller.part1Instance.TUTORIAL_TEST_POINT)
        {
            UnityEngine.Debug.LogError("PANGEA_EVENTS.DT_TUTORIAL_TEST_POINT4");
            GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TUTORIAL_TEST_POINT4, null, null);
        }
        if (this.items != null && this.items.Length > 0)
        {
            DungeonsInformation dungeonsInformation = BanBattle.getCurDungeonsInfo();
            Item[] array = this.items;
            for (int i = 0; i < array.Length; i++)
            {
                Item item = array[i];
                // levelName is compared with the decimal text of SubDungeonsId.
                if (item.levelName == dungeonsInformation.SubDungeonsId.ToString() && item.wave == dungeonsInformation.curWave)
                {
                    this.curItem = item;
                    this.DoItem();
                }
            }
        }
        if (TALVENOPart1Controller.part1Instance != null && TALVENOPart1Controller.part1Instance.TUTORIAL_TEST_POINT)
        {
            UnityEngine.Debug.LogError("PANGEA_EVENTS.DT_TUTORIAL_TEST_POINT5");
            GooglePlusAccountManager.doSendPangeaEvent(GooglePlusAccountManager.PANGEA_EVENTS.DT_TUTORIAL_TEST_POINT5, null, null);
        }
    }

    /// <summary>
    /// Expects curItem to be non-null, which DoItem checks first. curStep is not reset here.
    /// </summary>
    private void SomethingInEnd()
    {
        if (PlayerPrefs.GetString("Language") == "Japanese")
        {
            UnityEngine.Debug.Log("Japanese");
            BanBattleHelpTexture.ObjDestroy();
        }
        else
        {
            BanBattleHelpTexture.ObjDestroy();
        }
        this.curItem.wave = -1;
        this.curItem = null;
        if (BanHelpTool.Active())
        {
            BanHelpTool.Instance.Destroy();
        }
    }

    /// <summary>
    /// Once the countdown drops below zero it is set back to -1 before DoItem runs, so DoItem can
    /// arm the next delay. A step delay of 0 advances on the next call. A step delay of -1 stops
    /// automatic advancing.
    /// </summary>
    public void CheckTime()
    {
        if (this.leftTime == -1f)
        {
            return;
        }
        this.leftTime -= Time.deltaTime;
        if (this.leftTime < 0f)
        {
            this.leftTime = -1f;
            this.DoItem();
        }
    }

    public void DoItem()
    {
        if (this.curItem != null)
        {
            // The item finishes on the call after its last step, that is, once the last step's
            // delay has run out.
            if (this.curItem.curStep >= this.curItem.itemDetails.Length)
            {
                this.SomethingInEnd();
            }
            else
            {
                ItemDetail itemDetail = this.curItem.itemDetails[this.curItem.curStep];
                switch (itemDetail.type)
                {
                    case ItemDetail.Type.Normal:
                        if (PlayerPrefs.GetString("Language") == "Japanese")
                        {
                            UnityEngine.Debug.LogError("Japanese");
                            BanBattleHelpTexture.Instance.Show(itemDetail.param);
                        }
                        else
                        {
                            BanBattleHelpTexture.Instance.Show(itemDetail.param);
                        }
                        break;
                    // Clears the hint texture and reads param as a pet index, so int.Parse throws
                    // on text that is not a number. The icon target is set only when that pet's
                    // skill process has reached 1. Otherwise the step shows nothing.
                    case ItemDetail.Type.UseSkill:
                        if (PlayerPrefs.GetString("Language") == "Japanese")
                        {
                            UnityEngine.Debug.LogError("Japanese");
                            BanBattleHelpTexture.ObjDestroy();
                        }
                        else
                        {
                            BanBattleHelpTexture.ObjDestroy();
                        }
                        {
                            int i = int.Parse(itemDetail.param);
                            PetBattleModel battleModelUsePvpIndex = Manager.St_Self.myPetManager.GetBattleModelUsePvpIndex(i);
                            if (battleModelUsePvpIndex.myStateView.GetSkillProcess() >= 1f)
                            {
                                Manager.St_Self.SetIconTarget(i);
                            }
                        }
                        break;
                    case ItemDetail.Type.FullScreen:
                        if (PlayerPrefs.GetString("Language") == "Japanese")
                        {
                            UnityEngine.Debug.LogError("Japanese");
                            BanBattleHelpTexture.Instance.Show(itemDetail.param, true);
                        }
                        else
                        {
                            BanBattleHelpTexture.Instance.Show(itemDetail.param, true);
                        }
                        break;
                    case ItemDetail.Type.Split:
                        if (PlayerPrefs.GetString("Language") == "Japanese")
                        {
                            UnityEngine.Debug.LogError("Japanese");
                            BanBattleHelpTexture.Instance.SplitShow(itemDetail.param);
                        }
                        else
                        {
                            BanBattleHelpTexture.Instance.SplitShow(itemDetail.param);
                        }
                        break;
                    // Returns before curStep and leftTime are updated. The item is retired here,
                    // and the arrow remains until BanBattle destroys it.
                    case ItemDetail.Type.ArrowOnIcon:
                        BanBattle.SetArrowOnIcon();
                        this.curItem.wave = -1;
                        this.curItem = null;
                        return;
                }
                this.curItem.curStep++;
                this.leftTime = itemDetail.leftTime;
            }
        }
    }

    /// <summary>
    /// The meaning of param depends on type. It is passed to BanBattleHelpTexture for the display
    /// types, parsed as a pet index for UseSkill, and ignored for ArrowOnIcon.
    /// </summary>
    [Serializable]
    public class ItemDetail
    {
        public enum Type
        {
            Normal,
            UseSkill,
            FullScreen,
            Split,
            ArrowOnIcon
        }

        public ItemDetail.Type type;

        public string param;

        public float leftTime;
    }

    /// <summary>
    /// curStep is not serialized. It starts at 0, and only DoItem advances it.
    /// </summary>
    [Serializable]
    public class Item
    {
        public string levelName;

        public int wave;

        public ItemDetail[] itemDetails;

        [NonSerialized]
        public int curStep;
    }
}
