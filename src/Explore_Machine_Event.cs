/*
 * Drives the upgrade panel for one of three exploration machines, chosen by the static mMachineNo,
 * showing its level, effect and next-level price and letting the player pay gold or cash for the
 * next level. On enable it caches the user data, fills the panel with ViewMachineData and toggles
 * the max markers with CheckMaxLevel. Button clicks go through OnClick to UpgradeMachine, which
 * looks up the next level's data row, checks and spends funds, raises the level through
 * DataManager, reports stats, then redraws in the same order. mMachineNo must be set before the
 * panel is enabled, since every method branches on it.
 */
using ScottGarland;
using UnityEngine;

public class Explore_Machine_Event : EventManager
{
    /// <summary>
    /// RADAR, INDUCE and DEPOSITORY are 0, 1 and 2. UpgradeMachine passes 1, 2 and 3 to
    /// SetUserMineralMachineData and stats types 6, 5 and 7 for them.
    /// </summary>
    public enum MACHINE_NUMBER
    {
        RADAR = 0,
        INDUCE,
        DEPOSITORY,
    }

    /// <summary>
    /// Header area whose children level_Label, title_Label, icon/img, info_Label and value_Label
    /// are found by name in ViewMachineData, so the hierarchy names must match.
    /// </summary>
    public GameObject mTopObj;
    /// <summary>
    /// Holds the "info" labels and the "item" group with both upgrade buttons and prices. "item" is
    /// hidden when no next level exists.
    /// </summary>
    public GameObject mInfoGroupObj;

    /// <summary>
    /// Shown or hidden together with mMaxLabel by CheckMaxLevel once the level cap is reached.
    /// </summary>
    public GameObject mMax;
    public GameObject mMaxLabel;

	/// <summary>
	/// Static, so every instance shares it; the caller sets it before enabling the panel.
	/// </summary>
	public static MACHINE_NUMBER mMachineNo;

    private UserData ud;

    private void OnEnable()
    {
        // Fetched before the two calls below because both read levels from ud.
        ud = MonoSingleton<DataInfo>.Instance.getUserData();

        ViewMachineData();
        CheckMaxLevel();
    }

    public override void OnClick(GameObject gui)
    {
        DebugMode.log(gui.name);

        // Buttons are told apart by GameObject name. During the tutorial all three buttons return
        // without acting.
        if("close".Equals(gui.name))
        {
            if(MonoSingleton<StartMain>.Instance.isTutorial)
            {
                return;
            }
            MonoSingleton<MenuBar>.Instance.CloseStore();
        }
        else if("gold_upgrade".Equals(gui.name))
        {
            if(MonoSingleton<StartMain>.Instance.isTutorial)
            {
                return;
            }
            // 1 makes UpgradeMachine pay in gold, 2 in cash.
            UpgradeMachine(1);
        }
        else if("cash_upgrade".Equals(gui.name))
        {
            if (MonoSingleton<StartMain>.Instance.isTutorial)
            {
                return;
            }
            UpgradeMachine(2);
        }
    }

    /// <summary>
    /// Caps are level 15 for the radar and 20 for the other two. For example, a radar at 15 or more
    /// shows both markers and at 14 hides them. If mMachineNo matches no case, the markers keep
    /// their current state.
    /// </summary>
    private void CheckMaxLevel()
    {
        if (mMachineNo == MACHINE_NUMBER.RADAR)
        {
            if (ud.mineralRadarLv >= 15)
            {
                mMax.SetActive(true);
                mMaxLabel.SetActive(true);
            }
            else {
                mMax.SetActive(false);
                mMaxLabel.SetActive(false);
            }
        }
        else if (mMachineNo == MACHINE_NUMBER.INDUCE)
        {
            if (ud.mineralInduceLv >= 20)
            {
                mMax.SetActive(true);
                mMaxLabel.SetActive(true);
            }
            else {
                mMax.SetActive(false);
                mMaxLabel.SetActive(false);
            }
        }
        else if (mMachineNo == MACHINE_NUMBER.DEPOSITORY)
        {
            if (ud.mineralDepositoryLv >= 20)
            {
                mMax.SetActive(true);
                mMaxLabel.SetActive(true);
            }
            else {
                mMax.SetActive(false);
                mMaxLabel.SetActive(false);
            }
        }

    }

