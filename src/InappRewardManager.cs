/*
 * Grants what a confirmed store purchase pays for: it maps a product id to cash, extra farmer and
 * explorer slots, characters, space machines or minerals, writes each through DataManager, records
 * the price with a billing call, and then raises the static InAppPurchase event with a category
 * code and the id. In most branches InGame_Event.isInGameEvent chooses between DataManager's plain
 * Set* calls and their Billing* counterparts, while the limited-sale, period-limit and fallback
 * paths use only plain setters. BuyReward handles the separate purchase-count rewards and raises
 * InAppReward. Both events are static, so their subscribers are shared across the whole program.
 */
using UnityEngine;
using System.Collections.Generic;

public class InappRewardManager : MonoSingleton<InappRewardManager>
{
    
    /// <summary>
    /// Backing delegate for InAppPurchase; the first argument is the category each path passes: 1
    /// for jewel bundles, 2 for packages and the fallback path, 3 for limited sales and
    /// period-limit purchases.
    /// </summary>
    private static System.Action<int, string> onInAppPurchase;
    /// <summary>
    /// Backing delegate for InAppReward, raised with 1 after the first-purchase reward and with 2
    /// or 3 after the later reward tiers.
    /// </summary>
    private static System.Action<int> onInAppReward;

    /// <summary>
    /// Subscribing and unsubscribing lock on the type object, so handlers added or removed from
    /// different threads are combined into the shared static delegate one at a time.
    /// </summary>
    public static event System.Action<int, string> InAppPurchase
    {
        add { lock (typeof(InappRewardManager)) onInAppPurchase += value; }
        remove { lock (typeof(InappRewardManager)) onInAppPurchase -= value; }
    }
    
    public static event System.Action<int> InAppReward
    {
        add { lock (typeof(InappRewardManager)) onInAppReward += value; }
        remove { lock (typeof(InappRewardManager)) onInAppReward -= value; }
    }

    /// <summary>
    /// Credits a jewel bundle: scans BILLING_GROUP_JEWEL for the row whose column 0 equals
    /// product_id, where column 1 is a localization key whose text is the price and columns 2 and 3
    /// are base and bonus cash. When no row matches, price and both amounts stay 0, yet the zero
    /// grant, the zero billing record and the event still go through.
    /// </summary>
    public void BillingInAppPurchase(string product_id)
    {
        float virtualPrice = 0;
        int reward_cash = 0;
        int bonus_cash = 0;

        for (int i = 0; i < Strings.BILLING_GROUP_JEWEL.Length; ++i)
        {
            string[] billing_jewel = Strings.BILLING_GROUP_JEWEL[i];

            if (billing_jewel[0].Equals(product_id))
            {
                // float.Parse throws FormatException if the localized text is not a number in the
                // current culture's format, and the method then stops before anything is granted.
                virtualPrice = float.Parse(Localization.Get(billing_jewel[1]));
                reward_cash = int.Parse(billing_jewel[2]);
                bonus_cash = int.Parse(billing_jewel[3]);
                // Only the first matching row counts; a later row with the same id is never read.
                break;
            }
        }

        if (InGame_Event.isInGameEvent)
        {
            // Base and bonus go in one call, so a row with 100 and 20 credits 120.
            MonoSingleton<DataManager>.Instance.SetUserCash(reward_cash + bonus_cash);
            MonoSingleton<DataManager>.Instance.SetBilling(virtualPrice);
        }
        else
        {
            MonoSingleton<DataManager>.Instance.BillingSetUserCash(reward_cash + bonus_cash);
            MonoSingleton<DataManager>.Instance.BillingSetBilling(virtualPrice);
        }
        
        if (onInAppPurchase != null)
            onInAppPurchase(1, product_id);
    }

