/*
 * Builds a reward panel under a parent object once per flag cycle, wires its button back to the
 * parent, and parks the panel at an offset on reset. The shared instance needs SetParent before
 * CreateView, since both the parenting and the button wiring read ParentObj.
 */
using System;
using UnityEngine;


public class Part6Index9
{
    private GameObject ParentObj;
    //Item组
    private GameObject RewardItem;

    private static Part6Index9 me;

    //存储菜单当前状态
    private bool[] bCreate = new bool[6];
    //图标的位置
    private Vector3 v3_InPosition = new Vector3(0, 0, -0.5f);
    private Vector3 v3_OutPosition = new Vector3(14.5f, 0, -0.5f);

    public static Part6Index9 getInstance()
    {
        if (me == null)
        {
            me = new Part6Index9();
        }
        return me;
    }

    //获取obj
    public GameObject GetObj()
    {
        return RewardItem;
    }

    //设置父设备
    public void SetParent(GameObject obj)
    {
        ParentObj = obj;
    }

    //获取当前状态
    public bool GetCreateState(int index)
    {
        return bCreate[index];
    }

    //创建界面
    public void CreateView()
    {
        if (!bCreate[0])
        {
            RewardItem = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().RewardItem);
            RewardItem.transform.parent = ParentObj.transform;
            // Points the go_Receive of the button on the second child of the panel's first child
            // at ParentObj.
            RewardItem.transform.GetChild(0).GetChild(1).GetComponent<MDSQYButton>().go_Receive = ParentObj;
            bCreate[0] = true;
        }
    }


    public void ResetPos()
    {
        if (RewardItem != null)
        {
            // Parks the panel 14.5 units along x from the parent. Clearing the flags makes the
            // next CreateView instantiate a new panel.
            RewardItem.transform.position = ParentObj.transform.position + v3_OutPosition;
        }
        for (int i = 0; i < bCreate.Length; i++)
        {
            bCreate[i] = false;
        }
    }

}
