/*
 * Builds and refreshes a premium shop popup: a sorted, scrolling list of purchasable package cards
 * and a row of spending-step reward panels. OnEnable caches the user data first. It then fills the
 * reward panels' character art, builds the package list through CheckViewPackageItem, and starts a
 * once-per-second poll that shows the panel for the user's current reward step. Cards are
 * instantiated under one grid object, kept in mItemDic, and cached by product id in
 * mPremiumPackageDic, so a rebuild must destroy the grid and clear both caches together, which
 * RefreshPackageItemData does before waiting a frame and rebuilding. Buttons are routed back to
 * OnClick through each card's ClickEventReceiver and told apart by their object name: buy buttons
 * pass the card's product id to the in-app purchase manager, and claim buttons request a reward
 * step once until the poll re-arms them. The grid orders cards with compare, using the group and
 * index that each builder writes into the card's Shop_Sorting_Data.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// 프리미엄 패키지 팝업
public class PremiumPackagePopup : EventManager {
    /// <summary>
    /// Panel that holds the generated grid. Its child named "item" is what RefreshPackageItemData
    /// destroys, and reward step 4 in FirstBuyCheckInvoke moves this panel and enlarges its clip
    /// region.
    /// </summary>
    public GameObject mPackageListPanel = null;
    /// <summary>
    /// Read only when the close button is clicked: when on, closing goes through SeveCloseTime
    /// instead of closing directly.
    /// </summary>
    public UIToggle mCheck = null;
    //
    public GameObject mPremium = null;
    /// <summary>
    /// Template for the four sft_pck package cards. mPremium is the template for partner cards, and
    /// mSlotPremium is the template for the two slot cards.
    /// </summary>
    public GameObject mPackage = null;
    /// <summary>
    /// Template shared by both slot products (sft_pre8_11000 and sft_pre7_27500); the label keys
    /// written into it decide which product it advertises.
    /// </summary>
    public GameObject mSlotPremium = null;
    /// <summary>
    /// Reward step panels. FirstBuyCheckInvoke indexes entries 0 to 3 directly by ud.billingReward,
    /// so the array needs at least four entries once those steps occur. ViewBuyRewardData fills
    /// entries from index 1 using Strings.BILLING_REWARD[i - 1], so that table needs at least
    /// Length - 1 rows.
    /// </summary>
    public GameObject[] mBuyRewards = null;
    /// <summary>
    /// Guard against repeated claim taps. A click sets it to true, and the poll sets it back to
    /// false on each tick while the claim button is still shown, so a second request can go out at
    /// most about once a second until the reward step advances.
    /// </summary>
    private bool mRewardFlag = false;
    // 
    Dictionary<string, GameObject> mItemDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// Card per product id, so that repeated ViewPackageItemData calls update the existing card
    /// instead of adding a duplicate. It must be cleared whenever the grid holding these cards is
    /// destroyed.
    /// </summary>
    Dictionary<string, GameObject> mPremiumPackageDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// User data fetched on every enable. Ownership checks, worker counts, billing totals and the
    /// reward step are all read from it, so it must be set before CheckViewPackageItem or the poll
    /// runs.
    /// </summary>
    private UserData ud;
    //
    private bool mSlotBuyFlag = true;
    //
    void OnEnable() {
        // The fetch comes first because both CheckViewPackageItem and the poll dereference ud
        // right away.
        ud = MonoSingleton<DataInfo>.Instance.getUserData();
        ViewBuyRewardData();
        // An empty product id matches neither slot id, so this takes the general branch:
        // mSlotBuyFlag is decided from ownership and worker counts, and the list is always rebuilt
        // through the coroutine.
        CheckViewPackageItem(string.Empty);
        // Hides every reward panel and starts the repeating poll that reveals the right one.
        CheckFirstBilling();
    }

    void OnDisable() {
        // Stops the repeating poll scheduled by CheckFirstBilling. The next OnEnable schedules it
        // again, so enable and disable cycles do not pile up polls.
        CancelInvoke();
    }

    /// <summary>
    /// Dispatches on the clicked object's name; names not listed here are ignored.
    /// </summary>
    public override void OnClick(GameObject gui) {
        DebugMode.log(gui.name);
        if("close".Equals(gui.name)) {
            // Both paths end in ClosePopUP(false). When the toggle is on, the close goes through
            // SeveCloseTime, which parses the server time first; a time string DateTime.Parse
            // cannot read throws there, and the popup is not closed.
            if(mCheck.value) {
                SeveCloseTime();
            } else {
                MonoSingleton<InGamePopup>.Instance.ClosePopUP(false);
            }
        } else if("get_buy".Equals(gui.name)) {
            // The shared billing type is set to 2 before the purchase call starts.
            StartMain.mBillingType = 2;
            // The product id is taken from the button's parent name. This works because every card
            // is renamed to its product id when instantiated; renaming cards or nesting get_buy
            // one level deeper would send a different id.
            string product_id = gui.transform.parent.name;
            Singleton<BecomeInappManager>.Instance.InappPurchase(product_id);
        } else if("get_first_buy".Equals(gui.name)) {
            // A second tap before the poll re-arms the flag returns here. For example, two taps
            // within the same second produce only one BuyReward(1) call.
            if(mRewardFlag) return;
            mRewardFlag = true;
            // The step number sent is one above the panel index: panel mBuyRewards[0], shown when
            // billingReward is 0, carries get_first_buy, which requests step 1; get_fourth_buy on
            // mBuyRewards[3] requests step 4.
            MonoSingleton<InappRewardManager>.Instance.BuyReward(1);
        } else if("get_second_buy".Equals(gui.name)) {
            if(mRewardFlag) return;
            mRewardFlag = true;
            MonoSingleton<InappRewardManager>.Instance.BuyReward(2);
        } else if("get_third_buy".Equals(gui.name)) {
            if(mRewardFlag) return;
            mRewardFlag = true;
            MonoSingleton<InappRewardManager>.Instance.BuyReward(3);
        } else if("get_fourth_buy".Equals(gui.name)) {
            if(mRewardFlag) return;
            mRewardFlag = true;
            MonoSingleton<InappRewardManager>.Instance.BuyReward(4);
        }
    }

    public void ViewGetFailBar() {
    }
    // 복귀자 보상 상품 표시
    void ViewBuyRewardData() {
        // Starts at 1, so panel 0 never receives character data. Panel i reads row i - 1; for
        // example, with four panels, rows 0, 1 and 2 fill panels 1, 2 and 3.
        for(int i = 1; i < mBuyRewards.Length; i++) {
            // Column 0 is a farmer number and column 1 is an explorer number. Both are parsed with
            // int.Parse, which throws on non-numeric text.
            string[] data = Strings.BILLING_REWARD[i - 1];
            //
            int no = int.Parse(data[0]);
            // The result is used without a null check, so every number in the table must resolve
            // to farmer data.
            FarmerData fd = MonoSingleton<DataManager>.Instance.FindFarmerData(no);
            // The localized format receives the rating as its single argument.
            mBuyRewards[i].transform.FindChild("character1").FindChild("rating").FindChild("Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCRIPT_80"), fd.rating); // {0}
            // The sprite name is "fc_" followed by the farmer number, for example 12 gives
            // "fc_12". MakePixelPerfect then resizes the widget to that sprite's native size.
            mBuyRewards[i].transform.FindChild("character1").GetComponent<UISprite>().spriteName = string.Format("fc_{0}", fd.no);
            mBuyRewards[i].transform.FindChild("character1").GetComponent<UISprite>().MakePixelPerfect();
            // NGUI colour markup: [9cfaf7] colours the localized name and [-] ends the colour, so
            // only the name is tinted, not the prefix.
            mBuyRewards[i].transform.FindChild("character1").FindChild("Label").GetComponent<UILabel>().text = string.Format("{0} [9cfaf7]{1}[-]", Localization.Get("INGAME_SCRIPT_70"), Localization.Get(fd.name)); // 무지개 곰 모닝 이나
            //
            int no2 = int.Parse(data[1]);
            // Same lookup pattern as the farmer above, with no null check on the explorer data.
            ExplorerData ed = MonoSingleton<DataManager>.Instance.FindExplorerData(no2);
            mBuyRewards[i].transform.FindChild("character2").FindChild("rating").FindChild("Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCRIPT_80"), ed.rating); // {0}
            // Explorer art uses the "ec_" prefix in the same way, for example number 7 gives
            // "ec_7".
            mBuyRewards[i].transform.FindChild("character2").GetComponent<UISprite>().spriteName = string.Format("ec_{0}", ed.no);
            mBuyRewards[i].transform.FindChild("character2").GetComponent<UISprite>().MakePixelPerfect();
            // Same two-part label as the farmer, with its own localized prefix key.
            mBuyRewards[i].transform.FindChild("character2").FindChild("Label").GetComponent<UILabel>().text = string.Format("{0} [9cfaf7]{1}[-]", Localization.Get("INGAME_SCRIPT_59"), Localization.Get(ed.name)); // 지구인 윌W
        }
    }

    /// <summary>
    /// Starts from the server time string, adds one day and then strips the time of day. For
    /// example, an afternoon time becomes midnight at the start of the next day.
    /// </summary>
    void SeveCloseTime() {
        DateTime dateTime = DateTime.Parse(StartMain.serverTime);
        DateTime dateTime2 = dateTime.AddDays(1);
        //
        string pTime = dateTime2.ToString("yyyy-MM-dd");
        DateTime dateTime3 = DateTime.Parse(pTime);
        //
        MonoSingleton<InGamePopup>.Instance.ClosePopUP(false);
    }
    // 아이템 생성
    GameObject CreateItemObject(GameObject parentObject, float cellHeight, string keyStr) {
        // Returns the grid parent for a key, creating it only on the first call for that key.
        // Later calls return the cached object and ignore cellHeight.
        GameObject newItem = null;

        // The cache is keyed only by keyStr, so a destroyed grid stays cached until its key is
        // removed, as RefreshPackageItemData does for "Package".
        if(!mItemDic.ContainsKey(keyStr)) {
            // The name "item" is what RefreshPackageItemData looks up with FindChild to find and
            // destroy this grid.
            newItem = new GameObject("item");
            newItem.name = "item";
            // Parented with zero local offset and unit scale so the grid sits exactly at the
            // panel's origin.
            newItem.transform.parent = parentObject.transform;
            newItem.transform.localPosition = new Vector3(0f, 0f, 0f);
            newItem.transform.localScale = new Vector3(1f, 1f, 1f);
            //
            UIGrid uiGrid = newItem.AddComponent<UIGrid>();
            uiGrid.arrangement = UIGrid.Arrangement.Vertical;
            // Fixed 690-wide cells with the caller's height (190 for the package list), stacked
            // vertically and pivoted at the top so the list grows downward.
            uiGrid.cellWidth = 690f;
            uiGrid.cellHeight = cellHeight;
            uiGrid.pivot = UIWidget.Pivot.Top;
            //
            if("Package".Equals(keyStr)) {
                // Only the "Package" grid uses the custom order from compare; a grid under any
                // other key keeps UIGrid's default sorting.
                uiGrid.sorting = UIGrid.Sorting.Custom;
                uiGrid.onCustomSort = compare;
            }
            // Registered only after it is fully configured, so a cached grid always has its sort
            // settings.
            mItemDic.Add(keyStr, newItem);
        } else {
            // Reusing the grid keeps all cards under one parent, so one reposition covers every
            // group.
            newItem = mItemDic[keyStr];
        }
        return newItem;
    }

    /// <summary>
    /// Sets mSlotBuyFlag, which gates whether slot cards may appear, then updates the list. For the
    /// two slot ids, if the limit is met and the product is not owned, the flag is true and the
    /// cards are updated in place. Otherwise the flag is false and the list is fully rebuilt, which
    /// is the only way an existing card disappears.
    /// </summary>
    public void CheckViewPackageItem(string product_id) {
        if("sft_pre8_11000".Equals(product_id)) {
            // sft_pre8_11000 needs both counts below 46. For example, 40 farmers and 50 explorers
            // fails because 50 is not below 46.
            if(ud.userFarmerCount < 46 && ud.userExplorerCount < 46) {
                if(!CheckBuyPremiumPackage(product_id)) {
                    mSlotBuyFlag = true;
                    ViewPackageItemData();
                } else {
                    mSlotBuyFlag = false;
                    StartCoroutine(RefreshPackageItemData());
                }
            } else {
                mSlotBuyFlag = false;
                StartCoroutine(RefreshPackageItemData());
            }
        } else if("sft_pre7_27500".Equals(product_id)) {
            // sft_pre7_27500 uses the lower limit of 41 for both counts.
            if(ud.userFarmerCount < 41 && ud.userExplorerCount < 41) {
                if(!CheckBuyPremiumPackage(product_id)) {
                    mSlotBuyFlag = true;
                    ViewPackageItemData();
                } else {
                    mSlotBuyFlag = false;
                    StartCoroutine(RefreshPackageItemData());
                }
            } else {
                mSlotBuyFlag = false;
                StartCoroutine(RefreshPackageItemData());
            }
        } else {
            // General branch. While sft_pre8_11000 is not owned, the 46 limit applies; once it is
            // owned, the 41 limit applies. For example, 43 farmers with sft_pre8_11000 owned gives
            // false, because 43 is not below 41, so no slot card is shown.
            if(!CheckBuyPremiumPackage("sft_pre8_11000")) {
                if(ud.userFarmerCount < 46 && ud.userExplorerCount < 46) {
                    mSlotBuyFlag = true;
                } else {
                    mSlotBuyFlag = false;
                }
            }// 슬롯 구입 했을때 
            else {
                if(ud.userFarmerCount < 41 && ud.userExplorerCount < 41) {
                    mSlotBuyFlag = true;
                } else {
                    mSlotBuyFlag = false;
                }
            }
            // Every general call rebuilds from scratch, so cards for products bought since the
            // last build are dropped or switched to their owned state.
            StartCoroutine(RefreshPackageItemData());
        }
    }
    // 아이템 갱신
    public IEnumerator RefreshPackageItemData() {
        // When no grid exists yet, as on the first build, the caches are left alone and only the
        // build runs.
        if(mPackageListPanel.transform.FindChild("item") != null) {
            Destroy(mPackageListPanel.transform.FindChild("item").gameObject);
            // Both caches must be cleared along with the destroyed objects; otherwise
            // CreateItemObject and the card lookups would hand back destroyed objects.
            mItemDic.Remove("Package");
            mPremiumPackageDic.Clear();
        }
        // Destroy takes effect later in the frame, so waiting keeps the old "item" grid from
        // sitting beside the new one when FindChild runs on a later refresh.
        yield return new WaitForEndOfFrame();
        ViewPackageItemData();
    }
    // 패키지물품 보여줌
    public void ViewPackageItemData() {
        // Gets or creates the grid, then fills four groups in order: partner cards, slot cards,
        // package group 1 and package group 2. A final reposition lets the custom sort order them.
        GameObject parent = CreateItemObject(mPackageListPanel, 190f, "Package");
        // 파트너 보상
        for(int i = 0; i < Strings.BILLING_GROUP_PREMIUM.Length; i++) {
            string[] arr = Strings.BILLING_GROUP_PREMIUM[i];
            string product_id = arr[0];
            // The price comes from localized text parsed as a float, so that text must be numeric
            // or float.Parse throws.
            float pay = float.Parse(Localization.Get(arr[1]));
            string url = arr[2];
            int type = int.Parse(arr[3]);
            int no = int.Parse(arr[4]);
            int stat = int.Parse(arr[5]);
            //
            bool check = false;
            // Type 1 looks up a farmer and type 2 an explorer, with 2 passed as the second
            // argument. A row with any other type leaves check false, so it counts as not owned
            // and gets an empty icon name.
            if(type == 1) {
                UserFarmerData ufd = MonoSingleton<DataManager>.Instance.FindUserFarmerData(no, 2);
                if(ufd != null) {
                    check = true;
                }
            } else if(type == 2) {
                UserExplorerData ued = MonoSingleton<DataManager>.Instance.FindUserExplorerData(no, 2);
                if(ued != null) {
                    check = true;
                }
            }
            // 없을때
            if(!check) {
                string dalinTex = string.Empty;
                // The icon depends only on type; for other types it stays an empty string.
                if(type == 1) dalinTex = "24_4_bg_package_img_icon1";
                else if(type == 2) dalinTex = "24_4_bg_package_img_icon2";
                //
                GameObject pItem;
                // An existing card for this product id is reused, so a repeated call only rewrites
                // its contents.
                if(!mPremiumPackageDic.ContainsKey(product_id)) {
                    pItem = (GameObject)Instantiate(mPremium);
                    pItem.name = product_id;
                    pItem.transform.parent = parent.transform;
                    pItem.transform.localPosition = new Vector3(0f, 0f, 0f);
                    pItem.transform.localScale = new Vector3(1f, 1f, 1f);
                    //
                    mPremiumPackageDic.Add(product_id, pItem);
                } else {
                    pItem = mPremiumPackageDic[product_id];
                }
                //	
                pItem.transform.FindChild("icon").GetComponent<UISprite>().spriteName = dalinTex;
                // Number sprite suffix is the row index plus one, so row 0 shows suffix 1.
                pItem.transform.FindChild("number").GetComponent<UISprite>().spriteName = string.Format("24_4_bg_package2_no{0}", (i + 1));
                pItem.transform.FindChild("character").GetComponent<UISprite>().spriteName = url;
                pItem.transform.FindChild("character").GetComponent<UISprite>().MakePixelPerfect();
                //	
                AlienWorkerData awi = MonoSingleton<DataManager>.Instance.FindAlienWorkerData(no, type);
                // The localized format receives the worker's localized name and the stat with N0
                // grouping, for example 1500 becomes "1,500" in a culture that groups with commas.
                pItem.transform.FindChild("Label_1").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCRIPT_78"), Localization.Get(awi.name), stat.ToString("N0")); // {0} {1} 스탯 추가
                pItem.transform.FindChild("get_buy").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(pay)); // 구입가격:{0}원	
                //
                pItem.transform.FindChild("get_buy").gameObject.SetActive(true);
                pItem.transform.FindChild("get_fail").gameObject.SetActive(false);
                pItem.transform.FindChild("get_buy").GetComponent<ClickEventReceiver>().Reciver = gameObject;
                // Stops after the first missing worker, so at most one partner card is built per
                // call.
                break;
            }
        }
        // 슬롯확장
        for(int i = 0; i < Strings.BILLING_GROUP_SLOT_PACKAGE.Length; i++) {
            string[] arr = Strings.BILLING_GROUP_SLOT_PACKAGE[i];
            string product_id = arr[0];
            // Once the sft_pre8_11000 card is built, the break ends the loop, so rows after it in
            // the table are not considered.
            if("sft_pre8_11000".Equals(product_id)) {
                if(mSlotBuyFlag && !CheckBuyPremiumPackage(product_id)) {
                    // 생성
                    GameObject pItem;
                    if(!mPremiumPackageDic.ContainsKey(product_id)) {
                        pItem = (GameObject)Instantiate(mSlotPremium);
                        pItem.name = product_id;
                        pItem.transform.parent = parent.transform;
                        pItem.transform.localPosition = new Vector3(0f, 0f, 0f);
                        pItem.transform.localScale = new Vector3(1f, 1f, 1f);
                        //
                        mPremiumPackageDic.Add(product_id, pItem);
                    } else {
                        pItem = mPremiumPackageDic[product_id];
                    }

                    // 구입가격
                    float pay = float.Parse(Localization.Get(arr[1]));
                    //
                    pItem.transform.FindChild("Label_1").GetComponent<UILabel>().text = Localization.Get("INGAME_SCENE_174"); // 드림파밍 클럽 대구에서 지내본 본
                    pItem.transform.FindChild("Label_2").GetComponent<UILabel>().text = Localization.Get("INGAME_SCENE_175"); // 방!
                    pItem.transform.FindChild("Label_3").GetComponent<UILabel>().text = Localization.Get("INGAME_SCENE_176"); // 기존에 보유하시던 슬롯은 모두 사라질
                    pItem.transform.FindChild("Label_4").GetComponent<UILabel>().text = Localization.Get("INGAME_SCENE_177"); // 안내
                    pItem.transform.FindChild("get_buy").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(pay)); // 구입가격:{0}원
                    // 무료이니 갯숫 안보여줌
                    pItem.transform.FindChild("get_buy").FindChild("count").gameObject.SetActive(false);
                    // Routes the buy click to OnClick, where the parent card's name supplies the
                    // product id.
                    pItem.transform.FindChild("get_buy").GetComponent<ClickEventReceiver>().Reciver = gameObject;
                    // 소트용
                    pItem.GetComponent<Shop_Sorting_Data>().SetData(2, i);
                    break;
                }
            } else if("sft_pre7_27500".Equals(product_id)) {
                // Same gate as the card above, with no break, so the loop continues to any later
                // rows.
                if(mSlotBuyFlag && !CheckBuyPremiumPackage(product_id)) {
                    // 생성
                    GameObject pItem;
                    if(!mPremiumPackageDic.ContainsKey(product_id)) {
                        pItem = (GameObject)Instantiate(mSlotPremium);
                        pItem.name = product_id;
                        pItem.transform.parent = parent.transform;
                        pItem.transform.localPosition = new Vector3(0f, 0f, 0f);
                        pItem.transform.localScale = new Vector3(1f, 1f, 1f);
                        //
                        mPremiumPackageDic.Add(product_id, pItem);
                    } else {
                        pItem = mPremiumPackageDic[product_id];
                    }

                    // 구입가격
                    float pay = float.Parse(Localization.Get(arr[1]));
                    //
                    pItem.transform.FindChild("Label_1").GetComponent<UILabel>().text = Localization.Get("INGAME_SCENE_164"); // 드림파밍 클럽 대구에서 지내본,
                    pItem.transform.FindChild("Label_2").GetComponent<UILabel>().text = Localization.Get("INGAME_SCENE_165"); // 방!
                    pItem.transform.FindChild("Label_3").GetComponent<UILabel>().text = Localization.Get("INGAME_SCENE_166"); // 기존에 보유하시던 슬롯은 모두 사라질
                    pItem.transform.FindChild("Label_4").GetComponent<UILabel>().text = Localization.Get("INGAME_SCENE_167"); // 안내
                    pItem.transform.FindChild("get_buy").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(pay)); // 구입가격:{0}원
                    // 무료이니 갯숫 안보여줌
                    pItem.transform.FindChild("get_buy").FindChild("count").gameObject.SetActive(false);
                    pItem.transform.FindChild("get_buy").GetComponent<ClickEventReceiver>().Reciver = gameObject;
                    // 소트용
                    pItem.GetComponent<Shop_Sorting_Data>().SetData(2, i);
                }
            }
        }
        // 패키지-1
        for(int i = 0; i < Strings.BILLING_GROUP_PACKAGE_1.Length; i++) {
            string[] arr = Strings.BILLING_GROUP_PACKAGE_1[i];
            string product_id = arr[0];
            // If sft_pck1_55000 is owned, its row is skipped and the loop continues, so a later
            // sft_pck3_110000 row is still reached.
            if("sft_pck1_55000".Equals(product_id)) {
                if(!CheckBuyPremiumPackage(product_id)) {
                    // 구입가격
                    float pay = float.Parse(Localization.Get(arr[1]));
                    //
                    int no = int.Parse(arr[3]);
                    int type = int.Parse(arr[4]);
                    int count = int.Parse(arr[5]);
                    int count2 = int.Parse(arr[6]);
                    // 생성
                    GameObject pItem;
                    if(!mPremiumPackageDic.ContainsKey(product_id)) {
                        pItem = (GameObject)Instantiate(mPackage);
                        pItem.name = product_id;
                        pItem.transform.parent = parent.transform;
                        pItem.transform.localPosition = new Vector3(0f, 0f, 0f);
                        pItem.transform.localScale = new Vector3(1f, 1f, 1f);
                        //
                        mPremiumPackageDic.Add(product_id, pItem);
                    } else {
                        pItem = mPremiumPackageDic[product_id];
                    }
                    //
                    if(i == 0) {
                        pItem.transform.FindChild("star").gameObject.SetActive(false);
                    } else {
                        pItem.transform.FindChild("star").gameObject.SetActive(true);
                    }
                    // The background sprite comes from the ResourceManager's "PackageBg" set,
                    // named by column 2, and is then resized to its native size.
                    pItem.GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("PackageBg", arr[2]);
                    pItem.GetComponent<UI2DSprite>().MakePixelPerfect();
                    // The title sprite name comes from a localized format filled with a
                    // per-product number: 3 for sft_pck1_55000, 5 for sft_pck3_110000, 4 for
                    // sft_pck2_55000 and 6 for sft_pck4_110000.
                    pItem.transform.FindChild("title").GetComponent<UISprite>().spriteName = string.Format(Localization.Get("IMAGE_14"), 3);
                    pItem.transform.FindChild("title").GetComponent<UISprite>().MakePixelPerfect();
                    //
                    RareCropMineralData rmt = MonoSingleton<DataManager>.Instance.FindRareCropMineralData(no, type);
                    pItem.transform.FindChild("item_1_name_Label").GetComponent<UILabel>().text = Localization.Get(rmt.name);
                    // Each count is N0-formatted and followed by a localized unit. Only the first
                    // item gets a name here; the second item's label keeps the template's name.
                    pItem.transform.FindChild("item_1_name_Label").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}{1}", count.ToString("N0"), Localization.Get("INGAME_SCRIPT_68")); // {0}개	
                    pItem.transform.FindChild("item_2_name_Label").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}{1}", count2.ToString("N0"), Localization.Get("INGAME_SCRIPT_68")); // {0}개
                    pItem.transform.FindChild("get_buy").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(pay)); // 구입가격:{0}원	
                    // 소트용
                    pItem.GetComponent<Shop_Sorting_Data>().SetData(3, i);
                    //
                    pItem.transform.FindChild("get_buy").gameObject.SetActive(true);
                    pItem.transform.FindChild("get_fail").gameObject.SetActive(false);
                    pItem.transform.FindChild("get_buy").GetComponent<ClickEventReceiver>().Reciver = gameObject;
                    // Once built, this card ends the group's loop, so later rows in the table are
                    // skipped.
                    break;
                }
            } else if("sft_pck3_110000".Equals(product_id)) {
                // 구입가격
                float pay = float.Parse(Localization.Get(arr[1]));
                //
                int no = int.Parse(arr[3]);
                int type = int.Parse(arr[4]);
                int count = int.Parse(arr[5]);
                int count2 = int.Parse(arr[6]);
                // 생성
                GameObject pItem;
                if(!mPremiumPackageDic.ContainsKey(product_id)) {
                    pItem = (GameObject)Instantiate(mPackage);
                    pItem.name = product_id;
                    pItem.transform.parent = parent.transform;
                    pItem.transform.localPosition = new Vector3(0f, 0f, 0f);
                    pItem.transform.localScale = new Vector3(1f, 1f, 1f);
                    //
                    mPremiumPackageDic.Add(product_id, pItem);
                } else {
                    pItem = mPremiumPackageDic[product_id];
                }
                //
                if(i == 0) {
                    pItem.transform.FindChild("star").gameObject.SetActive(false);
                } else {
                    pItem.transform.FindChild("star").gameObject.SetActive(true);
                }
                pItem.GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("PackageBg", arr[2]);
                pItem.GetComponent<UI2DSprite>().MakePixelPerfect();
                pItem.transform.FindChild("title").GetComponent<UISprite>().spriteName = string.Format(Localization.Get("IMAGE_14"), 5);
                pItem.transform.FindChild("title").GetComponent<UISprite>().MakePixelPerfect();
                //
                RareCropMineralData rmt = MonoSingleton<DataManager>.Instance.FindRareCropMineralData(no, type);
                pItem.transform.FindChild("item_1_name_Label").GetComponent<UILabel>().text = Localization.Get(rmt.name);
                pItem.transform.FindChild("item_1_name_Label").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}{1}", count.ToString("N0"), Localization.Get("INGAME_SCRIPT_68")); // {0}개
                pItem.transform.FindChild("item_2_name_Label").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}{1}", count2.ToString("N0"), Localization.Get("INGAME_SCRIPT_68")); // {0}개
                pItem.transform.FindChild("get_buy").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(pay)); // 구입가격:{0}원	
                // Ownership only changes which button is shown. In the owned branch the receiver
                // is not reassigned, and the hidden buy button cannot be clicked.
                if(CheckBuyPremiumPackage(product_id)) {
                    pItem.transform.FindChild("get_buy").gameObject.SetActive(false);
                    pItem.transform.FindChild("get_fail").gameObject.SetActive(true);
                } else {
                    pItem.transform.FindChild("get_buy").gameObject.SetActive(true);
                    pItem.transform.FindChild("get_fail").gameObject.SetActive(false);
                    pItem.transform.FindChild("get_buy").GetComponent<ClickEventReceiver>().Reciver = gameObject;
                }
                // 소트용
                pItem.GetComponent<Shop_Sorting_Data>().SetData(3, i);
            }
        }
        // 패키지-2
        for(int i = 0; i < Strings.BILLING_GROUP_PACKAGE_2.Length; i++) {
            string[] arr = Strings.BILLING_GROUP_PACKAGE_2[i];
            string product_id = arr[0];
            if("sft_pck2_55000".Equals(product_id)) {
                if(!CheckBuyPremiumPackage(product_id)) {
                    // 구입가격
                    float pay = float.Parse(Localization.Get(arr[1]));
                    //
                    int no = int.Parse(arr[3]);
                    int type = int.Parse(arr[4]);
                    int count = int.Parse(arr[5]);
                    int count2 = int.Parse(arr[6]);
                    // 생성
                    GameObject pItem;
                    if(!mPremiumPackageDic.ContainsKey(product_id)) {
                        pItem = (GameObject)Instantiate(mPackage);
                        pItem.name = product_id;
                        pItem.transform.parent = parent.transform;
                        pItem.transform.localPosition = new Vector3(0f, 0f, 0f);
                        pItem.transform.localScale = new Vector3(1f, 1f, 1f);
                        //
                        mPremiumPackageDic.Add(product_id, pItem);
                    } else {
                        pItem = mPremiumPackageDic[product_id];
                    }
                    //
                    if(i == 0) {
                        pItem.transform.FindChild("star").gameObject.SetActive(false);
                    } else {
                        pItem.transform.FindChild("star").gameObject.SetActive(true);
                    }
                    pItem.GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("PackageBg", arr[2]);
                    pItem.GetComponent<UI2DSprite>().MakePixelPerfect();
                    // Title number 4 for this product.
                    pItem.transform.FindChild("title").GetComponent<UISprite>().spriteName = string.Format(Localization.Get("IMAGE_14"), 4);
                    pItem.transform.FindChild("title").GetComponent<UISprite>().MakePixelPerfect();
                    //
                    RareCropMineralData rmt = MonoSingleton<DataManager>.Instance.FindRareCropMineralData(no, type);
                    pItem.transform.FindChild("item_1_name_Label").GetComponent<UILabel>().text = Localization.Get(rmt.name);
                    pItem.transform.FindChild("item_1_name_Label").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}{1}", count.ToString("N0"), Localization.Get("INGAME_SCRIPT_68")); // {0}개
                    pItem.transform.FindChild("item_2_name_Label").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}{1}", count2.ToString("N0"), Localization.Get("INGAME_SCRIPT_68")); // {0}개
                    pItem.transform.FindChild("get_buy").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(pay)); // 구입가격:{0}원	
                    pItem.transform.FindChild("get_buy").gameObject.SetActive(true);
                    pItem.transform.FindChild("get_fail").gameObject.SetActive(false);
                    pItem.transform.FindChild("get_buy").GetComponent<ClickEventReceiver>().Reciver = gameObject;
                    // 소트용
                    pItem.GetComponent<Shop_Sorting_Data>().SetData(4, i);
                    // Ends the loop, so later rows in this table are skipped once this card is
                    // built.
                    break;
                }
            } else if("sft_pck4_110000".Equals(product_id)) {
                // 구입가격
                float pay = float.Parse(Localization.Get(arr[1]));
                //
                int no = int.Parse(arr[3]);
                int type = int.Parse(arr[4]);
                int count = int.Parse(arr[5]);
                int count2 = int.Parse(arr[6]);
                // 생성
                GameObject pItem;
                if(!mPremiumPackageDic.ContainsKey(product_id)) {
                    pItem = (GameObject)Instantiate(mPackage);
                    pItem.name = product_id;
                    pItem.transform.parent = parent.transform;
                    pItem.transform.localPosition = new Vector3(0f, 0f, 0f);
                    pItem.transform.localScale = new Vector3(1f, 1f, 1f);
                    //
                    mPremiumPackageDic.Add(product_id, pItem);
                } else {
                    pItem = mPremiumPackageDic[product_id];
                }
                //
                if(i == 0) {
                    pItem.transform.FindChild("star").gameObject.SetActive(false);
                } else {
                    pItem.transform.FindChild("star").gameObject.SetActive(true);
                }
                pItem.GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("PackageBg", arr[2]);
                pItem.GetComponent<UI2DSprite>().MakePixelPerfect();
                // Title number 6 for this product.
                pItem.transform.FindChild("title").GetComponent<UISprite>().spriteName = string.Format(Localization.Get("IMAGE_14"), 6);
                pItem.transform.FindChild("title").GetComponent<UISprite>().MakePixelPerfect();
                //
                RareCropMineralData rmt = MonoSingleton<DataManager>.Instance.FindRareCropMineralData(no, type);
                pItem.transform.FindChild("item_1_name_Label").GetComponent<UILabel>().text = Localization.Get(rmt.name);
                pItem.transform.FindChild("item_1_name_Label").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}{1}", count.ToString("N0"), Localization.Get("INGAME_SCRIPT_68")); // {0}개
                pItem.transform.FindChild("item_2_name_Label").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}{1}", count2.ToString("N0"), Localization.Get("INGAME_SCRIPT_68")); // {0}개
                pItem.transform.FindChild("get_buy").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(pay)); // 구입가격:{0}원
                // When owned, the failed state replaces the buy button and the receiver is left as
                // the template had it.
                if(CheckBuyPremiumPackage(product_id)) {
                    pItem.transform.FindChild("get_buy").gameObject.SetActive(false);
                    pItem.transform.FindChild("get_fail").gameObject.SetActive(true);
                } else {
                    pItem.transform.FindChild("get_buy").gameObject.SetActive(true);
                    pItem.transform.FindChild("get_fail").gameObject.SetActive(false);
                    pItem.transform.FindChild("get_buy").GetComponent<ClickEventReceiver>().Reciver = gameObject;
                }
                // 소트용
                pItem.GetComponent<Shop_Sorting_Data>().SetData(4, i);
            }
        }
        // 
        if(parent != null) parent.GetComponent<UIGrid>().repositionNow = true;
    }
    // 패키지물품 보여줌 - TEST
    public void ViewPackageItemDataTest() {
        // Same card building as ViewPackageItemData with fewer stops. The partner loop has no
        // break and builds a card for every missing worker, each tagged with group 1. The
        // sft_pre8_11000 slot card and the sft_pck1_55000 and sft_pck2_55000 cards do not end
        // their loops either.
        GameObject parent = CreateItemObject(mPackageListPanel, 190f, "Package");
        // 파트너 보상
        for(int i = 0; i < Strings.BILLING_GROUP_PREMIUM.Length; i++) {
            string[] arr = Strings.BILLING_GROUP_PREMIUM[i];
            string product_id = arr[0];
            float pay = float.Parse(Localization.Get(arr[1]));
            string url = arr[2];
            int type = int.Parse(arr[3]);
            int no = int.Parse(arr[4]);
            int stat = int.Parse(arr[5]);
            //
            bool check = false;
            if(type == 1) {
                UserFarmerData ufd = MonoSingleton<DataManager>.Instance.FindUserFarmerData(no, 2);
                if(ufd != null) {
                    check = true;
                }
            } else if(type == 2) {
                UserExplorerData ued = MonoSingleton<DataManager>.Instance.FindUserExplorerData(no, 2);
                if(ued != null) {
                    check = true;
                }
            }
            // 없을때
            if(!check) {
                string dalinTex = string.Empty;
                if(type == 1) dalinTex = "24_4_bg_package_img_icon1";
                else if(type == 2) dalinTex = "24_4_bg_package_img_icon2";
                //
                GameObject pItem;
                if(!mPremiumPackageDic.ContainsKey(product_id)) {
                    pItem = (GameObject)Instantiate(mPremium);
                    pItem.name = product_id;
                    pItem.transform.parent = parent.transform;
                    pItem.transform.localPosition = new Vector3(0f, 0f, 0f);
                    pItem.transform.localScale = new Vector3(1f, 1f, 1f);
                    //
                    mPremiumPackageDic.Add(product_id, pItem);
                } else {
                    pItem = mPremiumPackageDic[product_id];
                }
                //	
                pItem.transform.FindChild("icon").GetComponent<UISprite>().spriteName = dalinTex;
                pItem.transform.FindChild("number").GetComponent<UISprite>().spriteName = string.Format("24_4_bg_package2_no{0}", (i + 1));
                pItem.transform.FindChild("character").GetComponent<UISprite>().spriteName = url;
                pItem.transform.FindChild("character").GetComponent<UISprite>().MakePixelPerfect();
                //	
                AlienWorkerData awi = MonoSingleton<DataManager>.Instance.FindAlienWorkerData(no, type);
                pItem.transform.FindChild("Label_1").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCRIPT_78"), Localization.Get(awi.name), stat.ToString("N0")); // {0} {1} 스탯 추가
                pItem.transform.FindChild("get_buy").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(pay)); // 구입가격:{0}원	
                // 소트용
                pItem.GetComponent<Shop_Sorting_Data>().SetData(1, i);
                //
                pItem.transform.FindChild("get_buy").gameObject.SetActive(true);
                pItem.transform.FindChild("get_fail").gameObject.SetActive(false);
                pItem.transform.FindChild("get_buy").GetComponent<ClickEventReceiver>().Reciver = gameObject;
            }
        }
        // 슬롯확장
        for(int i = 0; i < Strings.BILLING_GROUP_SLOT_PACKAGE.Length; i++) {
            string[] arr = Strings.BILLING_GROUP_SLOT_PACKAGE[i];
            string product_id = arr[0];
            if("sft_pre8_11000".Equals(product_id)) {
                // With no break after this card, a later sft_pre7_27500 row in the table can also
                // produce a card.
                if(mSlotBuyFlag && !CheckBuyPremiumPackage(product_id)) {
                    // 생성
                    GameObject pItem;
                    if(!mPremiumPackageDic.ContainsKey(product_id)) {
                        pItem = (GameObject)Instantiate(mSlotPremium);
                        pItem.name = product_id;
                        pItem.transform.parent = parent.transform;
                        pItem.transform.localPosition = new Vector3(0f, 0f, 0f);
                        pItem.transform.localScale = new Vector3(1f, 1f, 1f);
                        //
                        mPremiumPackageDic.Add(product_id, pItem);
                    } else {
                        pItem = mPremiumPackageDic[product_id];
                    }

                    // 구입가격
                    float pay = float.Parse(Localization.Get(arr[1]));
                    //
                    pItem.transform.FindChild("Label_1").GetComponent<UILabel>().text = Localization.Get("INGAME_SCENE_174"); // 드림파밍 클럽 대구에서 지내본 본
                    pItem.transform.FindChild("Label_2").GetComponent<UILabel>().text = Localization.Get("INGAME_SCENE_175"); // 방!
                    pItem.transform.FindChild("Label_3").GetComponent<UILabel>().text = Localization.Get("INGAME_SCENE_176"); // 기존에 보유하시던 슬롯은 모두 사라질
                    pItem.transform.FindChild("Label_4").GetComponent<UILabel>().text = Localization.Get("INGAME_SCENE_177"); // 안내
                    pItem.transform.FindChild("get_buy").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(pay)); // 구입가격:{0}원
                    // 무료이니 갯숫 안보여줌
                    pItem.transform.FindChild("get_buy").FindChild("count").gameObject.SetActive(false);
                    pItem.transform.FindChild("get_buy").GetComponent<ClickEventReceiver>().Reciver = gameObject;
                    // 소트용
                    pItem.GetComponent<Shop_Sorting_Data>().SetData(2, i);
                }
            } else if("sft_pre7_27500".Equals(product_id)) {
                if(mSlotBuyFlag && !CheckBuyPremiumPackage(product_id)) {
                    // 생성
                    GameObject pItem;
                    if(!mPremiumPackageDic.ContainsKey(product_id)) {
                        pItem = (GameObject)Instantiate(mSlotPremium);
                        pItem.name = product_id;
                        pItem.transform.parent = parent.transform;
                        pItem.transform.localPosition = new Vector3(0f, 0f, 0f);
                        pItem.transform.localScale = new Vector3(1f, 1f, 1f);
                        //
                        mPremiumPackageDic.Add(product_id, pItem);
                    } else {
                        pItem = mPremiumPackageDic[product_id];
                    }

                    // 구입가격
                    float pay = float.Parse(Localization.Get(arr[1]));
                    //
                    pItem.transform.FindChild("Label_1").GetComponent<UILabel>().text = Localization.Get("INGAME_SCENE_164"); // 드림파밍 클럽 대구에서 지내본,
                    pItem.transform.FindChild("Label_2").GetComponent<UILabel>().text = Localization.Get("INGAME_SCENE_165"); // 방!
                    pItem.transform.FindChild("Label_3").GetComponent<UILabel>().text = Localization.Get("INGAME_SCENE_166"); // 기존에 보유하시던 슬롯은 모두 사라질
                    pItem.transform.FindChild("Label_4").GetComponent<UILabel>().text = Localization.Get("INGAME_SCENE_167"); // 안내
                    pItem.transform.FindChild("get_buy").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(pay)); // 구입가격:{0}원
                    // 무료이니 갯숫 안보여줌
                    pItem.transform.FindChild("get_buy").FindChild("count").gameObject.SetActive(false);
                    pItem.transform.FindChild("get_buy").GetComponent<ClickEventReceiver>().Reciver = gameObject;
                    // 소트용
                    pItem.GetComponent<Shop_Sorting_Data>().SetData(2, i);
                }
            }
        }
        // 패키지-1
        for(int i = 0; i < Strings.BILLING_GROUP_PACKAGE_1.Length; i++) {
            string[] arr = Strings.BILLING_GROUP_PACKAGE_1[i];
            string product_id = arr[0];
            if("sft_pck1_55000".Equals(product_id)) {
                // No break here, so a later sft_pck3_110000 row is still processed after this card
                // is built.
                if(!CheckBuyPremiumPackage(product_id)) {
                    // 구입가격
                    float pay = float.Parse(Localization.Get(arr[1]));
                    //
                    int no = int.Parse(arr[3]);
                    int type = int.Parse(arr[4]);
                    int count = int.Parse(arr[5]);
                    int count2 = int.Parse(arr[6]);
                    // 생성
                    GameObject pItem;
                    if(!mPremiumPackageDic.ContainsKey(product_id)) {
                        pItem = (GameObject)Instantiate(mPackage);
                        pItem.name = product_id;
                        pItem.transform.parent = parent.transform;
                        pItem.transform.localPosition = new Vector3(0f, 0f, 0f);
                        pItem.transform.localScale = new Vector3(1f, 1f, 1f);
                        //
                        mPremiumPackageDic.Add(product_id, pItem);
                    } else {
                        pItem = mPremiumPackageDic[product_id];
                    }
                    //
                    if(i == 0) {
                        pItem.transform.FindChild("star").gameObject.SetActive(false);
                    } else {
                        pItem.transform.FindChild("star").gameObject.SetActive(true);
                    }
                    pItem.GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("PackageBg", arr[2]);
                    pItem.GetComponent<UI2DSprite>().MakePixelPerfect();
                    pItem.transform.FindChild("title").GetComponent<UISprite>().spriteName = string.Format(Localization.Get("IMAGE_14"), 3);
                    pItem.transform.FindChild("title").GetComponent<UISprite>().MakePixelPerfect();
                    //
                    RareCropMineralData rmt = MonoSingleton<DataManager>.Instance.FindRareCropMineralData(no, type);
                    pItem.transform.FindChild("item_1_name_Label").GetComponent<UILabel>().text = Localization.Get(rmt.name);
                    pItem.transform.FindChild("item_1_name_Label").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}{1}", count.ToString("N0"), Localization.Get("INGAME_SCRIPT_68")); // {0}개	
                    pItem.transform.FindChild("item_2_name_Label").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}{1}", count2.ToString("N0"), Localization.Get("INGAME_SCRIPT_68")); // {0}개
                    pItem.transform.FindChild("get_buy").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(pay)); // 구입가격:{0}원	
                    // 소트용
                    pItem.GetComponent<Shop_Sorting_Data>().SetData(3, i);
                    //
                    pItem.transform.FindChild("get_buy").gameObject.SetActive(true);
                    pItem.transform.FindChild("get_fail").gameObject.SetActive(false);
                    pItem.transform.FindChild("get_buy").GetComponent<ClickEventReceiver>().Reciver = gameObject;
                }
            } else if("sft_pck3_110000".Equals(product_id)) {
                // 구입가격
                float pay = float.Parse(Localization.Get(arr[1]));
                //
                int no = int.Parse(arr[3]);
                int type = int.Parse(arr[4]);
                int count = int.Parse(arr[5]);
                int count2 = int.Parse(arr[6]);
                // 생성
                GameObject pItem;
                if(!mPremiumPackageDic.ContainsKey(product_id)) {
                    pItem = (GameObject)Instantiate(mPackage);
                    pItem.name = product_id;
                    pItem.transform.parent = parent.transform;
                    pItem.transform.localPosition = new Vector3(0f, 0f, 0f);
                    pItem.transform.localScale = new Vector3(1f, 1f, 1f);
                    //
                    mPremiumPackageDic.Add(product_id, pItem);
                } else {
                    pItem = mPremiumPackageDic[product_id];
                }
                //
                if(i == 0) {
                    pItem.transform.FindChild("star").gameObject.SetActive(false);
                } else {
                    pItem.transform.FindChild("star").gameObject.SetActive(true);
                }
                pItem.GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("PackageBg", arr[2]);
                pItem.GetComponent<UI2DSprite>().MakePixelPerfect();
                pItem.transform.FindChild("title").GetComponent<UISprite>().spriteName = string.Format(Localization.Get("IMAGE_14"), 5);
                pItem.transform.FindChild("title").GetComponent<UISprite>().MakePixelPerfect();
                //
                RareCropMineralData rmt = MonoSingleton<DataManager>.Instance.FindRareCropMineralData(no, type);
                pItem.transform.FindChild("item_1_name_Label").GetComponent<UILabel>().text = Localization.Get(rmt.name);
                pItem.transform.FindChild("item_1_name_Label").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}{1}", count.ToString("N0"), Localization.Get("INGAME_SCRIPT_68")); // {0}개
                pItem.transform.FindChild("item_2_name_Label").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}{1}", count2.ToString("N0"), Localization.Get("INGAME_SCRIPT_68")); // {0}개
                pItem.transform.FindChild("get_buy").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(pay)); // 구입가격:{0}원	
                if(CheckBuyPremiumPackage(product_id)) {
                    pItem.transform.FindChild("get_buy").gameObject.SetActive(false);
                    pItem.transform.FindChild("get_fail").gameObject.SetActive(true);
                } else {
                    pItem.transform.FindChild("get_buy").gameObject.SetActive(true);
                    pItem.transform.FindChild("get_fail").gameObject.SetActive(false);
                    pItem.transform.FindChild("get_buy").GetComponent<ClickEventReceiver>().Reciver = gameObject;
                }
                // 소트용
                pItem.GetComponent<Shop_Sorting_Data>().SetData(3, i);
            }
        }
        // 패키지-2
        for(int i = 0; i < Strings.BILLING_GROUP_PACKAGE_2.Length; i++) {
            string[] arr = Strings.BILLING_GROUP_PACKAGE_2[i];
            string product_id = arr[0];
            if("sft_pck2_55000".Equals(product_id)) {
                // No break here either, so every matching row in package group 2 is processed.
                if(!CheckBuyPremiumPackage(product_id)) {
                    // 구입가격
                    float pay = float.Parse(Localization.Get(arr[1]));
                    //
                    int no = int.Parse(arr[3]);
                    int type = int.Parse(arr[4]);
                    int count = int.Parse(arr[5]);
                    int count2 = int.Parse(arr[6]);
                    // 생성
                    GameObject pItem;
                    if(!mPremiumPackageDic.ContainsKey(product_id)) {
                        pItem = (GameObject)Instantiate(mPackage);
                        pItem.name = product_id;
                        pItem.transform.parent = parent.transform;
                        pItem.transform.localPosition = new Vector3(0f, 0f, 0f);
                        pItem.transform.localScale = new Vector3(1f, 1f, 1f);
                        //
                        mPremiumPackageDic.Add(product_id, pItem);
                    } else {
                        pItem = mPremiumPackageDic[product_id];
                    }
                    //
                    if(i == 0) {
                        pItem.transform.FindChild("star").gameObject.SetActive(false);
                    } else {
                        pItem.transform.FindChild("star").gameObject.SetActive(true);
                    }
                    pItem.GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("PackageBg", arr[2]);
                    pItem.GetComponent<UI2DSprite>().MakePixelPerfect();
                    pItem.transform.FindChild("title").GetComponent<UISprite>().spriteName = string.Format(Localization.Get("IMAGE_14"), 4);
                    pItem.transform.FindChild("title").GetComponent<UISprite>().MakePixelPerfect();
                    //
                    RareCropMineralData rmt = MonoSingleton<DataManager>.Instance.FindRareCropMineralData(no, type);
                    pItem.transform.FindChild("item_1_name_Label").GetComponent<UILabel>().text = Localization.Get(rmt.name);
                    pItem.transform.FindChild("item_1_name_Label").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}{1}", count.ToString("N0"), Localization.Get("INGAME_SCRIPT_68")); // {0}개
                    pItem.transform.FindChild("item_2_name_Label").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}{1}", count2.ToString("N0"), Localization.Get("INGAME_SCRIPT_68")); // {0}개
                    pItem.transform.FindChild("get_buy").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(pay)); // 구입가격:{0}원	
                    pItem.transform.FindChild("get_buy").gameObject.SetActive(true);
                    pItem.transform.FindChild("get_fail").gameObject.SetActive(false);
                    pItem.transform.FindChild("get_buy").GetComponent<ClickEventReceiver>().Reciver = gameObject;
                    // 소트용
                    pItem.GetComponent<Shop_Sorting_Data>().SetData(4, i);
                }
            } else if("sft_pck4_110000".Equals(product_id)) {
                // 구입가격
                float pay = float.Parse(Localization.Get(arr[1]));
                //
                int no = int.Parse(arr[3]);
                int type = int.Parse(arr[4]);
                int count = int.Parse(arr[5]);
                int count2 = int.Parse(arr[6]);
                // 생성
                GameObject pItem;
                if(!mPremiumPackageDic.ContainsKey(product_id)) {
                    pItem = (GameObject)Instantiate(mPackage);
                    pItem.name = product_id;
                    pItem.transform.parent = parent.transform;
                    pItem.transform.localPosition = new Vector3(0f, 0f, 0f);
                    pItem.transform.localScale = new Vector3(1f, 1f, 1f);
                    //
                    mPremiumPackageDic.Add(product_id, pItem);
                } else {
                    pItem = mPremiumPackageDic[product_id];
                }
                //
                if(i == 0) {
                    pItem.transform.FindChild("star").gameObject.SetActive(false);
                } else {
                    pItem.transform.FindChild("star").gameObject.SetActive(true);
                }
                pItem.GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("PackageBg", arr[2]);
                pItem.GetComponent<UI2DSprite>().MakePixelPerfect();
                pItem.transform.FindChild("title").GetComponent<UISprite>().spriteName = string.Format(Localization.Get("IMAGE_14"), 6);
                pItem.transform.FindChild("title").GetComponent<UISprite>().MakePixelPerfect();
                //
                RareCropMineralData rmt = MonoSingleton<DataManager>.Instance.FindRareCropMineralData(no, type);
                pItem.transform.FindChild("item_1_name_Label").GetComponent<UILabel>().text = Localization.Get(rmt.name);
                pItem.transform.FindChild("item_1_name_Label").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}{1}", count.ToString("N0"), Localization.Get("INGAME_SCRIPT_68")); // {0}개
                pItem.transform.FindChild("item_2_name_Label").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}{1}", count2.ToString("N0"), Localization.Get("INGAME_SCRIPT_68")); // {0}개
                pItem.transform.FindChild("get_buy").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(pay)); // 구입가격:{0}원
                if(CheckBuyPremiumPackage(product_id)) {
                    pItem.transform.FindChild("get_buy").gameObject.SetActive(false);
                    pItem.transform.FindChild("get_fail").gameObject.SetActive(true);
                } else {
                    pItem.transform.FindChild("get_buy").gameObject.SetActive(true);
                    pItem.transform.FindChild("get_fail").gameObject.SetActive(false);
                    pItem.transform.FindChild("get_buy").GetComponent<ClickEventReceiver>().Reciver = gameObject;
                }
                // 소트용
                pItem.GetComponent<Shop_Sorting_Data>().SetData(4, i);
            }
        }
        // 아이템 재배치
        if(parent != null) parent.GetComponent<UIGrid>().repositionNow = true;
    }

    bool CheckBuyPremiumPackage(string product_id) {
        // Linear search of the ids the user owns, using exact, case-sensitive string equality. An
        // empty list gives false, and duplicate entries still give true.
        for(int i = 0; i < ud.premiumPackageList.Count; i++) {
            if(ud.premiumPackageList[i].Equals(product_id)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Hides every reward panel, then schedules the poll to run at once (delay 0) and then every
    /// second. Each call adds another repeating schedule; the CancelInvoke in OnDisable clears
    /// them.
    /// </summary>
    public void CheckFirstBilling() {
        for(int i = 0; i < mBuyRewards.Length; i++) {
            mBuyRewards[i].SetActive(false);
        }
        //
        InvokeRepeating("FirstBuyCheckInvoke", 0f, 1f);
    }

    /// <summary>
    /// Runs each second. It hides all reward panels, then shows the one matching ud.billingReward
    /// and chooses between its claim button and its progress state. Any value outside 0 to 4 leaves
    /// every panel hidden and keeps polling.
    /// </summary>
    void FirstBuyCheckInvoke() {
        CloseBuyRewards();
        GameObject parent = null;
        switch(ud.billingReward) {
            // Step 0 has no threshold: the claim button appears as soon as billing is above zero,
            // and otherwise the failed state is shown.
            case 0:
                parent = mBuyRewards[0];
                parent.SetActive(true);
                if(ud.billing <= 0) {
                    parent.transform.FindChild("get_first_buy").gameObject.SetActive(false);
                    parent.transform.FindChild("get_fail").gameObject.SetActive(true);
                } else {
                    // Re-arms the claim guard on every tick while the button is shown, so a
                    // rejected or unanswered claim can be retried a second later.
                    mRewardFlag = false;
                    parent.transform.FindChild("get_first_buy").gameObject.SetActive(true);
                    parent.transform.FindChild("get_fail").gameObject.SetActive(false);
                }
                break;
            case 1:
                parent = mBuyRewards[1];
                parent.SetActive(true);
                float money = 0f;
                // The threshold is the first comma-separated field of the localized text. For
                // example, text "500,x" gives 500, and text with no comma uses the whole string.
                // float.Parse throws if that field is not numeric.
                string[] dataMoney = Localization.Get("CHECK_30000").Split(',');
                money = float.Parse(dataMoney[0]);
                // Below the threshold, the progress state shows how far billing has reached.
                if(ud.billing < money) {
                    parent.transform.FindChild("get_second_buy").gameObject.SetActive(false);
                    parent.transform.FindChild("get_fail").gameObject.SetActive(true);
                    // The slider value is the billing total divided by the threshold. For example,
                    // 200 against 500 gives 0.4; it only reaches 1 when the else branch would run
                    // instead.
                    double pro = (double)ud.billing / (double)money;
                    parent.transform.FindChild("get_fail").FindChild("bar").GetComponent<UISlider>().value = (float)pro;
                    // The label shows the billing total, colour-highlighted with NGUI markup, over
                    // the threshold, both formatted through Strings.PriceText.
                    parent.transform.FindChild("get_fail").FindChild("Label").GetComponent<UILabel>().text = string.Format("[FFFA7D]{0}[-] / {1}", Strings.PriceText(ud.billing), Strings.PriceText(money));
                } else {
                    // At or above the threshold, the claim button replaces the progress state and
                    // the guard is cleared.
                    mRewardFlag = false;
                    parent.transform.FindChild("get_second_buy").gameObject.SetActive(true);
                    parent.transform.FindChild("get_fail").gameObject.SetActive(false);
                }
                break;
            case 2:
                // Step 2 repeats the step 1 logic with its own localized threshold and the
                // get_third_buy button.
                parent = mBuyRewards[2];
                parent.SetActive(true);
                float money2 = 0f;
                string[] dataMoney2 = Localization.Get("CHECK_50000").Split(',');
                money2 = float.Parse(dataMoney2[0]);
                if(ud.billing < money2) {
                    parent.transform.FindChild("get_third_buy").gameObject.SetActive(false);
                    parent.transform.FindChild("get_fail").gameObject.SetActive(true);
                    double pro = (double)ud.billing / (double)money2;
                    parent.transform.FindChild("get_fail").FindChild("bar").GetComponent<UISlider>().value = (float)pro;
                    parent.transform.FindChild("get_fail").FindChild("Label").GetComponent<UILabel>().text = string.Format("[FFFA7D]{0}[-] / {1}", Strings.PriceText(ud.billing), Strings.PriceText(money2));
                } else {
                    mRewardFlag = false;
                    parent.transform.FindChild("get_third_buy").gameObject.SetActive(true);
                    parent.transform.FindChild("get_fail").gameObject.SetActive(false);
                }
                break;
            case 3:
                // Step 3 repeats the same logic with its own threshold and the get_fourth_buy
                // button.
                parent = mBuyRewards[3];
                parent.SetActive(true);
                float money3 = 0f;
                string[] dataMoney3 = Localization.Get("CHECK_100000").Split(',');
                money3 = float.Parse(dataMoney3[0]);
                if(ud.billing < money3) {
                    parent.transform.FindChild("get_fourth_buy").gameObject.SetActive(false);
                    parent.transform.FindChild("get_fail").gameObject.SetActive(true);
                    double pro = (double)ud.billing / (double)money3;
                    parent.transform.FindChild("get_fail").FindChild("bar").GetComponent<UISlider>().value = (float)pro;
                    parent.transform.FindChild("get_fail").FindChild("Label").GetComponent<UILabel>().text = string.Format("[FFFA7D]{0}[-] / {1}", Strings.PriceText(ud.billing), Strings.PriceText(money3));
                } else {
                    mRewardFlag = false;
                    parent.transform.FindChild("get_fourth_buy").gameObject.SetActive(true);
                    parent.transform.FindChild("get_fail").gameObject.SetActive(false);
                }
                break;
            case 4:
                // After the last step, no reward panel is shown. The list panel is moved up to y
                // 425, its clip offset set to -380 and its clip region enlarged to 665 by 960, so
                // the package list takes the freed space.
                mPackageListPanel.transform.localPosition = new Vector3(0f, 425f, 0f);
                mPackageListPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0f, -380f);
                mPackageListPanel.GetComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 665f, 960f);
                // Only this step stops the poll; re-enabling the popup starts it again, and it
                // reaches this case again on its first tick.
                CancelInvoke("FirstBuyCheckInvoke");
                break;
        }
    }

    /// <summary>
    /// Hides all reward panels; called at the start of every poll tick so that only the current
    /// step's panel ends up visible.
    /// </summary>
    void CloseBuyRewards() {
        for(int i = 0; i < mBuyRewards.Length; i++) {
            mBuyRewards[i].SetActive(false);
        }
    }

    /// <summary>
    /// Custom grid order: ascending by sort group, then by index within the group. For example,
    /// (1,3) comes before (2,0), and (3,0) before (3,1). If either transform is null, or both
    /// fields match, the result is 0. Every grid child must carry Shop_Sorting_Data, since the
    /// components are used without null checks.
    /// </summary>
    public int compare(Transform t1, Transform t2) {
        if(t1 != null && t2 != null) {
            Shop_Sorting_Data s1 = t1.GetComponent<Shop_Sorting_Data>();
            Shop_Sorting_Data s2 = t2.GetComponent<Shop_Sorting_Data>();
            //
            if(s1.mItemGroup < s2.mItemGroup) {
                return -1;
            } else if(s1.mItemGroup > s2.mItemGroup) {
                return 1;
            }
            // itemNo
            if(s1.mItemNo < s2.mItemNo) {
                return -1;
            } else if(s1.mItemNo > s2.mItemNo) {
                return 1;
            }
        }
        return 0;
    }
}
