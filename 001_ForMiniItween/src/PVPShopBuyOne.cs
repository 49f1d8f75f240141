/*
 * Fills a single-item purchase panel from a PVPShopItemData record: InitItem writes the name,
 * price and count labels from string-table templates and places an icon view under petPos, chosen
 * by the item type. Start localises the confirm and cancel labels. ClickedBuy reports an index
 * with a quantity of one through OnClicked and then destroys the panel, so a handler must copy
 * anything it needs from the panel during that call.
 */
using System;
public class PVPShopBuyOne : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Receives the item index and the quantity; this panel always passes a quantity of one.
	/// </summary>
	public delegate void onClicked(int index, int count);

	public PVPShopBuyOne.onClicked OnClicked;

	public UnityEngine.Transform petPos;

	public MDSQYText title;

	public MDSQYText price;

	public MDSQYText count;

	public MDSQYText sure;

	public MDSQYText cancel;

	public UnityEngine.GameObject coin;

	private void Start()
	{
		if (this.sure != null)
		{
			this.sure.text = StringsController.GetString(16732);
		}
		if (this.cancel != null)
		{
			this.cancel.text = StringsController.GetString(16733);
		}
	}

	private void Update()
	{
	}

	public void InitItem(PVPShopItemData _data)
	{
		if (_data != null)
		{
			string text = string.Empty;
			if (this.title != null)
			{
				this.title.text = _data.name;
			}
			NGUITools.SetActive(this.coin, _data.useCoin);
			if (this.price != null)
			{
				// The template is picked by currency, and each '#' in it is replaced by the price,
				// so a price of 250 fills every '#' with 250; an empty template leaves the label
				// unchanged.
				text = StringsController.GetString((!_data.useCoin) ? 16646 : 16648);
				if (!string.IsNullOrEmpty(text))
				{
					this.price.text = text.Replace("#", _data.price.ToString());
				}
			}
			if (this.count != null)
			{
				text = StringsController.GetString(16731);
				if (!string.IsNullOrEmpty(text))
				{
					this.count.text = text.Replace("#", _data.count.ToString());
				}
			}
			switch (_data.type)
			{
			case EPVPShopType.Pet:
			{
				// As in the shop's cell, a param count other than one shows the pet-package prefab.
				if (_data.param.Count != 1)
				{
					UnityEngine.GameObject package = (UnityEngine.GameObject)GalbelixLoadPrefab.GetPrefab("RewardItem_PetPackage");
					if (package != null)
					{
						package = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(package);
						package.transform.parent = this.petPos;
						package.transform.localPosition = UnityEngine.Vector3.zero;
						package.transform.localScale = UnityEngine.Vector3.one;
					}
					break;
				}
				// IDs strictly between 3000 and 5000 get a skill icon and every other ID a pet
				// icon, so 3500 shows a skill view while 5000 shows a pet view.
				int num = _data.param[0];
				if (num > 3000 && num < 5000)
				{
					TALVENOSkillView talveNoSkillView = TALVENOSkillView.CreateSkillView();
					if (talveNoSkillView != null)
					{
						talveNoSkillView.iconID = num;
						talveNoSkillView.transform.parent = this.petPos;
						talveNoSkillView.transform.localPosition = UnityEngine.Vector3.zero;
						talveNoSkillView.transform.localScale = UnityEngine.Vector3.one;
					}
				}
				else
				{
					TALVENOPetView talveNoPetView = TALVENOPetView.CreatePetView();
					if (talveNoPetView != null)
					{
						talveNoPetView.IconID = num;
						talveNoPetView.iconActive = true;
						talveNoPetView.transform.parent = this.petPos;
						talveNoPetView.transform.localPosition = UnityEngine.Vector3.zero;
						talveNoPetView.transform.localScale = UnityEngine.Vector3.one;
					}
				}
				break;
			}
			// HeLa reads param[0] with no count check, so its data must carry at least one entry;
			// other types, such as FivePets, place no icon on this panel.
			case EPVPShopType.HeLa:
			{
				TALVENOPetView talveNoPetView2 = TALVENOPetView.CreatePetView();
				if (talveNoPetView2 != null)
				{
					talveNoPetView2.IconID = _data.param[0];
					talveNoPetView2.iconActive = true;
					talveNoPetView2.transform.parent = this.petPos;
					talveNoPetView2.transform.localPosition = UnityEngine.Vector3.zero;
					talveNoPetView2.transform.localScale = UnityEngine.Vector3.one;
				}
				break;
			}
			}
		}
	}

	private void ClickedBuy(int index)
	{
		if (this.OnClicked != null)
		{
			this.OnClicked(index, 1);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