    /// <summary>
    /// Dispatches on which prefix product_id contains, tested in this order: starter pack, limited
    /// sale, alien pack, machine pack, rare pack; an id containing none of them falls through to
    /// the coupon reward at the end. Inside a branch the exact id picks the amounts, and an id with
    /// the right prefix but no exact match keeps that branch's defaults.
    /// </summary>
    public void BillingInAppPurchasePackage(string product_id)
    {
        if (product_id.IndexOf("sft_start_pck") >= 0)
        {
            int slotCount = 0;
            int cash = 0;
            float virtualPrice = 0;

            // Slots and cash rise together across the four starter ids; an unlisted starter id
            // leaves slots, cash and price at 0 and never reads a localized price.
            if ("sft_start_pck1_5500".Equals(product_id))
            {
                slotCount = 2;
                cash = 500;
                virtualPrice = float.Parse(Localization.Get("INAPP_SFT_GEM_5500"));
            }
            else if ("sft_start_pck2_11000".Equals(product_id))
            {
                slotCount = 5;
                cash = 1200;
                virtualPrice = float.Parse(Localization.Get("INAPP_SFT_GEM_11000"));
            }
            else if ("sft_start_pck3_55000".Equals(product_id))
            {
                slotCount = 10;
                cash = 6000;
                virtualPrice = float.Parse(Localization.Get("INAPP_SFT_GEM_55000"));
            }
            else if ("sft_start_pck4_110000".Equals(product_id))
            {
                slotCount = 20;
                cash = 13000;
                virtualPrice = float.Parse(Localization.Get("INAPP_SFT_GEM_110000"));
            }


            UserData user = MonoSingleton<DataInfo>.Instance.getUserData();

            // Slot counts are capped at 50: the reward is the full slotCount unless the total
            // would reach 50, in which case it is what remains. With 47 farmers and slotCount 5,
            // 52 >= 50 gives a reward of 3 and a total of 50; with 40 and 5 the reward is 5. A
            // count already above 50 gives a negative reward that brings it back to 50.
            int tempFarmerSlot = user.userFarmerCount + slotCount;
            int tempExplorerSlot = user.userExplorerCount + slotCount;

            int rewardFarmerSlot = 0;
            int rewardExplorerSlot = 0;
            if (tempFarmerSlot >= 50)
            {
                rewardFarmerSlot = 50 - user.userFarmerCount;
            }
            else
            {
                rewardFarmerSlot = slotCount;
            }
            
            if (tempExplorerSlot >= 50)
            {
                rewardExplorerSlot = 50 - user.userExplorerCount;
            }
            else
            {
                rewardExplorerSlot = slotCount;
            }
            
            // The two paths take different values: the plain setters get the new totals (current
            // count plus reward), while the Billing setters get only the reward itself.
            if (InGame_Event.isInGameEvent)
            {
                MonoSingleton<DataManager>.Instance.SetUserFarmerCount(user.userFarmerCount + rewardFarmerSlot);
                MonoSingleton<DataManager>.Instance.SetUserExplorerCount(user.userExplorerCount + rewardExplorerSlot);
                MonoSingleton<DataManager>.Instance.SetUserCash(cash);
                MonoSingleton<DataManager>.Instance.SetBilling(virtualPrice);
                MonoSingleton<DataManager>.Instance.SetPremiumPackage(product_id);
            }
            else
            {
                MonoSingleton<DataManager>.Instance.BillingSetUserFarmerCount(rewardFarmerSlot);
                MonoSingleton<DataManager>.Instance.BillingSetUserExplorerCount(rewardExplorerSlot);
                MonoSingleton<DataManager>.Instance.BillingSetUserCash(cash);
                MonoSingleton<DataManager>.Instance.BillingSetBilling(virtualPrice);
                MonoSingleton<DataManager>.Instance.BillingSetPremiumPackage(product_id);
            }

            if (onInAppPurchase != null)
                onInAppPurchase(2, product_id);

        }
        else if (product_id.IndexOf("sft_lmtsale") >= 0)
        {
            // Unlike the packages, this branch ignores isInGameEvent and uses the plain setters.
            // Each slot count moves to the slot value of the FindSlotData entry for count + 1;
            // when that lookup returns null the count stays as it is.
            UserData user = MonoSingleton<DataInfo>.Instance.getUserData();
            PeriodLimitData periodData = MonoSingleton<DataInfo>.Instance.getPeriodLimitData();

            // 추가 슬롯 정보 가져오기
            FarmerExplorerSlotData addfarmerSlot = MonoSingleton<DataManager>.Instance.FindSlotData(user.userFarmerCount + 1);
            if (addfarmerSlot != null)
            {
                MonoSingleton<DataManager>.Instance.SetUserFarmerCount(addfarmerSlot.slot);
            }
            
            FarmerExplorerSlotData addExplorerSlot = MonoSingleton<DataManager>.Instance.FindSlotData(user.userExplorerCount + 1);
            if (addExplorerSlot != null)
            {
                MonoSingleton<DataManager>.Instance.SetUserExplorerCount(addExplorerSlot.slot);
            }

            
            // 캐릭터 지급
            MonoSingleton<DataManager>.Instance.SetUserFarmerData(periodData.farmerNo, 1);
            MonoSingleton<DataManager>.Instance.SetUserExplorerData(periodData.explorerNo, 1);

            // Only the two listed ids set a price; any other limited-sale id records a billing of
            // 0, and only lmtsale4 adds cash.
            float virtualPrice = 0f;
            if ("sft_lmtsale3_33000".Equals(product_id))
            {
                virtualPrice = float.Parse(Localization.Get("INAPP_SFT_GEM_33000"));
            }
            else if ("sft_lmtsale4_55000".Equals(product_id))
            {
                virtualPrice = float.Parse(Localization.Get("INAPP_SFT_GEM_55000"));
                MonoSingleton<DataManager>.Instance.SetUserCash(5000L);
            }
            
            MonoSingleton<DataManager>.Instance.SetBilling(virtualPrice);

            if (onInAppPurchase != null)
                onInAppPurchase(3, product_id);
        }
        else if (product_id.IndexOf("sft_alien_pck") >= 0)
        {
            // Every alien id records the same localized price, read before the id is checked. Pack
            // 1 gives 6 slots and no cash; packs 2 to 5 give 5 slots and cash rising by 850 per
            // pack (850, 1700, 2550, 3400). An unlisted alien id gives no slots or cash but still
            // records the price.
            int addSlot = 0;
            int cash = 0;            
            float virtualPrice = float.Parse(Localization.Get("INAPP_SFT_GEM_55000"));

            if ("sft_alien_pck1_55000".Equals(product_id))
            {
                addSlot = 6;
                cash = 0;
            }
            else if ("sft_alien_pck2_55000".Equals(product_id))
            {
                addSlot = 5;                
                cash = 850;
            }
            else if ("sft_alien_pck3_55000".Equals(product_id))
            {
                addSlot = 5;                
                cash = 1700;
            }
            else if ("sft_alien_pck4_55000".Equals(product_id))
            {
                addSlot = 5;
                cash = 2550;
            }
            else if ("sft_alien_pck5_55000".Equals(product_id))
            {
                addSlot = 5;
                cash = 3400;
            }


            UserData user = MonoSingleton<DataInfo>.Instance.getUserData();

            // Same 50-slot cap as the starter pack, with addSlot as the bonus.
            int tempFarmerSlot = user.userFarmerCount + addSlot;
            int tempExplorerSlot = user.userExplorerCount + addSlot;

            int rewardFarmerSlot = 0;
            int rewardExplorerSlot = 0;
            if (tempFarmerSlot >= 50)
            {
                rewardFarmerSlot = 50 - user.userFarmerCount;
            }
            else {
                rewardFarmerSlot = addSlot;
            }

            if (tempExplorerSlot >= 50)
            {
                rewardExplorerSlot = 50 - user.userExplorerCount;
            }
            else
            {
                rewardExplorerSlot = addSlot;
            }

            if (InGame_Event.isInGameEvent)
            {
                MonoSingleton<DataManager>.Instance.SetUserFarmerCount(user.userFarmerCount + rewardFarmerSlot);
                MonoSingleton<DataManager>.Instance.SetUserExplorerCount(user.userExplorerCount + rewardExplorerSlot);
                MonoSingleton<DataManager>.Instance.SetUserCash(cash);
                MonoSingleton<DataManager>.Instance.SetBilling(virtualPrice);
                MonoSingleton<DataManager>.Instance.SetPremiumPackage(product_id);
            }
            else
            {
                MonoSingleton<DataManager>.Instance.BillingSetUserFarmerCount(rewardFarmerSlot);
                MonoSingleton<DataManager>.Instance.BillingSetUserExplorerCount(rewardExplorerSlot);
                MonoSingleton<DataManager>.Instance.BillingSetUserCash(cash);
                MonoSingleton<DataManager>.Instance.BillingSetBilling(virtualPrice);
                MonoSingleton<DataManager>.Instance.BillingSetPremiumPackage(product_id);
            }

            // Collects each farmer numbered 1 to 3 and each explorer numbered 1 to 3 for which the
            // lookup with second argument 2 returns null, tagging farmers as type 1 and explorers
            // as type 2; farmers are listed first.
            List<System.Collections.Hashtable> rewardList = new List<System.Collections.Hashtable>();
            for (int i = 1; i <= 3; ++i)
            {
                UserFarmerData farmerData = MonoSingleton<DataManager>.Instance.FindUserFarmerData(i, 2);
                if (farmerData == null)
                {
                    System.Collections.Hashtable rewardTable = new System.Collections.Hashtable();
                    rewardTable.Add("type", 1);
                    rewardTable.Add("no", i);
                    rewardList.Add(rewardTable);
                }
            }

            for (int i = 1; i <= 3; ++i)
            {
                UserExplorerData explorerData = MonoSingleton<DataManager>.Instance.FindUserExplorerData(i, 2);
                if (explorerData == null)
                {
                    System.Collections.Hashtable rewardTable = new System.Collections.Hashtable();
                    rewardTable.Add("type", 2);
                    rewardTable.Add("no", i);
                    rewardList.Add(rewardTable);
                }
            }
                        
            System.Text.StringBuilder rewardBuilder = new System.Text.StringBuilder();
            // Grants each collected entry and builds a slash-separated list of type_no pairs: if
            // farmer 2 and explorers 1 and 3 were missing, the stored string is "1_2/2_1/2_3"; if
            // none were missing nothing is appended.
            for (int i = 0; i < rewardList.Count; ++i)
            {
                System.Collections.Hashtable rewardTable = rewardList[i];
                int rewardType = (int)rewardTable["type"];
                int rewardNo = (int)rewardTable["no"];
                if (rewardType == 1)
                {
                    MonoSingleton<DataManager>.Instance.SetUserFarmerData(rewardNo, 2);
                }
                else if (rewardType == 2)
                {
                    MonoSingleton<DataManager>.Instance.SetUserExplorerData(rewardNo, 2);
                }

                // The last entry gets no trailing slash, so separators appear only between
                // entries.
                if (i == rewardList.Count - 1)
                {
                    rewardBuilder.AppendFormat("{0}_{1}", rewardType, rewardNo);
                }
                else
                {
                    rewardBuilder.AppendFormat("{0}_{1}/", rewardType, rewardNo);
                }
            }
            
            MonoSingleton<DataManager>.Instance.SetBuyAlienPackageID(rewardBuilder.ToString());

            if (onInAppPurchase != null)
                onInAppPurchase(2, product_id);
        }

        else if (product_id.IndexOf("sft_machine_pck") >= 0)
        {
            // Every machine id records the same localized price; cash steps by 1200 from pack 1
            // (0) to pack 5 (4800), an unlisted id gets no cash, and no slots are granted.
            int cash = 0;
            float virtualPrice = float.Parse(Localization.Get("INAPP_SFT_GEM_77000"));

            if ("sft_machine_pck1_77000".Equals(product_id))
            {
                cash = 0;
            }
            else if ("sft_machine_pck2_77000".Equals(product_id))
            {
                cash = 1200;
            }
            else if ("sft_machine_pck3_77000".Equals(product_id))
            {
                cash = 2400;
            }
            else if ("sft_machine_pck4_77000".Equals(product_id))
            {
                cash = 3600;
            }
            else if ("sft_machine_pck5_77000".Equals(product_id))
            {
                cash = 4800;
            }

            if (InGame_Event.isInGameEvent)
            {
                MonoSingleton<DataManager>.Instance.SetUserCash(cash);
                MonoSingleton<DataManager>.Instance.SetBilling(virtualPrice);
                MonoSingleton<DataManager>.Instance.SetPremiumPackage(product_id);
            }
            else
            {
                MonoSingleton<DataManager>.Instance.BillingSetUserCash(cash);
                MonoSingleton<DataManager>.Instance.BillingSetBilling(virtualPrice);
                MonoSingleton<DataManager>.Instance.BillingSetPremiumPackage(product_id);
            }

            // Same collect-then-grant pattern as the alien pack, over farm-space machines 1 to 3
            // (type 1) and explore-space machines 1 to 3 (type 2) whose lookup returns null; the
            // type goes straight into SetUserSpaceMachineData's first argument and the summary
            // uses the same type_no/ format.
            List<System.Collections.Hashtable> rewardList = new List<System.Collections.Hashtable>();
            for (int i = 1; i <= 3; ++i)
            {
                UserFarmSpaceMachineData machineData = MonoSingleton<DataManager>.Instance.FindUserFarmSpaceMachineData(i);
                if (machineData == null)
                {
                    System.Collections.Hashtable rewardTable = new System.Collections.Hashtable();
                    rewardTable.Add("type", 1);
                    rewardTable.Add("no", i);
                    rewardList.Add(rewardTable);
                }
            }

            for (int i = 1; i <= 3; ++i)
            {
                UserExploreSpaceMachineData machineData = MonoSingleton<DataManager>.Instance.FindUserExploreSpaceMachineData(i);
                if (machineData == null)
                {
                    System.Collections.Hashtable rewardTable = new System.Collections.Hashtable();
                    rewardTable.Add("type", 2);
                    rewardTable.Add("no", i);
                    rewardList.Add(rewardTable);
                }
            }

            System.Text.StringBuilder rewardBuilder = new System.Text.StringBuilder();
            for (int i = 0; i < rewardList.Count; ++i)
            {
                System.Collections.Hashtable rewardTable = rewardList[i];
                int rewardType = (int)rewardTable["type"];
                int rewardNo = (int)rewardTable["no"];
                if (rewardType == 1)
                {
                    MonoSingleton<DataManager>.Instance.SetUserSpaceMachineData(1, rewardNo);
                }
                else if (rewardType == 2)
                {
                    MonoSingleton<DataManager>.Instance.SetUserSpaceMachineData(2, rewardNo);
                }

                if (i == rewardList.Count - 1)
                {
                    rewardBuilder.AppendFormat("{0}_{1}", rewardType, rewardNo);
                }
                else
                {
                    rewardBuilder.AppendFormat("{0}_{1}/", rewardType, rewardNo);
                }
            }

            MonoSingleton<DataManager>.Instance.SetBuyMachinePackageID(rewardBuilder.ToString());

            if (onInAppPurchase != null)
                onInAppPurchase(2, product_id);
        }
        else if (product_id.IndexOf("sft_rare_pck") >= 0)
        {            
            // Packs 1 and 3 use rareType 1, packs 2 and 4 use rareType 2; the 55000 packs give
            // 5000 minerals and 5000 cash and the 110000 packs double both. An unlisted rare id
            // leaves every amount and the price at 0.
            int rareType = 0;
            int rareDiff = 0;
            int mineralCount = 0;
            int cash = 0;
            float virtualPrice = 0f;

            if ("sft_rare_pck1_55000".Equals(product_id))
            {
                rareType = 1;
                rareDiff = 1;
                mineralCount = 5000;
                cash = 5000;
                virtualPrice = float.Parse(Localization.Get("INAPP_SFT_GEM_55000"));
            }
            else if ("sft_rare_pck2_55000".Equals(product_id))
            {
                rareType = 2;
                rareDiff = 1;
                mineralCount = 5000;
                cash = 5000;
                virtualPrice = float.Parse(Localization.Get("INAPP_SFT_GEM_55000"));
            }
            else if ("sft_rare_pck3_110000".Equals(product_id))
            {
                rareType = 1;
                rareDiff = 1;
                mineralCount = 10000;
                cash = 10000;
                virtualPrice = float.Parse(Localization.Get("INAPP_SFT_GEM_110000"));
            }
            else if ("sft_rare_pck4_110000".Equals(product_id))
            {
                rareType = 2;
                rareDiff = 1;
                mineralCount = 10000;
                cash = 10000;
                virtualPrice = float.Parse(Localization.Get("INAPP_SFT_GEM_110000"));
            }

            if (InGame_Event.isInGameEvent)
            {
                // The in-game path calls the seven-argument setter with three extra flags, while
                // the Billing variant takes only the first four arguments.
                MonoSingleton<DataManager>.Instance.SetUserCropMineralData(rareType, rareDiff, 2, mineralCount, true, true, false);
                MonoSingleton<DataManager>.Instance.SetUserCash(cash);
                MonoSingleton<DataManager>.Instance.SetBilling(virtualPrice);
                MonoSingleton<DataManager>.Instance.SetPremiumPackage(product_id);
            }
            else
            {
                MonoSingleton<DataManager>.Instance.BillingSetUserCropMineralData(rareType, rareDiff, 2, mineralCount);
                MonoSingleton<DataManager>.Instance.BillingSetUserCash(cash);
                MonoSingleton<DataManager>.Instance.BillingSetBilling(virtualPrice);
                MonoSingleton<DataManager>.Instance.BillingSetPremiumPackage(product_id);
            }


            if (onInAppPurchase != null)
                onInAppPurchase(2, product_id);


        }
        else
        {
            // sft_pre* / sft_pck* (PremiumPackagePopup, Shop get_buy): what the coupon path gives for them, at their INAPP_KEY price.
            MonoSingleton<EventRewardManager>.Instance.SetCouponReward(product_id);
            // Array.Find returns the first INAPP_KEY row whose column 0 equals the id (== compares
            // string contents) or null; with no row, no billing is recorded, but the coupon reward
            // and the event still happen. Column 2 must parse as a float.
            string[] key = System.Array.Find(Strings.INAPP_KEY, k => k[0] == product_id);
            if (key != null)
                MonoSingleton<DataManager>.Instance.SetBilling(float.Parse(key[2]));

            if (onInAppPurchase != null)
                onInAppPurchase(2, product_id);
        }
    }

