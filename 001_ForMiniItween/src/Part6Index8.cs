/*
 * Shows a single text panel under a parent object, creating it once per flag cycle and parking it
 * at an offset from the parent on reset. SetParent has to come before CreateView, which reads
 * ParentObj.
 */
using System;
using UnityEngine;


public class Part6Index8
{
    private GameObject ParentObj;
    //Item组
    private GameObject TexItem;

    private static Part6Index8 me;

    //存储菜单当前状态
    private bool[] bCreate = new bool[6];
    //图标的位置
    private Vector3 v3_InPosition = new Vector3(0, 0, -0.5f);
    private Vector3 v3_OutPosition = new Vector3(14.5f, 0, -0.5f);

    public static Part6Index8 getInstance()
    {
        if (me == null)
        {
            me = new Part6Index8();
        }
        return me;
    }

    //获取obj
    public GameObject GetObj()
    {
        return TexItem;
    }

    //设置父设备
    public void SetParent(GameObject obj)
    {
        ParentObj = obj;
    }

    //创建界面
    public void CreateView()
    {
        if (!bCreate[0])
        {
            TexItem = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().TexItem);
            TexItem.transform.parent = ParentObj.transform;
            bCreate[0] = true;
        }

        // The label on the panel's second child is rewritten on every call, whether or not the
        // panel was just built.
        TexItem.transform.GetChild(1).GetComponent<MDSQYText>().text = "v1.0.0";
    }


    public void ResetPos()
    {
        if (TexItem != null)
        {
            // CreateView uses only flag 0; clearing it makes the next call instantiate a new
            // panel.
            TexItem.transform.position = ParentObj.transform.position + v3_OutPosition;
        }
        for (int i = 0; i < bCreate.Length; i++)
        {
            bCreate[i] = false;
        }
    }

}
