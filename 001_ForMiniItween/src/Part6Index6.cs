/*
 * Builds a scrolling menu of reward entries and a mail panel under a parent object, and turns taps
 * on the menu into web pages or the mail panel. A single shared instance keeps the built objects
 * and a flag per view, so SetParent must run before CreateView or any tap, because both read
 * ParentObj. CreateView fills list slot 0 from the controller's RewardChildName array plus one
 * extra entry, and subscribes OnBtnClickIndex2. Tap 3 reaches SendToUs, which builds the mail
 * panel once, parks it and passes control back to the controller. ResetPos parks everything at the
 * offset and clears the flags, so the next calls build new objects.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


public class Part6Index6
{
    private GameObject ParentObj;
    //Item组
    private GameObject MailItem;

    private int AdventureBossIndex;
    private int AdventureCommonIndex;

    //存储菜单当前状态
    private bool[] bCreate = new bool[6];
    //列表
    private TALVENOScrollView[] menuList = new TALVENOScrollView[6];
    //图标的位置
    private Vector3 v3_InPosition = new Vector3(0, 0, -0.5f);
    /// <summary>
    /// Parking offset added to ParentObj's position for every object built here: 14.5 along x and
    /// -0.5 along z.
    /// </summary>
    private Vector3 v3_OutPosition = new Vector3(14.5f, 0, -0.5f);

    private static Part6Index6 me;

    /// <summary>
    /// Creates the single shared instance on the first call, so every caller afterwards sees the
    /// same flags and objects.
    /// </summary>
    public static Part6Index6 getInstance()
    {
        if (me == null)
        {
            me = new Part6Index6();
        }
        return me;
    }

    //设置父设备
    public void SetParent(GameObject obj)
    {
        ParentObj = obj;
    }

    //获取obj
    public GameObject GetObj()
    {
        return MailItem;
    }

    //获取当前状态
    public bool GetCreateState(int index)
    {
        // Flag 0 marks the menu as built and flag 1 the mail panel.
        return bCreate[index];
    }

    //获取List
    public TALVENOScrollView GetScrollList(int index)
    {
        return menuList[index];
    }

    //创建界面
    public void CreateView()
    {
        // Everything in this method, including the handler subscription, runs only while flag 0 is
        // clear, so a repeat call changes nothing.
        if (!bCreate[0])
        {
            GameObject List = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().PartItem);
            List.transform.parent = ParentObj.transform;
            TALVENOScrollView menu = List.transform.GetChild(0).GetComponent<TALVENOScrollView>();
            menuList[0] = menu;

            //载入子菜单
            for (int i = 0; i < TALVENOPart6Controller.getInstance().RewardChildName.Length; i++)
            {
                // Each entry takes its text from RewardChildName in order. It is added to the
                // scroll view before being placed at that view's slot for index i.
                GameObject obj = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().Item);
                obj.transform.GetChild(0).GetComponent<MDSQYText>().text = TALVENOPart6Controller.getInstance().RewardChildName[i];
                // Only the first and last entries get a different icon mesh, 0 and 18; middle
                // entries keep the prefab's. With a single name, i is 0, so only the first-entry
                // branch runs.
                if (i == 0)
                {
                    obj.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(0); ;
                }
                else if (i == TALVENOPart6Controller.getInstance().RewardChildName.Length - 1)
                    obj.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(18);
                menuList[0].AddScrollItem(obj);
                obj.transform.position = menuList[0].GetPos(i);
            }
            // One extra entry follows the names, at slot RewardChildName.Length. With 3 names, the
            // names fill slots 0 to 2 and this entry takes slot 3. Its label is string 2215
            // followed by "1.1".
            GameObject temp = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().Item);
            temp.transform.GetChild(0).GetComponent<MDSQYText>().text = StringsController.GetString(2215) + "1.1";
            temp.transform.GetChild(1).GetChild(0).GetComponent<SQYFBXSprite>().SetMeshWithIndex(6);
            menuList[0].AddScrollItem(temp);
            temp.transform.position = menuList[0].GetPos(TALVENOPart6Controller.getInstance().RewardChildName.Length);
            bCreate[0] = true;
            // Hides the scroll view's first child and all of its descendants.
            menuList[0].gameObject.transform.GetChild(0).transform.gameObject.SetActiveRecursively(false);
            // The handler is added once per build, so after ResetPos the next CreateView
            // subscribes it on the newly built view.
            menuList[0].myOnTapDeletate += OnBtnClickIndex2;
            menuList[0].UpdateHeight(true);
            // The TALVENOScrollView is a child of the instantiated prefab, so its parent is the object
            // that gets moved.
            menuList[0].transform.parent.position = ParentObj.transform.position + v3_OutPosition;
        }
    }

    public void OnBtnClickIndex2(int index)
    {
        // Indices 0 to 2 open external web pages in the browser, 3 opens the mail panel, and any
        // other index does nothing.
        switch (index)
        {
            case 0:
                Application.OpenURL("http://forum.examplestudio.example");
                break;
            case 1:
                Application.OpenURL("https://twitter.com/examplestudio");
                break;
            case 2:
                Application.OpenURL("https://www.facebook.com/examplestudio");
                break;
            case 3:
                SendToUs();
                break;
        }
    }

    private void SendToUs()
    {
        // The game state is set on every call, before the panel is built or moved.
        TALVENOPart6Controller.getInstance().SetGameState(20);
        if (!bCreate[1])
        {
            MailItem = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().MailItem);
            MailItem.transform.parent = ParentObj.transform;
            // Both buttons of the mail panel report to ParentObj through go_Receive.
            MailItem.transform.GetChild(3).GetChild(1).GetComponent<MDSQYButton>().go_Receive = ParentObj;
            MailItem.transform.GetChild(4).GetChild(1).GetComponent<MDSQYButton>().go_Receive = ParentObj;
            // The title, body and two button labels are filled from StringsController only once,
            // when the panel is created.
            MailItem.transform.FindChild("Font").GetComponent<MDSQYText>().text = StringsController.GetString(2185);
            MailItem.transform.FindChild("content").GetComponent<MDSQYText>().text = StringsController.GetString(2113);
            MailItem.transform.FindChild("btn1").FindChild("Font").GetComponent<MDSQYText>().text = StringsController.GetString(2114);
            MailItem.transform.FindChild("btn2").FindChild("Font").GetComponent<MDSQYText>().text = StringsController.GetString(2115);

            bCreate[1] = true;
        }
        // Here the position is compared with the out offset relative to the parent, as in
        // ResetPos.
        if (MailItem.transform.position != ParentObj.transform.position + v3_OutPosition)
        {
            MailItem.transform.position = ParentObj.transform.position + v3_OutPosition;
        }
        // Control goes back to the controller only after the panel exists and has been parked.
        TALVENOPart6Controller.getInstance().SetMoveMail(false);
        TALVENOPart6Controller.getInstance().OnBtnClickIndex2(0);
    }

    public void ResetPos()
    {
        for (int i = 0; i < menuList.Length; i++)
        {
            if (menuList[i] != null)
            {
                // The stored view sits under the instantiated prefab root, so the root is what
                // gets parked.
                menuList[i].transform.parent.position = ParentObj.transform.position + v3_OutPosition;
            }
        }
        for (int i = 0; i < bCreate.Length; i++)
        {
            bCreate[i] = false;
        }
        // MailItem is parked but kept. With flag 1 cleared, the next SendToUs instantiates a new
        // panel and replaces this reference.
        if (MailItem != null)
        {
            MailItem.transform.position = ParentObj.transform.position + v3_OutPosition;
        }
    }

}
