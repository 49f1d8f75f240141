/*
 * Drives one cell of the PVP shop scroll list: InitItem first destroys whatever icon the cell
 * held, then fills the name, price, stack count and an icon view under root from a PVPShopItemData
 * record, colouring the price by whether the player can afford it. Because of that clearing step,
 * calling InitItem again on a cell replaces its icon rather than stacking a second one. ClickedBuy
 * reports only the Index property through OnClickItem; the cell itself performs no purchase. Only
 * FivePets items show the used/total purchase counter.
 */
using System;
using UnityEngine;

public class PVPShopItem : TALVENOScrollViewCell
{
    public delegate void onClickItem(int index);

    public PVPShopItem.onClickItem OnClickItem;

    public Transform root;

    public MDSQYText _name;

    public MDSQYText price;

    public EzSpriteText count;

    public MDSQYText buy;

    public GameObject coin;

    public GameObject countRoot;

    public MDSQYText buyCount;

    /// <summary>
    /// Price and purchase-counter colours: white means affordable or still purchasable, red means
    /// not.
    /// </summary>
    private Color red = new Color(0.9f, 0.2f, 0.2f, 1f);

    private Color white = new Color(1f, 1f, 1f, 1f);

    public int Index
    {
        get;
        set;
    }

    private void Start()
    {
        if (this.buy != null)
        {
            this.buy.text = StringsController.GetString(16647);
        }
    }

    private void Update()
    {
    }

    public void InitItem(PVPShopItemData _data)
    {
        // Without a root there is nowhere to parent the icon, so a null root skips the whole
        // refresh, labels included.
        if (_data != null && this.root != null)
        {
            this.DestoryItem();
            string text = string.Empty;
            if (this._name != null)
            {
                this._name.text = _data.name;
            }
            NGUITools.SetActive(this.coin, _data.useCoin);
            if (this.price != null)
            {
                text = StringsController.GetString((!_data.useCoin) ? 16646 : 16648);
                if (!string.IsNullOrEmpty(text))
                {
                    this.price.text = text.Replace("#", _data.price.ToString());
                }
                if (_data.useCoin)
                {
                    // Coin prices compare against the player's coin balance and other prices
                    // against PVP honor; a price equal to the balance still counts as affordable
                    // and stays white.
                    this.price.textColor = ((_data.price <= onApplicationLaunched.playerController.ur_coin) ? this.white : this.red);
                }
                else
                {
                    this.price.textColor = ((_data.price <= PVPDataManager.Instance.baseInfo.honor) ? this.white : this.red);
                }
            }
            // The stack count badge appears only for counts above one, so a single item shows no
            // number.
            NGUITools.SetActive(this.countRoot.gameObject, _data.count > 1);
            if (this.count != null && _data.count > 1)
            {
                this.count.Text = _data.count.ToString();
            }
            if (this.buyCount != null)
            {
                // Hidden for every type first so a cell that last showed a FivePets item does not
                // keep a stale counter; only the FivePets case turns it back on.
                NGUITools.SetActive(this.buyCount.gameObject, false);
            }
            switch (_data.type)
            {
                case EPVPShopType.Pet:
                    // Same split as the purchase panel: one param picks a skill or pet icon by ID
                    // range, and any other count shows the pet-package prefab.
                    if (_data.param.Count == 1)
                    {
                        int num = _data.param[0];
                        if (num > 3000 && num < 5000)
                        {
                            TALVENOSkillView talveNoSkillView = TALVENOSkillView.CreateSkillView();
                            if (talveNoSkillView != null)
                            {
                                talveNoSkillView.iconID = num;
                                talveNoSkillView.transform.parent = this.root;
                                talveNoSkillView.transform.localPosition = Vector3.zero * 1.1f;
                            }
                        }
                        else
                        {
                            TALVENOPetView talveNoPetView = TALVENOPetView.CreatePetView();
                            if (talveNoPetView != null)
                            {
                                talveNoPetView.IconID = num;
                                talveNoPetView.iconActive = true;
                                talveNoPetView.transform.parent = this.root;
                                talveNoPetView.transform.localPosition = Vector3.zero;
                            }
                        }
                    }
                    else
                    {
                        GameObject gameObject = (GameObject) GalbelixLoadPrefab.GetPrefab("RewardItem_PetPackage");
                        if (gameObject != null)
                        {
                            gameObject = (GameObject)UnityEngine.Object.Instantiate(gameObject);
                            if (gameObject != null)
                            {
                                gameObject.transform.parent = this.root;
                                gameObject.transform.localPosition = Vector3.zero;
                            }
                        }
                    }
                    break;

                case EPVPShopType.FivePets:
                    {
                        GameObject gameObject2 = (GameObject)GalbelixLoadPrefab.GetPrefab("RewardItem_PetPackage");
                        if (gameObject2 != null)
                        {
                            gameObject2 = (GameObject)UnityEngine.Object.Instantiate(gameObject2);
                            if (gameObject2 != null)
                            {
                                gameObject2.transform.parent = this.root;
                                gameObject2.transform.localPosition = Vector3.zero;
                            }
                        }
                        this.SetBuyCount(_data.usedCount, _data.totalCount);
                        break;
                    }
                case EPVPShopType.HeLa:
                    {
                        TALVENOPetView talveNoPetView2 = TALVENOPetView.CreatePetView();
                        if (talveNoPetView2 != null)
                        {
                            talveNoPetView2.IconID = _data.param[0];
                            talveNoPetView2.iconActive = true;
                            talveNoPetView2.transform.parent = this.root;
                            talveNoPetView2.transform.localPosition = Vector3.zero;
                        }
                        break;
                    }
            }
        }
    }

    private void SetBuyCount(int used, int totle)
    {
        if (this.buyCount != null)
        {
            // Raising the total to the used count keeps the display from reading over the limit:
            // used 7 of total 5 shows 7/7.
            if (used > totle)
            {
                totle = used;
            }
            NGUITools.SetActive(this.buyCount.gameObject, true);
            this.buyCount.text = used + "/" + totle;
            // Red once the limit is reached, so 2/5 is white while 5/5 is red.
            this.buyCount.textColor = ((totle > used) ? this.white : this.red);
        }
    }

    private void DestoryItem()
    {
        // The child count is read once before the loop, and each pass takes child 0 and detaches
        // it; Destroy only takes effect later in the frame, so without detaching, GetChild(0)
        // would return the same object every pass.
        for (int i = this.root.childCount, j = 0; j < i; j++)
        {
            GameObject gameObject = this.root.GetChild(0).gameObject;
            gameObject.transform.parent = null;
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Forwards only the cell's Index, so the listener must map it back to an item itself.
    /// </summary>
    private void ClickedBuy()
    {
        if (this.OnClickItem != null)
        {
            this.OnClickItem(this.Index);
        }
    }
}