    /// <summary>
    /// Maps a reward type to its handler: 1 is the first-purchase reward and 2 to 4 select
    /// BILLING_REWARD rows 0 to 2; any other value does nothing.
    /// </summary>
    public void BuyReward(int type)
    {
        switch (type)
        {
            case 1:
                FirstBuyReward();
                break;
            case 2:
                OtherBuyReward(0);
                break;
            case 3:
                OtherBuyReward(1);
                break;
            case 4:
                OtherBuyReward(2);
                break;
        }
    }
        
    /// <summary>
    /// Raises the farmer and explorer slot counts to the next FindSlotData entry (unchanged where
    /// none exists), adds 1000 cash, stores reward 1 with SetBillingReward, then notifies listeners
    /// with 1.
    /// </summary>
    private void FirstBuyReward()
    {
        UserData user = MonoSingleton<DataInfo>.Instance.getUserData();

        // 추가 슬롯 정보 가져오기
        FarmerExplorerSlotData addfarmerSlot = MonoSingleton<DataManager>.Instance.FindSlotData(user.userFarmerCount + 1);
        if (addfarmerSlot != null)
        {
            MonoSingleton<DataManager>.Instance.SetUserFarmerCount(addfarmerSlot.slot);
        }

        FarmerExplorerSlotData addExplorerSlot = MonoSingleton<DataManager>.Instance.FindSlotData(user.userExplorerCount + 1);
        if (addExplorerSlot != null)
        {
            MonoSingleton<DataManager>.Instance.SetUserExplorerCount(addExplorerSlot.slot);
        }

        MonoSingleton<DataManager>.Instance.SetUserCash(1000L);

        MonoSingleton<DataManager>.Instance.SetBillingReward(1);

        if (onInAppReward != null)
            onInAppReward(1);
    }

