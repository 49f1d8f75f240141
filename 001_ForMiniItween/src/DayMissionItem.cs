/*
 * One row of the daily-mission list, redrawn from a DayMissionItemData each time InitItem is
 * called. The row's state picks the status string id, font size, colour and background alpha. For
 * CanGet and CantGet it also spawns a button prefab under the status label. Any earlier button is
 * destroyed first, so re-initialising a row after a claim replaces its visuals. A claim is
 * forwarded through the OnClickGetPrize delegate with the item index, and only when the state is
 * CanGet.
 */
using UnityEngine;

public class DayMissionItem : MonoBehaviour 
{
    /// <summary>
    /// 领取奖品回调
    /// </summary>
    /// <param name="index"></param>
    public delegate void onClickGetPrize(int index);

    /// <summary>
    /// 领取奖品委托
    /// </summary>
    public onClickGetPrize OnClickGetPrize;
    /// <summary>
    /// 任务名称
    /// </summary>
    public MDSQYText nameText;

    /// <summary>
    /// 奖品
    /// </summary>
    public MDSQYText prizeText;

    /// <summary>
    /// 状态
    /// </summary>
    public MDSQYText stateText;

    /// <summary>
    /// 背景
    /// </summary>
    public GameObject background;

    /// <summary>
    /// 可领取
    /// </summary>
    private GameObject canGet;

    /// <summary>
    /// 不可领取
    /// </summary>
    private GameObject cantGet;

    /// <summary>
    /// 任务数据
    /// </summary>
    private DayMissionItemData data;

    /// <summary>
    /// 按钮
    /// </summary>
    private GameObject button;

    /// <summary>
    /// 初始化结点信息
    /// </summary>
    /// <param name="_data"></param>
    public void InitItem(DayMissionItemData _data)
    {
        if (_data != null)
        {
            data = _data;

            // A type of 1 marks the name in cyan.
            SetName(_data.name, _data.type == 1 ? Color.cyan : Color.white);
            SetPrize(_data.prize);

            bool showBackground = true;
            // Defaults used by the AlreadyGet state. OutTime only changes the colour to red, and
            // CanGet/CantGet raise the size to 40.
            int stateSize = 25;
            Color stateColor = Color.white;

            //销毁按钮
            if (button != null)
            {
                // Removes the button from a previous InitItem call, so repeated calls never stack
                // buttons.
                Destroy(button);
            }

            EDayMissionStringID _id = EDayMissionStringID.NotOpen;
            switch ((EDayMissionType)_data.state)
            {
                case EDayMissionType.AlreadyGet:
                    _id = EDayMissionStringID.AlreadyGet;
                    break;
                case EDayMissionType.OutTime:
                    stateColor = Color.red;
                    _id = EDayMissionStringID.OutTime;
                    break;
                case EDayMissionType.CantGet:
                    stateSize = 40;
                    _id = EDayMissionStringID.CantGet;
                    // The prefab is looked up once and kept in this field for later calls. The
                    // instance itself is created again on every call.
                    if (cantGet == null)
                    {
                        cantGet = GalbelixLoadPrefab.GetPrefab("RecruitRewardLessLevelTemp");
                    }
                    if (cantGet != null)
                    {
                        button = Instantiate(cantGet) as GameObject;
                        if (button != null)
                        {
                            // Parented under the status label and nudged 0.1 along z relative to
                            // it.
                            button.transform.parent = stateText.gameObject.transform;
                            button.transform.localPosition = Vector3.forward * 0.1f;
                        }
                    }
                    break;
                case EDayMissionType.CanGet:
                    stateSize = 40;
                    _id = EDayMissionStringID.CanGet;
                    if (canGet == null)
                    {
                        canGet = GalbelixLoadPrefab.GetPrefab("RecruitRewardGreaterLevelDontUseTemp");
                    }
                    if (canGet != null)
                    {
                        button = Instantiate(canGet) as GameObject;
                        if (button != null)
                        {
                            button.transform.parent = stateText.gameObject.transform;
                            button.transform.localPosition = Vector3.forward * 0.1f;
                        }
                    }
                    break;
                default:
                    // NotOpen and any unrecognised state value fall here and dim the background.
                    showBackground = false;
                    _id = EDayMissionStringID.NotOpen;
                    break;
            }
            SetBackground(showBackground);
            // The EDayMissionStringID value is passed directly as the string id.
            SetState(StringsController.GetString((int)_id), stateSize, stateColor);
        }
    }

    /// <summary>
    /// 设置名字
    /// </summary>
    /// <param name="_name"></param>
    private void SetName(string _name, Color _color)
    {
        if (nameText != null)
        {
            nameText.textColor = _color;
            nameText.text = _name;
        }
    }

    /// <summary>
    /// 设置奖品
    /// </summary>
    /// <param name="_prize"></param>
    private void SetPrize(string _prize)
    {
        if (prizeText != null)
        {
            prizeText.text = _prize;
        }
    }

    /// <summary>
    /// 设置状态
    /// </summary>
    /// <param name="_state"></param>
    private void SetState(string _state, int _size, Color _color)
    {
        if (stateText != null)
        {
            stateText.fontSize = _size;
            stateText.textColor = _color;
            stateText.text = _state;
        }
    }

    /// <summary>
    /// 设置背景
    /// </summary>
    /// <param name="show"></param>
    private void SetBackground(bool show)
    {
        if (background != null)
        {
            // Called before each colour tween. Alpha is 1 for a shown background and 0.7 for a
            // dimmed one.
            GalbelixUtility.SetShaderCanChangeColor(background);
            MiniItween.ColorTo(background, new V4(1, 1, 1, show ? 1f : 0.7f), 0);
        }
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    void GetPrize()
    {
        // Requires that InitItem has already received non-null data. Rows in any state other than
        // CanGet ignore the click.
        if (data.state == (int)EDayMissionType.CanGet)
        {
            //领取
            if (OnClickGetPrize != null)
            {
                OnClickGetPrize(data.index);
            }
        }

    }
}