    private void UpgradeMachine(int buyType)
    {
        // Set only after a successful upgrade. It stays false when no next-level row exists, and
        // the buy_fail returns leave the method before the redraw, so in those cases nothing is
        // refreshed.
        bool istest = false;
        switch(mMachineNo)
        {
            case MACHINE_NUMBER.RADAR:
                {
                    // The row for level+1 holds both the price and the next level's data. A null
                    // row means the machine is at its last level, and the branch is skipped
                    // without feedback.
                    MineralRadarData radarData = MonoSingleton<DataManager>.Instance.FindMineralRadarData(ud.mineralRadarLv + 1);
                    if(radarData != null)
                    {
                        if (buyType == 1)
                        {
                            // Gold is stored as a string and parsed to BigInteger. The base price
                            // goes through SumGoldBySkill, and that adjusted value is compared,
                            // charged (negated) and shown by ViewMachineData. For example, with an
                            // adjusted price of 500 and gold "499" the buy fails and nothing is
                            // spent.
                            if (BigInteger.Parse(ud.userGold) < MonoSingleton<DataManager>.Instance.SumGoldBySkill(BigInteger.Parse(radarData.goldUpgrade)))
                            {
                                MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
                                return;
                            }
                            MonoSingleton<DataManager>.Instance.SetUserGold(-MonoSingleton<DataManager>.Instance.SumGoldBySkill(BigInteger.Parse(radarData.goldUpgrade)), false, false);
                        }
                        else if(buyType ==2)
                        {
                            // Cash is compared against the row's cashUpgrade directly, with no
                            // skill adjustment.
                            if (ud.userCash < radarData.cashUpgrade)
                            {
                                MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
                                return;
                            }
                            MonoSingleton<DataManager>.Instance.SetUserCash(-radarData.cashUpgrade);
                        }

                        // Order: effect, level raise, stats, then mineral data. SendStats runs
                        // after SetUserMineralMachineData, so the level it reads from ud is read
                        // after the raise.
                        MonoSingleton<StartMain>.Instance.PlayEffect("machine_upgrade");
                        MonoSingleton<DataManager>.Instance.SetUserMineralMachineData(1);
                        SendStats(6);
                        // Only the radar branch rebuilds the mineral data.
                        MonoSingleton<DataManager>.Instance.CreateMineralData();
                        istest = true;
                    }
                }
                break;

            case MACHINE_NUMBER.INDUCE:
                {
                    // Same flow as the radar, with machine code 2 and stats type 5, and without
                    // CreateMineralData.
                    MineralInduceData inData = MonoSingleton<DataManager>.Instance.FindMineralInduceData(ud.mineralInduceLv + 1);
                    if (inData != null)
                    {
                        if (buyType == 1)
                        {
                            if (BigInteger.Parse(ud.userGold) < MonoSingleton<DataManager>.Instance.SumGoldBySkill(BigInteger.Parse(inData.goldUpgrade)))
                            {
                                MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
                                return;
                            }
                            MonoSingleton<DataManager>.Instance.SetUserGold(-MonoSingleton<DataManager>.Instance.SumGoldBySkill(BigInteger.Parse(inData.goldUpgrade)), false, false);
                        }
                        else if (buyType == 2)
                        {
                            if (ud.userCash < inData.cashUpgrade)
                            {
                                MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
                                return;
                            }
                            MonoSingleton<DataManager>.Instance.SetUserCash(-inData.cashUpgrade);
                        }

                        MonoSingleton<StartMain>.Instance.PlayEffect("machine_upgrade");
                        MonoSingleton<DataManager>.Instance.SetUserMineralMachineData(2);
                        SendStats(5);
                        istest = true;
                    }
                }
                break;
            case MACHINE_NUMBER.DEPOSITORY:
                {
                    // Same flow again, with machine code 3 and stats type 7.
                    MineralDepositoryData depositoryData = MonoSingleton<DataManager>.Instance.FindMineralDepositoryData(ud.mineralDepositoryLv + 1);
                    if (depositoryData != null)
                    {
                        if (buyType == 1)
                        {
                            if (BigInteger.Parse(ud.userGold) < MonoSingleton<DataManager>.Instance.SumGoldBySkill(BigInteger.Parse(depositoryData.goldUpgrade)))
                            {
                                MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
                                return;
                            }
                            MonoSingleton<DataManager>.Instance.SetUserGold(-MonoSingleton<DataManager>.Instance.SumGoldBySkill(BigInteger.Parse(depositoryData.goldUpgrade)), false, false);
                        }
                        else if (buyType == 2)
                        {
                            if (ud.userCash < depositoryData.cashUpgrade)
                            {
                                MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
                                return;
                            }
                            MonoSingleton<DataManager>.Instance.SetUserCash(-depositoryData.cashUpgrade);
                        }

                        MonoSingleton<StartMain>.Instance.PlayEffect("machine_upgrade");
                        MonoSingleton<DataManager>.Instance.SetUserMineralMachineData(3);
                        SendStats(7);
                        istest = true;
                    }
                }
                break;
        }

        if (istest)
        {
            istest = false;
            // ViewMachineData runs before CheckMaxLevel, so the max markers follow the level just
            // shown.
            ViewMachineData();
            MonoSingleton<DataManager>.Instance.CheckMenuBarNewBtn();

            CheckMaxLevel();

            // When the in-game event view is active, the currency bar and its machine displays are
            // refreshed too, so they show the spent funds and new level.
            if (InGame_Event.isInGameEvent)
            {
                MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
                MonoSingleton<InGame_Event>.Instance.ViewExploreMachine();
                MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagLevelData();
            }
        }

    }

