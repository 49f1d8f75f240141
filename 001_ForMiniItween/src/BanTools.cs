/*
 * Static helpers shared by battle and UI code. They convert between several element numberings,
 * check the screen's aspect ratio and make a level-gated random roll. They also test a point
 * against a rectangle with tolerance, apply small number mappings, and lay out a long string as
 * stacked TextMesh lines that wrap at a right edge.
 */
using UnityEngine;
using System.Collections.Generic;

public class BanTools : MonoBehaviour {

    public const bool B_DebugEnable = false;
    
    /// <summary>
    /// 暴击几率配置，值越大可能性越高
    /// </summary>
    private const float f_AtLeastMoreCombo = 0.25f;

    /// <summary>
    /// The value TypeConvert gives for -1.
    /// </summary>
    public const int I_UselessPearl = 10000;

    public static void LogError(string errorMessage)
    { 
        // The cast selects the object overload; without it, this call would resolve to itself.
        LogError((object)errorMessage); 
    }

    /// <summary>
    /// Maps hurt types to 0, 1, 2, 4 and 5; 3 is never produced. Others, or any unlisted type,
    /// gives -1. TransTypeInt reverses this mapping.
    /// </summary>
    public static int TransTypeToInt(BattleActionOnceHurt.Type banType)
    {
        switch (banType)
        {
            case BattleActionOnceHurt.Type.Dark:
                return 0;
            case BattleActionOnceHurt.Type.Light:
                return 1;
            case BattleActionOnceHurt.Type.Water:
                return 2;
            case BattleActionOnceHurt.Type.Fire:
                return 4;
            case BattleActionOnceHurt.Type.Leaf:
                return 5;
            case BattleActionOnceHurt.Type.Others:
                return -1;
            
        }
        return -1;
    }

    /// <summary>
    /// Reverses TransTypeToInt. The number 3, or any other unlisted number, gives Others.
    /// </summary>
    public static BattleActionOnceHurt.Type TransTypeInt(int myType)
    {
        switch (myType)
        {
            case 0:
                return BattleActionOnceHurt.Type.Dark;
            case 1:
                return BattleActionOnceHurt.Type.Light;
            case 2:
                return BattleActionOnceHurt.Type.Water;
            case 4:
                return BattleActionOnceHurt.Type.Fire;
            case 5:
                return BattleActionOnceHurt.Type.Leaf;
            
                
        }
        return BattleActionOnceHurt.Type.Others;
    }

    /// <summary>
    /// Any property type outside the five listed maps to Others.
    /// </summary>
    public static BattleActionOnceHurt.Type TransType(Property_Type type)
    {
        switch(type)
        {
            case Property_Type.FIRE:
                return BattleActionOnceHurt.Type.Fire;
            case Property_Type.WATER:
                return BattleActionOnceHurt.Type.Water;
            case Property_Type.WOOD:
                return BattleActionOnceHurt.Type.Leaf;
            case Property_Type.BRIGHT:
                return BattleActionOnceHurt.Type.Light;
            case Property_Type.DARK:
                return BattleActionOnceHurt.Type.Dark;
        }
        return BattleActionOnceHurt.Type.Others;
    }
    /// <summary>
    /// Uses its own numbering, from 0 for Fire to 4 for Dark, which differs from TransTypeInt: 0
    /// means Fire here but Dark there. Unknown numbers fall back to Fire.
    /// </summary>
    public static BattleAction.PropertyType TransPropertyType(int _type)
    {
        switch(_type)
        {
            case 0:
                return BattleAction.PropertyType.Fire;
            case 1:
                return BattleAction.PropertyType.Water;
            case 2:
                return BattleAction.PropertyType.Wood;
            case 3:
                return BattleAction.PropertyType.Light;
            case 4:
                return BattleAction.PropertyType.Dark;
            default:
                return BattleAction.PropertyType.Fire;
                    
        }
    }
    /// <summary>
    /// 是否为宽屏
    /// </summary>
    /// <returns></returns>
    public static bool IsWideScreen()
    {
        // Compares height over width with 1.5 (960/640) and with 1.78, and returns true when it is
        // closer to 1.78. Example: a 1080-wide, 1920-high screen gives about 1.78 and returns
        // true, while 640 by 960 gives 1.5 and returns false. Landscape screens give ratios below
        // 1, which are closer to 1.5, so they return false.
        float tempNum = (float)Screen.height / (float)Screen.width;
        float p1 = Mathf.Abs(tempNum - (960.0f / 640.0f));
        float widen = Mathf.Abs(tempNum - (1.78f));
        if (widen < p1)
            return true;
        else
            return false;
    }

