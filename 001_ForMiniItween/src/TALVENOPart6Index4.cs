/*
 * Keeps a list of pet records loaded from a text asset with one JSON record per line, and builds
 * an icon panel under a parent object. A single shared instance holds the list, the panel and the
 * creation flags. CreateView loads the records and instantiates the panel only while flag 0 is
 * clear, and ResetPos parks the panel and clears the flags and bShow. SetPetState updates one
 * record's show value from the pet status controller and does nothing before the list is loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JsonFx.Json;
using UnityEngine;


/// <summary>
/// Holds one record per line of the text asset, filled field by field by JsonReader; show holds the
/// display state written by SetPetState.
/// </summary>
public class PetInfo1
{
    public int number;
    public string name;
    public string type;
    public string attribute;
    public string rarity;
    public int show;
    public string describe;
}

public class Part6Index4
{
    private GameObject ParentObj;
    //Item组
    private GameObject IconItem;

    private int AdventureBossIndex;
    private int AdventureCommonIndex;

    //存储菜单当前状态
    private bool[] bCreate = new bool[6];
    public List<PetInfo1> list_PetInfo;
    public String name;
    public bool bShow;
    //图标的位置
    private Vector3 v3_InPosition = new Vector3(0, 0, -0.5f);
    private Vector3 v3_OutPosition = new Vector3(14.5f, 0, -0.5f);

    private static Part6Index4 me;

    public static Part6Index4 getInstance()
    {
        if (me == null)
        {
            me = new Part6Index4();
        }
        return me;
    }

    /// <summary>
    /// Looks up records whose number equals ID. While list_PetInfo is still null, before the first
    /// CreateView, the call does nothing.
    /// </summary>
    public void SetPetState(int ID)
    {
        if (list_PetInfo != null)
        {
            for (int i = 0; i < list_PetInfo.Count; i++)
            {
                if (ID == list_PetInfo[i].number)
                {
                    // A record whose show is already 2 is left alone. Otherwise status 1 maps to
                    // show 1, status 2 to show 3 and status 3 to show 2, each returning at once.
                    // Missing status data sets show to 2, and any other status leaves show
                    // unchanged; in those two cases the loop carries on to later records with the
                    // same number.
                    if (list_PetInfo[i].show != 2)
                    {
                        PetStatusData data = onApplicationLaunched.petController.statusCtrl.getPetStatus(ID);
                        if (data != null)
                        {
                            switch (data.status)
                            {
                                case 1:
                                    list_PetInfo[i].show = 1;
                                    return;
                                case 2:
                                    list_PetInfo[i].show = 3;
                                    return;
                                case 3:
                                    list_PetInfo[i].show = 2;
                                    return;
                            }
                        }
                        else
                        {
                            list_PetInfo[i].show = 2;
                        }
                    }
                }
            }
        }
    }


    //初始化数据
    private void loadFromFile()
    {
        //载入怪物数据
        list_PetInfo = new List<PetInfo1>();
        GeneralDebugger.ConsoleDebug("load PetInfo data from document! ");
        // Each call replaces the list. The StreamReader detects the encoding from a byte-order
        // mark, and every non-null line is parsed as one record.
        MemoryStream stream = new MemoryStream(InstanceOnce.St_Self.text_PetInfo.bytes);
        using (StreamReader reader = new StreamReader(stream, true))
        {
            string context;
            while ((context = reader.ReadLine()) != null)
            {
                try
                {
                    PetInfo1 testJson = JsonReader.Deserialize<PetInfo1>(context);
                    list_PetInfo.Add(testJson);
                }
                catch (Exception)
                {
                    // A line that fails to parse is logged and skipped, so one bad line does not
                    // stop the rest from loading.
                    Debug.LogError(context);
                }
            }
        }
    }

    //载入父设备
    public void SetParent(GameObject obj)
    {
        ParentObj = obj;
    }

    //获取obj
    public GameObject GetObj()
    {
        return IconItem;
    }

    //创建物体
    public void CreateView()
    {
        if (!bCreate[0])
        {
            // The records are reloaded every time the view is rebuilt after ResetPos.
            loadFromFile();
            IconItem = (GameObject)UnityEngine.Object.Instantiate(TALVENOPart6Controller.getInstance().IconItem);
            IconItem.transform.parent = ParentObj.gameObject.transform;
            bCreate[0] = true;
        }
    }

    public void ResetPos()
    {
        if (IconItem != null)
        {
            IconItem.transform.position = ParentObj.transform.position + v3_OutPosition;
        }
        for (int i = 0; i < bCreate.Length; i++)
        {
            bCreate[i] = false;
        }
        // bShow is cleared along with the flags.
        bShow = false;
    }
}
