/*
 * One row of the gem shop. CreateCell instantiates the prefab, then updateUIWithShopCell sets
 * icons, badges, texts and background from one ItemOnSale. The view makes both calls, in that
 * order, for every row it draws.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class QQShopBuyStoneCells : MonoBehaviour
{
  [SerializeField] List<GameObject> list_headIcon;
  [SerializeField] SQYFBXSprite fbxBackground;
  [SerializeField] TALVENOSprite smHotTitle;
  [SerializeField] TALVENOSprite smFristBuy;
  [SerializeField] TALVENOSprite smFristBuyNum;
  [SerializeField] TALVENOSprite smDiscountBg;
  [SerializeField] MDSQYText lab_Content;
  [SerializeField] MDSQYText lab_Discount;
  [SerializeField] MDSQYText lab_Cost;
  [SerializeField] GameObject MovePosObj;
  [SerializeField] GameObject HideObj;
  [SerializeField] GameObject TiemObj;
  [SerializeField] MDSQYText font_time;
  [SerializeField] MDSQYText font_zhekou;
  [SerializeField] MDSQYText font_yuanjia;
  [SerializeField] MDSQYText font_xianjia;

  Vector3 v3_discontBg0_2 = new Vector3(0.825f, 1, 1);

  Color32 color_10 = new Color32(255, 255, 0, 255);
  Color32 color_0_2 = new Color32(255, 187, 0, 255);

	void Start ()
  {
	
	}

  /// <summary>
  /// Every head icon is hidden first, so the cell ends up showing only the icon picked by the
  /// item's type. list_headIcon needs at least two entries.
  /// </summary>
  public void updateUIWithShopCell(ItemOnSale cell)
  {
    foreach (GameObject objec in list_headIcon)
    {
      objec.SetActiveRecursively(false);
    }

    // sts 0 hides the hot badge, and 1 and 2 play different animations. Any other value leaves the
    // badge as the prefab set it.
    if (cell.sts == 0)
    {
      smHotTitle.gameObject.SetActiveRecursively(false);
    }
    else if (cell.sts == 2)
    {
      smHotTitle.gameObject.SetActiveRecursively(true);
      smHotTitle.PlayAnim("EUg54");
    }
    else if (cell.sts == 1)
    {
      smHotTitle.gameObject.SetActiveRecursively(true);
      smHotTitle.PlayAnim("EUg53");
    }
    
    // t == 2 uses icon 0 and mesh 0. t == 1 uses icon 4 when present and mesh 1. Every other type
    // uses icon 1 and mesh 1.
    if (cell.t == 2)
    {
      if (cell.times == 0)
      {
        smFristBuy.PlayAnim("EUg55");
        fbxBackground.SetMeshWithIndex(0);
        list_headIcon[0].SetActiveRecursively(true);
        smFristBuyNum.gameObject.SetActiveRecursively(false);
      }
      else
      {
        TALVENO.LogWarning("error item on sale is not frist times!");
      }
    }
    else if (cell.t == 1)
    {
      if (list_headIcon.Count > 4)
          list_headIcon[4].SetActive(true);
      smFristBuy.gameObject.SetActive(false);
      smFristBuyNum.gameObject.SetActive(false);
      fbxBackground.SetMeshWithIndex(1);
    }
    else
    {
      smFristBuy.PlayAnim("baoshilong");
      // The animation name is the prefix plus cnt; for example, cnt 3 gives "baoshilong3". Both
      // branches below then hide these badges.
      smFristBuyNum.PlayAnim("baoshilong"+cell.cnt);
      if(cell.times == 0 && cell.cnt>0)
      {
        smFristBuy.gameObject.SetActiveRecursively(false);
        smFristBuyNum.gameObject.SetActiveRecursively(false);
      }
      else
      {
        smFristBuy.gameObject.SetActiveRecursively(false);
        smFristBuyNum.gameObject.SetActiveRecursively(false);
      }
      list_headIcon[1].SetActiveRecursively(true);
      fbxBackground.SetMeshWithIndex(1);
    }

    // Later lines replace this text for t == 1 and for reward-offer cells.
    lab_Content.text = cell.stone + " " + StringsController.GetString(1138);

    if (cell.t == 2)
    {
      lab_Discount.text = StringsController.GetString(1136);
      lab_Discount.textColor = color_10;
      smDiscountBg.PlayAnim("EUg58");
      smDiscountBg.transform.localScale = Vector3.one;
      lab_Discount.gameObject.SetActive(false);
      smDiscountBg.gameObject.SetActive(false);

    }
    else if (cell.t == 1)
    {
      lab_Discount.gameObject.SetActive(false);
      smDiscountBg.gameObject.SetActive(false);
      lab_Content.text = StringsController.GetString(1380);
    }
    else
    {
      // For other types, a rate of 0 hides the discount, and a rate below 1 shows it as rate × 100
      // (0.8 shows 80). A rate of 1 or more leaves the badge as the prefab set it.
      if (cell.rate == 0)
      {
        lab_Discount.gameObject.SetActive(false);
        smDiscountBg.gameObject.SetActive(false);
      }
      else
      {
        if (cell.rate < 1)
        {
          lab_Discount.gameObject.SetActive(true);
          smDiscountBg.gameObject.SetActive(true);
          lab_Discount.text = TALVENO.Replace(1137, cell.rate * 100);
          lab_Discount.textColor = color_0_2;
          smDiscountBg.PlayAnim("EUg58");
          smDiscountBg.transform.localScale = v3_discontBg0_2;
        }
      }
    }

    TiemObj.SetActiveRecursively(false);
    // Cost label is string 1140 followed by cell.m.
    lab_Cost.text = StringsController.GetString(1140) + cell.m.ToString();
    if (cell.mIsTapJoy)
    {
      lab_Content.text = StringsController.GetString(2233);
    }
  }


  public void updateUIWithShopCell()
    {

    }

    private void ShowTime()
    {
          
    }
        

	public static QQShopBuyStoneCells CreateCell()
    {
        UnityEngine.Object prefab = PrefabLoader.getPrefab("Pack/XQ/QQShopBuyStoneCells", LoadType.GAMEOBJECT);
        GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
        QQShopBuyStoneCells shopBuyStoneCells = obj.GetComponent<QQShopBuyStoneCells>();
        return shopBuyStoneCells;
    }
}