        /// <summary>
    /// 是否暴击
    /// </summary>
    /// <returns></returns>
    public static bool MoreCombo(int curLevel)
    {
        // Below level 5 the roll never succeeds.
        if (curLevel < 5)
        {
            return false;
        }
        
        // From level 5 up, both branches roll against the same f_AtLeastMoreCombo, so the chance
        // is 25 percent at every such level.
        if (curLevel < 10)
        {
            if (Random.Range(0, 1.0f) < f_AtLeastMoreCombo)
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }
        else
        {
            if (Random.Range(0, 1.0f) < f_AtLeastMoreCombo)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public static void Log(object aObject)
    {
    }
    public static void LogWarning(object aObject)
    {
    }
    public static void LogError(object aObject)
    {
    }

    /// <summary>
    /// Turns the object into a JSON string with JsonFx.
    /// </summary>
    public static string Serialize(object aObject)
    {
        return JsonFx.Json.JsonWriter.Serialize(aObject);
    }
    /// <summary>
    /// Uses strict comparisons, widened by pianCha on every side, with up above down. Example: left
    /// 0, right 10, down 0, up 10 and pianCha 1 accept x and y strictly between -1 and 11.
    /// </summary>
    public static bool PtInRect(float f_PtX,float f_PtY,float left,float right,float up,float down,float pianCha){
        
		return (f_PtX > left - pianCha && f_PtX < right + pianCha && f_PtY > down - pianCha && f_PtY < up + pianCha);
	}
    /// <summary>
    /// Truncates positive values toward zero and maps zero and negative values to -1. Example: 2.9
    /// gives 2 and 0.5 gives 0, but 0 gives -1.
    /// </summary>
    public static int IntConvert(float value)
    {
        if (value > 0)
            return (int)value;
        return -1;
    }
    /// <summary>
    /// Remaps in place: 0 becomes 3, 1 becomes 4, 2 stays 2, 3 becomes 5, 4 becomes 1, 5 becomes 0,
    /// and -1 becomes I_UselessPearl. All other values are left unchanged.
    /// </summary>
    public static void TypeConvert(ref int standard)
    {
        switch (standard)
        {
            case -1:
                standard = I_UselessPearl;
                break;
            case 0:
                standard = 3;
                break;
            case 1:
                standard = 4;
                break;
            case 2:
                standard = 2;
                break;
            case 3:
                standard = 5;
                break;
            case 4:
                standard = 1;
                break;
            case 5:
                standard = 0;
                break;
        }
    }
    /// <summary>
    /// Reverses TypeConvert for 0 to 5; for example, 3 goes back to 0 and 5 goes back to 3.
    /// I_UselessPearl and other values are left unchanged.
    /// </summary>
    public static void TypeConvert2(ref int unStandard)
    {
        switch (unStandard)
        {
            case 0:
                unStandard = 5;
                break;
            case 1:
                unStandard = 4;
                break;
            case 2:
                unStandard = 2;
                break;
            case 3:
                unStandard = 0;
                break;
            case 4:
                unStandard = 1;
                break;
            case 5:
                unStandard = 3;
                break;
        }
    }
    /// <summary>
    /// Only ASCII letters count; digits and accented or other letters return false.
    /// </summary>
    public bool IsEnglish(char c)
    {
        if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'))
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// 讲一个长string，分割成一组添加换行符的TextMesh，并在特定坐标创建出来。
    /// 说明：1.坐标系无所谓世界还是屏幕，只要使用一致就行。
    ///       2.请将位置信息中的Y坐标设置到最上方。
    ///       3.边界值是文字框的左坐标，加上文字框的宽。
    /// </summary>
    /// <param name="v3">TextMesh位置信息</param>
    /// <param name="str">String信息</param>
    /// <param name="rightEnd">最右侧边界值</param>
    /// <param name="hangSpace">文字之间的间隔</param>
    /// <returns>返回一个string的TextMesh的组</returns>
    public static List<TextMesh> GetTextMesh(Vector3 v3, string str, float rightEnd, float hangSpace, GameObject prefab_Text)
    {
        // Appends the text to the current line one character at a time and measures it after each
        // one. When the line's right edge passes rightEnd, the last character, or the whole
        // trailing word, moves to a new line below.
        List<TextMesh> list_TextMeshs = new List<TextMesh>();
        string tempStr = string.Empty;
        // Each new line is offset downward from v3 by hangSpace times its index.
        Vector3 tempV3Step = Vector3.down * hangSpace;
        list_TextMeshs.Add(EmptyLoad.CreateObj(prefab_Text, v3, Quaternion.identity).GetComponent<TextMesh>());
        while (str.Length>0)
        {
            tempStr += str[0];
            str = str.Substring(1);
            list_TextMeshs[list_TextMeshs.Count-1].text = tempStr;
            Debug.LogError(" ssgrgesgrges   " + tempStr);

            // Center plus extents gives the top-right corner of the rendered bounds, so x here is
            // the line's right edge.
            Vector3 tempV3 = list_TextMeshs[list_TextMeshs.Count - 1].renderer.bounds.center+(list_TextMeshs[list_TextMeshs.Count-1].renderer.bounds.extents);
            if(tempV3.x>rightEnd)
            {
                #region 为保证美观做出的修改
                string tempStrToAdd = string.Empty;
                // A trailing letter, digit or one of . , ? ! % marks a word that moves down whole
                // rather than being split.
                if ((tempStr[tempStr.Length - 1] >= 'a' && tempStr[tempStr.Length - 1] <= 'z')
                    || (tempStr[tempStr.Length - 1] >= 'A' && tempStr[tempStr.Length - 1] <= 'Z')
                    || (tempStr[tempStr.Length - 1] >= '0' && tempStr[tempStr.Length - 1] <= '9')
                    || tempStr[tempStr.Length - 1] == '.' || tempStr[tempStr.Length - 1] == ',' 
                    || tempStr[tempStr.Length - 1] == '?' || tempStr[tempStr.Length - 1] == '!' 
                    || tempStr[tempStr.Length - 1] == '%')
                {
                    // num counts the characters to move, scanning back until it hits a space or a
                    // character outside the word set; either one stays on the current line.
                    // Example: "hello wor" overflowing at r moves "wor" and leaves "hello ". If
                    // the scan finds no such stop, the whole line moves down.
                    int num = 1;
                    char standardChar = ' ';
                    bool bo1 = false;
                    while (!bo1)
                    {
                        if (tempStr.Length > num)
                        {
                            num++;
                            if (tempStr[tempStr.Length - num] == standardChar)
                            {
                                num--;
                                bo1 = true;
                            }
                            else if (tempStr[tempStr.Length - num] < 'a' || tempStr[tempStr.Length - num] > 'z')
                            {
                                if (tempStr[tempStr.Length - num] < 'A' || tempStr[tempStr.Length - num] > 'Z')
                                {
                                    if (tempStr[tempStr.Length - num] < '0' || tempStr[tempStr.Length - num] > '9')
                                    {
                                        if (tempStr[tempStr.Length - num] != '.' && tempStr[tempStr.Length - num] != ',' && tempStr[tempStr.Length - num] != '?' && tempStr[tempStr.Length - num] != '!' && tempStr[tempStr.Length - num] != '%')
                                        {
                                            num--;
                                            bo1 = true;
                                        }
                                    }
                                }
                            }
                            
                        }
                        else
                        {
                            bo1 = true;
                        }
                    }
                    tempStrToAdd = string.Empty + tempStr.Substring(tempStr.Length - num, num);
                    tempStr = tempStr.Substring(0, tempStr.Length - num);
                    list_TextMeshs[list_TextMeshs.Count - 1].text = tempStr;
                    tempStr = tempStrToAdd;
                }
                else
                {
                    // Any other trailing character moves down alone.
                    tempStrToAdd = string.Empty + tempStr[tempStr.Length - 1];
                    tempStr = tempStr.Substring(0, tempStr.Length - 1);
                    list_TextMeshs[list_TextMeshs.Count - 1].text = tempStr;
                    tempStr = tempStrToAdd;
                }
                #endregion
                // The new line's index sets its vertical offset. The moved text starts that line
                // and is not measured again until the next character is added.
                int x1 = list_TextMeshs.Count;
                list_TextMeshs.Add(EmptyLoad.CreateObj(prefab_Text, v3 + x1 * tempV3Step, Quaternion.identity).GetComponent<TextMesh>());
                list_TextMeshs[list_TextMeshs.Count - 1].text = tempStrToAdd;
            }
        }

        return list_TextMeshs;
    }
}