    /// <summary>
    /// Grants the same next-slot step as the first reward, plus the farmer and explorer whose
    /// numbers sit in columns 0 and 1 of BILLING_REWARD[dataNo]. BuyReward only passes 0, 1 or 2;
    /// an index past the array throws IndexOutOfRangeException.
    /// </summary>
    private void OtherBuyReward(int dataNo)
    {
        UserData user = MonoSingleton<DataInfo>.Instance.getUserData();

        // 추가 슬롯 정보 가져오기
        FarmerExplorerSlotData addfarmerSlot = MonoSingleton<DataManager>.Instance.FindSlotData(user.userFarmerCount + 1);
        if (addfarmerSlot != null)
        {
            MonoSingleton<DataManager>.Instance.SetUserFarmerCount(addfarmerSlot.slot);
        }

        FarmerExplorerSlotData addExplorerSlot = MonoSingleton<DataManager>.Instance.FindSlotData(user.userExplorerCount + 1);
        if (addExplorerSlot != null)
        {
            MonoSingleton<DataManager>.Instance.SetUserExplorerCount(addExplorerSlot.slot);
        }
        
        string[] BILLING_REWARD = Strings.BILLING_REWARD[dataNo];

        int farmerNo = int.Parse(BILLING_REWARD[0]);
        MonoSingleton<DataManager>.Instance.SetUserFarmerData(farmerNo, 1);

        int explorerNo = int.Parse(BILLING_REWARD[1]);
        MonoSingleton<DataManager>.Instance.SetUserExplorerData(explorerNo, 1);

        // Stores dataNo + 2 so the saved value equals the BuyReward type that led here: row 0
        // gives 2, row 1 gives 3, row 2 gives 4.
        MonoSingleton<DataManager>.Instance.SetBillingReward(dataNo + 2);

        if (onInAppReward != null)
        {
            // Listeners get 3 only for the last row; rows 0 and 1 both report 2.
            if (dataNo == 2)
            {
                onInAppReward(3);
            }
            else
            {
                onInAppReward(2);
            }
        }
    }