    //妙妙道具升级打点统计
    private void SendStats(int type)
    {
        // Type 5 reads the induce level, 6 the radar level and 7 the depository level. Any other
        // type leaves the level at 0.
        int stat_lv = 0;
        if (type == 5)
        {
            stat_lv = ud.mineralInduceLv;
        }
        else if (type == 6)
        {
            stat_lv = ud.mineralRadarLv;
        }
        else if (type == 7)
        {
            stat_lv = ud.mineralDepositoryLv;
        }

        int lv = 0;

        // Only levels 5, 10, 15 and 20 map to 0 through 3. Every other level reports 0, the same
        // as level 5. For example, level 10 sends 1 and level 7 sends 0.
        switch (stat_lv)
        {
            case 5:
                lv = 0;
                break;
            case 10:
                lv = 1;
                break;
            case 15:
                lv = 2;
                break;
            case 20:
                lv = 3;
                break;
        }

        // Sent for every successful upgrade, not only at the listed levels.
        MonoSingleton<StartMain>.Instance.SendStats(type, lv);
    }

    /// <summary>
    /// Builds every string for the selected machine, then writes them into named children. It
    /// expects a data row for the current level, since that row is read without a null check. The
    /// "item" price group is filled only when a next-level row exists.
    /// </summary>
    private void ViewMachineData()
    {
        string titleLevelStr = string.Empty;
        string titleNameStr = string.Empty;

        string valueNameStr = string.Empty;
        string valueValueStr = string.Empty;
        string chargeStr = string.Empty;

        string nowInfo = string.Empty;
        string nextInfo = string.Empty;

        Sprite sp = null;

        switch (mMachineNo)
        {
            case MACHINE_NUMBER.RADAR:
                {
                    MineralRadarData data = MonoSingleton<DataManager>.Instance.FindMineralRadarData(ud.mineralRadarLv);
                    MineralRadarData nData = MonoSingleton<DataManager>.Instance.FindMineralRadarData(ud.mineralRadarLv + 1);

                    titleLevelStr = string.Format("Lv {0}", ud.mineralRadarLv);
                    titleNameStr = Localization.Get("INGAME_SCRIPT_8");

                    valueNameStr = Localization.Get("INGAME_SCRIPT_20");
                    valueValueStr = Localization.Get(MonoSingleton<DataManager>.Instance.FindMineralData(data.collectMineralNo).name);

                    chargeStr = Localization.Get("INGAME_SCRIPT_20");

                    nowInfo = string.Empty;
                    // At level 1 only the mineral name is shown. Above that, INGAME_SCRIPT_21 gets
                    // the name and level minus one. For example, level 3 formats with (name, 2).
                    if (ud.mineralRadarLv == 1)
                    {                        
                        nowInfo = string.Format("Lv.{0}\n{1}", ud.mineralRadarLv, valueValueStr);
                    }
                    else {
                        string infoStr = string.Format(Localization.Get("INGAME_SCRIPT_21"), valueValueStr, ud.mineralRadarLv -1);
                        nowInfo = string.Format("Lv.{0}\n{1}", ud.mineralRadarLv, infoStr);
                    }

                    nextInfo = string.Empty;
                    if (nData != null)
                    {
                        // The next-level text passes the current level, keeping the same minus-one
                        // offset. At level 3 it formats with (next mineral name, 3) under "Lv.4".
                        string infoStr = string.Format(Localization.Get("INGAME_SCRIPT_21"), Localization.Get(MonoSingleton<DataManager>.Instance.FindMineralData(nData.collectMineralNo).name), ud.mineralRadarLv);
                        nextInfo = string.Format("Lv.{0}\n{1}", nData.lv, infoStr);

                        // Shows the same SumGoldBySkill-adjusted price that UpgradeMachine
                        // charges, abbreviated by NumberSymbolic.
                        mInfoGroupObj.transform.FindChild("item").FindChild("gold_upgrade").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = NumberSymbolic.parseNumberSymbol(MonoSingleton<DataManager>.Instance.SumGoldBySkill(BigInteger.Parse(nData.goldUpgrade)).ToString());
                        mInfoGroupObj.transform.FindChild("item").FindChild("cash_upgrade").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = nData.cashUpgrade.ToString();
                        mInfoGroupObj.transform.FindChild("item").gameObject.SetActive(true);
                    }
                    else {
                        mInfoGroupObj.transform.FindChild("item").gameObject.SetActive(false);
                    }

                    // The sprite name is built from the level, such as find_radar3, so each level
                    // needs its own sprite.
                    sp = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("ExploreMachine", string.Format("find_radar{0}", ud.mineralRadarLv));
                }
                break;
            case MACHINE_NUMBER.INDUCE:
                {
                    MineralInduceData data = MonoSingleton<DataManager>.Instance.FindMineralInduceData(ud.mineralInduceLv);
                    MineralInduceData nData = MonoSingleton<DataManager>.Instance.FindMineralInduceData(ud.mineralInduceLv + 1);

                    titleLevelStr = string.Format("Lv {0}", ud.mineralInduceLv);
                    titleNameStr = Localization.Get("INGAME_SCRIPT_9");

                    valueNameStr = Localization.Get("INGAME_SCRIPT_22");
                    // Shows the collect range of the current level followed by the unit text, such
                    // as "2 ~ 5" plus INGAME_SCRIPT_68.
                    valueValueStr = string.Format("{0} ~ {1}{2}", data.minCollect, data.maxCollect, Localization.Get("INGAME_SCRIPT_68"));

                    chargeStr = Localization.Get("INGAME_SCRIPT_22");

                    string infoStr = string.Empty;
                    // INGAME_SCRIPT_23 takes the minimum and maximum collect amounts as its two
                    // arguments.
                    infoStr = string.Format(Localization.Get("INGAME_SCRIPT_23"), data.minCollect, data.maxCollect);
                    nowInfo = string.Format("Lv.{0}\n{1}", ud.mineralInduceLv, infoStr);

                    if (nData != null)
                    {
                        infoStr = string.Format(Localization.Get("INGAME_SCRIPT_23"), nData.minCollect, nData.maxCollect);
                        nextInfo = string.Format("Lv.{0}\n{1}", nData.lv, infoStr);

                        mInfoGroupObj.transform.FindChild("item").FindChild("gold_upgrade").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = NumberSymbolic.parseNumberSymbol(MonoSingleton<DataManager>.Instance.SumGoldBySkill(BigInteger.Parse(nData.goldUpgrade)).ToString());
                        mInfoGroupObj.transform.FindChild("item").FindChild("cash_upgrade").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = nData.cashUpgrade.ToString();
                        mInfoGroupObj.transform.FindChild("item").gameObject.SetActive(true);
                    }
                    else
                    {
                        mInfoGroupObj.transform.FindChild("item").gameObject.SetActive(false);
                    }

                    // Sprite names follow find_leader plus the current level.
                    sp = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("ExploreMachine", string.Format("find_leader{0}", ud.mineralInduceLv));
                }
                break;
            case MACHINE_NUMBER.DEPOSITORY:
                {
                    MineralDepositoryData data = MonoSingleton<DataManager>.Instance.FindMineralDepositoryData(ud.mineralDepositoryLv);
                    MineralDepositoryData nData = MonoSingleton<DataManager>.Instance.FindMineralDepositoryData(ud.mineralDepositoryLv + 1);

                    titleLevelStr = string.Format("Lv {0}", ud.mineralDepositoryLv);
                    titleNameStr = Localization.Get("INGAME_SCRIPT_67");

                    valueNameStr = Localization.Get("INGAME_SCRIPT_17");
                    // The header value is a fixed +10, while the info lines use 10 per level.
                    valueValueStr = string.Format("{0} +{1}", Localization.Get("INGAME_SCRIPT_73"), 10);

                    chargeStr = Localization.Get("INGAME_SCRIPT_17");

                    // For example, level 4 shows +40 here, and the next line shows Lv.5 with +50.
                    nowInfo = string.Format("Lv.{0}\n{1} +{2}", ud.mineralDepositoryLv, Localization.Get("INGAME_SCRIPT_73"), ud.mineralDepositoryLv * 10);

                    if (nData != null)
                    {
                        // The next level and its bonus are computed from the current level rather
                        // than read from nData.
                        nextInfo = string.Format("Lv.{0}\n{1} +{2}", ud.mineralDepositoryLv + 1, Localization.Get("INGAME_SCRIPT_73"), (ud.mineralDepositoryLv + 1) * 10);

                        mInfoGroupObj.transform.FindChild("item").FindChild("gold_upgrade").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = NumberSymbolic.parseNumberSymbol(MonoSingleton<DataManager>.Instance.SumGoldBySkill(BigInteger.Parse(nData.goldUpgrade)).ToString());
                        mInfoGroupObj.transform.FindChild("item").FindChild("cash_upgrade").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = nData.cashUpgrade.ToString();
                        mInfoGroupObj.transform.FindChild("item").gameObject.SetActive(true);
                    }
                    else 
                    {
                        mInfoGroupObj.transform.FindChild("item").gameObject.SetActive(false);
                    }

                    // Sprite names follow find_mix plus the current level.
                    sp = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("ExploreMachine", string.Format("find_mix{0}", ud.mineralDepositoryLv));
                }
                break;
        }

        // Runs after the switch. If mMachineNo matched no case, the labels get empty strings and
        // the icon a null sprite.
        mTopObj.transform.FindChild("level_Label").GetComponent<UILabel>().text = titleLevelStr;
        mTopObj.transform.FindChild("title_Label").GetComponent<UILabel>().text = titleNameStr;
        mTopObj.transform.FindChild("icon").FindChild("img").GetComponent<UI2DSprite>().sprite2D = sp;
        mTopObj.transform.FindChild("icon").FindChild("img").GetComponent<UI2DSprite>().MakePixelPerfect();
        // The scale is set after MakePixelPerfect, so the icon shows at 0.6 of the size that call
        // gives it.
        mTopObj.transform.FindChild("icon").FindChild("img").transform.localScale = new Vector3(0.6f, 0.6f, 1f);
        mTopObj.transform.FindChild("info_Label").GetComponent<UILabel>().text = valueNameStr;
        mTopObj.transform.FindChild("value_Label").GetComponent<UILabel>().text = valueValueStr;

        // The charge header reuses the key of the top info label.
        mInfoGroupObj.transform.FindChild("info").FindChild("header").FindChild("charge_Label").GetComponent<UILabel>().text = chargeStr;
        mInfoGroupObj.transform.FindChild("info").FindChild("now_info_Label").GetComponent<UILabel>().text = nowInfo;
        mInfoGroupObj.transform.FindChild("info").FindChild("next_info_Label").GetComponent<UILabel>().text = nextInfo;
    }
}
