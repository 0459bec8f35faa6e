/*
 * Applies coupon and timed-event rewards to the player's data through the DataManager singleton,
 * then tells the player with a native toast or a popup. CouponReward and TimeEventReward both
 * branch on the reward's compIdx. Coupon indexes 1 to 12 become fixed product IDs, which
 * SetCouponReward looks up in the billing tables. Indexes 0, 13 and 14 go to PreOrder and
 * SetCouponRewardPeriodLimit. Menu bar refreshes are gated on InGame_Event.isInGameEvent, so
 * rewards granted outside that state change the data without redrawing the menu bar.
 */
using UnityEngine;

public class EventRewardManager : MonoSingleton<EventRewardManager> {

    // 쿠폰 보상
    public void CouponReward(CouponServerData.Reward reward) {
        // A compIdx outside 0 to 16 matches no case, so nothing is granted and no toast is shown.
        int compIdx = reward.compIdx;
        switch (compIdx) {
            case 0: {
                    UserData uData = MonoSingleton<DataInfo>.Instance.getUserData();
                    // If the reservation flag is already set, the coupon is refused with a failure
                    // toast and PreOrder is skipped. PreOrder calls SetReservationFlag on both of
                    // its branches.
                    if (uData.reservation) {
                        MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, Localization.Get("COUPON_FAIL_MESSAGE_2"));
                        return;
                    }
                    PreOrder();
                    MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, Localization.Get("INGAME_SCRIPT_99"));
                    break;
                }
            // Cases 1 to 12 each pass one fixed product ID to SetCouponReward. The success toast
            // is shown whether or not any billing table held that ID.
            case 1:
                SetCouponReward("sft_pre1_5500");
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, Localization.Get("INGAME_SCRIPT_99"));
                break;
            case 2:
                SetCouponReward("sft_pre2_11000");
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, Localization.Get("INGAME_SCRIPT_99"));
                break;
            case 3:
                SetCouponReward("sft_pre3_16500");
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, Localization.Get("INGAME_SCRIPT_99"));
                break;
            case 4:
                SetCouponReward("sft_pre4_22000");
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, Localization.Get("INGAME_SCRIPT_99"));
                break;
            case 5:
                SetCouponReward("sft_pre5_27500");
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, Localization.Get("INGAME_SCRIPT_99"));
                break;
            case 6:
                SetCouponReward("sft_pre6_33000");
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, Localization.Get("INGAME_SCRIPT_99"));
                break;
            // Index 7 sends sft_pre8_11000 and index 8 sends sft_pre7_27500, so index order and ID
            // order differ for these two cases.
            case 7:
                SetCouponReward("sft_pre8_11000");
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, Localization.Get("INGAME_SCRIPT_99"));
                break;
            case 8:
                SetCouponReward("sft_pre7_27500");
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, Localization.Get("INGAME_SCRIPT_99"));
                break;
            case 9:
                SetCouponReward("sft_pck1_55000");
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, Localization.Get("INGAME_SCRIPT_99"));
                break;
            case 10:
                SetCouponReward("sft_pck2_55000");
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, Localization.Get("INGAME_SCRIPT_99"));
                break;
            case 11:
                SetCouponReward("sft_pck3_110000");
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, Localization.Get("INGAME_SCRIPT_99"));
                break;
            case 12:
                SetCouponReward("sft_pck4_110000");
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, Localization.Get("INGAME_SCRIPT_99"));
                break;
            case 13:
                // Here compCnt is used as the character number, not as an amount.
                SetCouponRewardPeriodLimit(reward.compCnt);
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, Localization.Get("INGAME_SCRIPT_99"));
                break;
            case 14:
                // Makes the same grant as case 13 and adds 5000 cash through the type flag.
                SetCouponRewardPeriodLimit(reward.compCnt, true);
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, Localization.Get("INGAME_SCRIPT_99"));
                break;
            case 15:
                // compCnt is cast to ScottGarland.BigInteger because that is the type the gold
                // setter takes. The toast formats the original int.
                MonoSingleton<DataManager>.Instance.SetUserGold((ScottGarland.BigInteger)reward.compCnt, false, false);

                if (InGame_Event.isInGameEvent) {
                    MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
                }

                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, string.Format(Localization.Get("INGAME_SCRIPT_97"), reward.compCnt));
                break;
            case 16:
                MonoSingleton<DataManager>.Instance.SetUserCash(reward.compCnt);

                if (InGame_Event.isInGameEvent) {
                    MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
                }

                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, string.Format(Localization.Get("INGAME_SCRIPT_98"), reward.compCnt));
                break;
        }
    }

    // 시간 이벤트 보상
    public void TimeEventReward(DataServerEvent.Reward reward) {
        // An unmatched compIdx does nothing, with no toast.
        int compIdx = reward.compIdx;
        switch (compIdx) {
            case 0:
                MonoSingleton<DataManager>.Instance.SetUserGold((ScottGarland.BigInteger)reward.compCnt, false, false);

                if (InGame_Event.isInGameEvent) {
                    MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
                }

                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, string.Format(Localization.Get("INGAME_SCRIPT_97"), reward.compCnt));
                break;
            case 1:
                MonoSingleton<DataManager>.Instance.SetUserCash(reward.compCnt);

                if (InGame_Event.isInGameEvent) {
                    MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
                }

                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, string.Format(Localization.Get("INGAME_SCRIPT_98"), reward.compCnt));
                break;
            case 2:
                // Cases 2 and 3 differ only in the first argument (1 or 2) and the toast key.
                // Neither one refreshes the menu bar.
                MonoSingleton<DataManager>.Instance.SetUserCropMineralData(1, 1, 2, reward.compCnt, false, false, false);
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, string.Format(Localization.Get("INGAME_SCRIPT_106"), reward.compCnt));
                break;
            case 3:
                MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, 1, 2, reward.compCnt, false, false, false);
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, string.Format(Localization.Get("INGAME_SCRIPT_107"), reward.compCnt));
                break;
            case 4:
                // Tickets refresh through ViewTicketData rather than ViewGoldCashUI.
                MonoSingleton<DataManager>.Instance.SetTicketData(reward.compCnt);

                if (InGame_Event.isInGameEvent) {
                    MonoSingleton<MenuBar>.Instance.ViewTicketData();
                }
                
                MonoSingleton<StartMain>.Instance.ShowNativeToast(string.Empty, string.Format(Localization.Get("INGAME_SCRIPT_108"), reward.compCnt));
                break;
        }
    }

    // 사전예약
    void PreOrder() {
        // The lookup for farmer 14 with second argument 1 chooses the branch. If it is absent, the
        // player gets that farmer plus 300 cash. If it is present, the player gets 800 cash
        // instead.
        UserFarmerData userFarmer = MonoSingleton<DataManager>.Instance.FindUserFarmerData(14, 1);

        if (userFarmer == null) {
            UserData uData = MonoSingleton<DataInfo>.Instance.getUserData();
            // Looks up the slot entry one past the current farmer count, so a count of 10 looks up
            // 11. If an entry exists, the farmer count is set to its slot value. If none exists,
            // the count is left unchanged before the farmer is added.
            FarmerExplorerSlotData fSlot = MonoSingleton<DataManager>.Instance.FindSlotData(uData.userFarmerCount + 1);

            if (fSlot != null) {
                MonoSingleton<DataManager>.Instance.SetUserFarmerCount(fSlot.slot);
            }

            MonoSingleton<DataManager>.Instance.SetUserFarmerData(14, 1); // 기간제 고용
            MonoSingleton<DataManager>.Instance.SetUserCash(300); // 캐쉬 300개 지급.
            MonoSingleton<DataManager>.Instance.SetReservationFlag();

            if (InGame_Event.isInGameEvent) {
                MonoSingleton<DataManager>.Instance.CheckMenuBarNewBtn();
                MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
                MonoSingleton<MenuBar>.Instance.ViewFarmerExplorerCount();
                // Outside the in-game event state, the ReservationReward popup opens on
                // IntroMainPopup instead and the menu bar is not touched.
                MonoSingleton<InGamePopup>.Instance.OpenPopUP("ReservationReward", null, null, null, false);
            }
            else {
                MonoSingleton<IntroMainPopup>.Instance.OpenPopUP("ReservationReward", null, null, null, false);
            }
        }
        else {
            MonoSingleton<DataManager>.Instance.SetUserCash(800); // 캐쉬 800개 지급.
            MonoSingleton<DataManager>.Instance.SetReservationFlag();
            // This branch uses MainPopup whatever the event state is, and it refreshes no menu
            // bar.
            MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", Localization.Get("INGAME_SCENE_187"), null, null, false);
        }
    }

    /// <summary>
    /// Grants a product ID's contents by searching four tables in order: premium, slot package,
    /// package 1, then package 2. Only the first table with a row whose column 0 equals the ID is
    /// applied. An ID found in no table grants nothing, but the menu bar refresh at the end still
    /// runs. Cells are parsed with int.Parse, which throws a FormatException on a non-numeric cell.
    /// </summary>
    public void SetCouponReward(string product_id) {
        bool isSuccess = false;
        for (int i = 0; i < Strings.BILLING_GROUP_PREMIUM.Length; i++) {
            string[] product = Strings.BILLING_GROUP_PREMIUM[i];
            if (product[0].Equals(product_id)) {
                // In premium rows, column 3 is the type, column 4 the character index and column 5
                // the cash amount.
                int type = int.Parse(product[3]);
                int charIdx = int.Parse(product[4]);
                int cash = int.Parse(product[5]);

                // Type 1 adds a farmer and type 2 an explorer. Any other type adds no character,
                // but the cash and the premium package record are still applied.
                if (type == 1)
                    MonoSingleton<DataManager>.Instance.SetUserFarmerData(charIdx, 2);
                else if (type == 2)
                    MonoSingleton<DataManager>.Instance.SetUserExplorerData(charIdx, 2);

                MonoSingleton<DataManager>.Instance.SetUserCash(cash);
                MonoSingleton<DataManager>.Instance.SetPremiumPackage(product_id);

                isSuccess = true;

                break;
            }
        }

        if (!isSuccess) {
            bool isSlotSuccess = false;
            for (int i = 0; i < Strings.BILLING_GROUP_SLOT_PACKAGE.Length; i++) {
                string[] product = Strings.BILLING_GROUP_SLOT_PACKAGE[i];
                if (product[0].Equals(product_id)) {
                    int slot = 0;
                    int cash = 0;

                    // The slot and cash amounts come from these two hard-coded IDs, not from the
                    // row. Any other ID in this table matches with slot 0 and cash 0, so both
                    // counts stay the same and SetUserCash(0) is called. Only sft_pre8_11000
                    // records a premium package here.
                    if ("sft_pre8_11000".Equals(product_id)) {
                        slot = 5;
                        cash = 1000;

                        MonoSingleton<DataManager>.Instance.SetPremiumPackage(product_id);
                    }
                    else if ("sft_pre7_27500".Equals(product_id)) {
                        slot = 10;
                        cash = 2500;
                    }

                    UserData uData = MonoSingleton<DataInfo>.Instance.getUserData();
                    // Both counts grow by the same amount. For example, sft_pre7_27500 with 20
                    // farmers and 15 explorers gives 30 and 25, plus 2500 cash.
                    MonoSingleton<DataManager>.Instance.SetUserFarmerCount(uData.userFarmerCount + slot);
                    MonoSingleton<DataManager>.Instance.SetUserExplorerCount(uData.userExplorerCount + slot);
                    MonoSingleton<DataManager>.Instance.SetUserCash(cash);

                    isSlotSuccess = true;

                    break;
                }
            }

            if (!isSlotSuccess) {
                bool isPackageOneSuccess = false;

                for (int i = 0; i < Strings.BILLING_GROUP_PACKAGE_1.Length; i++) {
                    string[] product = Strings.BILLING_GROUP_PACKAGE_1[i];
                    if (product[0].Equals(product_id)) {
                        // Package rows have one more column than premium rows: 3 is the type, 4
                        // the index, 5 the count and 6 the cash. They feed SetUserCropMineralData
                        // with 2 as its third argument.
                        int type = int.Parse(product[3]);
                        int idx = int.Parse(product[4]);
                        int cnt = int.Parse(product[5]);
                        int cash = int.Parse(product[6]);

                        MonoSingleton<DataManager>.Instance.SetUserCropMineralData(type, idx, 2, cnt, false, false, false);
                        MonoSingleton<DataManager>.Instance.SetUserCash(cash);
                        MonoSingleton<DataManager>.Instance.SetPremiumPackage(product_id);

                        isPackageOneSuccess = true;

                        break;
                    }
                }

                if (!isPackageOneSuccess) {
                    // Package 2 rows use the same layout as package 1. This is the last table
                    // searched, so it needs no success flag.
                    for (int i = 0; i < Strings.BILLING_GROUP_PACKAGE_2.Length; i++) {
                        string[] product = Strings.BILLING_GROUP_PACKAGE_2[i];
                        if (product[0].Equals(product_id)) {
                            int type = int.Parse(product[3]);
                            int idx = int.Parse(product[4]);
                            int cnt = int.Parse(product[5]);
                            int cash = int.Parse(product[6]);

                            MonoSingleton<DataManager>.Instance.SetUserCropMineralData(type, idx, 2, cnt, false, false, false);
                            MonoSingleton<DataManager>.Instance.SetUserCash(cash);
                            MonoSingleton<DataManager>.Instance.SetPremiumPackage(product_id);

                            break;
                        }
                    }
                }
            }
        }

        // Runs after every lookup outcome, including no match, so the menu bar redraws gold, cash
        // and farmer/explorer counts whenever the event state is active.
        if (InGame_Event.isInGameEvent) {
            MonoSingleton<DataManager>.Instance.CheckMenuBarNewBtn();
            MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
            MonoSingleton<MenuBar>.Instance.ViewFarmerExplorerCount();
        }
    }

    /// <summary>
    /// Moves the farmer and explorer slot counts each to their next slot entry. It then grants
    /// character charNo to both rosters with second argument 1. The type parameter only toggles an
    /// extra 5000 cash.
    /// </summary>
    private void SetCouponRewardPeriodLimit(int charNo, bool type = false) {
        UserData uData = MonoSingleton<DataInfo>.Instance.getUserData();
        FarmerExplorerSlotData fSlot = MonoSingleton<DataManager>.Instance.FindSlotData(uData.userFarmerCount + 1);

        if (fSlot != null) {
            MonoSingleton<DataManager>.Instance.SetUserFarmerCount(fSlot.slot);
        }

        // uData is the same object read above, and the explorer lookup uses its own count field.
        // For example, 8 explorers looks up entry 9, and a missing entry leaves the count
        // unchanged.
        FarmerExplorerSlotData eSlot = MonoSingleton<DataManager>.Instance.FindSlotData(uData.userExplorerCount + 1);

        if (eSlot != null) {
            MonoSingleton<DataManager>.Instance.SetUserExplorerCount(eSlot.slot);
        }

        MonoSingleton<DataManager>.Instance.SetUserFarmerData(charNo, 1);
        MonoSingleton<DataManager>.Instance.SetUserExplorerData(charNo, 1);

        // Only the compIdx 14 path passes true here, which adds the 5000 cash on top of the
        // character grant.
        if (type)
            MonoSingleton<DataManager>.Instance.SetUserCash(5000);

        // The refresh is skipped outside the in-game event state, as in SetCouponReward.
        if (InGame_Event.isInGameEvent) {
            MonoSingleton<DataManager>.Instance.CheckMenuBarNewBtn();
            MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
            MonoSingleton<MenuBar>.Instance.ViewFarmerExplorerCount();
        }
    }
}
