/*
 * Keeps one lazily created instance that builds and drives the scrolling auction list. SetParent
 * must be called first, because CreateView parents the list prefab to ParentObj and offsets it
 * from that object's position. CreateView runs once until Reset, adding one AuctionShop row per
 * response entry and keeping AuctionDataList and GoodsList in scroll-index order. A tap opens
 * ShowPetAndBook for that entry and remembers the row, which freshPriceAndName updates after a
 * winning bid.
 */
using System.Collections.Generic;
using UnityEngine;

    public class ShowAuctionShop
    {
        public static ShowAuctionShop me;  
        static ShowAuctionShop()
        {
      	
        }
        public static ShowAuctionShop getInstance()
        {
            if (me == null)
            {
                me = new ShowAuctionShop();
            }
            return me;
        }
        private Vector3 v3_InPosition = new Vector3(0, 0, -0.5f);
        private Vector3 v3_OutPosition = new Vector3(14.5f, 0, -0.5f);

        private bool bCreate = false;
        
        private GameObject ParentObj = null;
        private AuctionShop CurrentGoods;

        private TALVENOScrollView menuList = new TALVENOScrollView();
        private List<AuctionDetail> AuctionDataList = new List<AuctionDetail>();
        private List<AuctionShop> GoodsList = new List<AuctionShop>();
        
        public void SetParent(GameObject obj)
        {
            ParentObj = obj;
        }

        public GameObject GetObj()
        {
            return menuList.gameObject;
        }

        public void CreateView(AuctionListResponse resp)
        {
            if (!bCreate && resp != null && resp.data != null)
            {
                GameObject sObj = (GameObject)MonoBehaviour.Instantiate(TALVENOPart4Controller.Instance.ShopListItem);
                sObj.transform.parent = ParentObj.transform;

                // The scroll view is taken from the first child of the list prefab.
                TALVENOScrollView sList = sObj.transform.GetChild(0).GetComponent<TALVENOScrollView>();
                menuList = sList;
                AuctionDataList.Clear();
                GoodsList.Clear();
                {
                    for (int i = 0; i < resp.data.Length; i++)
                    {
                        AuctionShop Shop = AuctionShop.Create();
                        Shop.Init(resp.data[i]);
                        AuctionDataList.Add(resp.data[i]);
                        menuList.AddScrollItem(Shop.gameObject);
                        Shop.transform.position = menuList.GetPos(i);
                        GoodsList.Add(Shop);
                    }

                    bCreate = true;
                    menuList.ResumeDelegate();
                    menuList.myOnTapDeletate += new TALVENOScrollView.OnTapDelegate(OnBtnClickIndex);
                    menuList.UpdateHeight(true);
                    // The list's holder is placed 14.5 units along x from ParentObj and 0.5 lower
                    // in z.
                    menuList.transform.parent.position = ParentObj.transform.position + v3_OutPosition;
                }
            }
        }
       
        void OnBtnClickIndex(int index)
        {
            CurrentGoods = GoodsList[index];
            ShowPetAndBook sb = ShowPetAndBook.Create(AuctionDataList[index]);
            sb.showView();
        }

        /// <summary>
        /// Relies on OnBtnClickIndex having set CurrentGoods; it writes the local player's name and
        /// the new price into that row.
        /// </summary>
        public void freshPriceAndName(int price)
        {
            CurrentGoods.GetComponent<AuctionShop>().OtherPlayerName.text = onApplicationLaunched.playerController.ur_name + ":";
            CurrentGoods.GetComponent<AuctionShop>().PriceItem.text = price.ToString();
        }

        /// <summary>
        /// Only clears the flag, so the next CreateView builds a new list object.
        /// </summary>
        public void Reset()
        {
            bCreate = false;
        }
    }