    /// <summary>
    /// Gives the same next-slot step and character grant as the limited-sale branch, through plain
    /// setters only. The price is a fixed number rather than a localized one: 22000, or 33000 plus
    /// 3000 cash when product_id equals BILLING_PERIOD_77000; any other id records 22000.
    /// </summary>
    public void BillingInAppPurchasePeriodLimit(string product_id)
    {       
        UserData user = MonoSingleton<DataInfo>.Instance.getUserData();
        PeriodLimitData periodData = MonoSingleton<DataInfo>.Instance.getPeriodLimitData();

        // 추가 슬롯 정보 가져오기
        FarmerExplorerSlotData addfarmerSlot = MonoSingleton<DataManager>.Instance.FindSlotData(user.userFarmerCount + 1);
        if (addfarmerSlot != null)
        {
            MonoSingleton<DataManager>.Instance.SetUserFarmerCount(addfarmerSlot.slot);
        }

        FarmerExplorerSlotData addExplorerSlot = MonoSingleton<DataManager>.Instance.FindSlotData(user.userExplorerCount + 1);
        if (addExplorerSlot != null)
        {
            MonoSingleton<DataManager>.Instance.SetUserExplorerCount(addExplorerSlot.slot);
        }

        // 캐릭터 지급
        MonoSingleton<DataManager>.Instance.SetUserFarmerData(periodData.farmerNo, 1);
        MonoSingleton<DataManager>.Instance.SetUserExplorerData(periodData.explorerNo, 1);

        float virtualPrice = 22000f;
        if (product_id.Equals(Strings.BILLING_PERIOD_77000))
        {
            virtualPrice = 33000f;
            MonoSingleton<DataManager>.Instance.SetUserCash(3000L);
        }

        MonoSingleton<DataManager>.Instance.SetBilling(virtualPrice);
                
        if (onInAppPurchase != null)
        {
            onInAppPurchase(3, product_id);
        }
    }

}
