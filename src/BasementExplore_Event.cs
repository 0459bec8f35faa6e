/*
 * Runs one round of a basement exploration mini-game on a grid of 30 blocks laid out five per row.
 * Start builds the grid and enables input after short delays. OnClick turns a block_N tap into
 * OpenBlock, which checks that block against the last opened one. CheckOpenBlock then marks the
 * next reachable blocks in mCharacterMoveTrue, and GiveReward rolls and tallies a prize and spends
 * one step. When the steps run out, or no unopened neighbour is left, DealyOpenPopup shows game
 * over and OpenPopUP commits the tallies and opens the result popup, whose callback either spends
 * a ticket and resets through ReStart or leaves for the main scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ScottGarland;

public class BasementExplore_Event : EventManager
{
    private UserData ud;
    /// <summary>
    /// Steps left in this run; each opened block costs one. It starts at 5 plus the science lab
    /// skill bonus added in BasementStart or ReStart, e.g. a bonus of 2 gives 7 openings.
    /// </summary>
    private int mStepCount = 5;
    /// <summary>
    /// Key of the last opened block, or 0 before the first opening; OpenBlock checks every later
    /// tap against it.
    /// </summary>
    private int mPrevBlockNo = 0;
    private int mCropCount = 0;
    private int mMineralCount = 0;
    /// <summary>
    /// Gold is a BigInteger; it is formatted with NumberSymbolic for the label and passed to the
    /// popup as a string.
    /// </summary>
    private BigInteger mGoldCount = new BigInteger("0");
    private int mCashCount = 0;
    private int mTicketCount = 0;
    /// <summary>
    /// Stays false until the character and machines are shown at the end of BasementStart; OnClick
    /// drops block taps until then.
    /// </summary>
    private bool mStartFlag = false;
    /// <summary>
    /// Once set, moves upward (-5) are allowed as well; see OpenBlock and CheckOpenBlock.
    /// </summary>
    private bool mReverseFlag = false;
    /// <summary>
    /// Block objects keyed by number 1 to 30; filled in ViewStartData and cleared in ReStart.
    /// </summary>
    private Dictionary<int, GameObject> mBlockDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Block numbers the character may step onto next. It is seeded with the top row 1 to 5,
    /// cleared on each accepted move and refilled by CheckOpenBlock.
    /// </summary>
    private List<int> mCharacterMoveTrue = new List<int>();

    public UILabel mStepCountLabel;
    public UILabel mCropCountLabel;
    public UILabel mMineralCountLabel;
    public UILabel mGoldCountLabel;
    public UILabel mCashCountLabel;
    public GameObject mBlockParent;
    public GameObject mBlockPrefab;
    public GameObject mGameOver;
    /// <summary>
    /// Indexed by ud.userCharacter - 1, so character numbers are 1-based.
    /// </summary>
    public GameObject[] mMyCharacters;
    public GameObject mMachines;

    private GameObject mMyCharacter;
    

    // Start is called just before any of the
    // Update methods is called the first time.
    void Start()
    {
        StartCoroutine(BasementStart(false));
    }

    IEnumerator BasementStart(bool replayFlag)
    {
        // WaitForSeconds runs on scaled time, so the delays below could stall if timeScale had
        // been left at 0.
        Time.timeScale = 1;
        StartMain.Instance.PlayBgm("BGM_basement");
        StartMain.Instance.SendStats(14, 1);

        ud = DataInfo.Instance.getUserData();

        DataManager.Instance.SetMissionCountData(6, 1);

        // A replay skips these because ReStart has already added the step bonus and rebuilt the
        // grid before calling here with true.
        if (!replayFlag)
        {
            mStepCount = mStepCount + (int)DataManager.Instance.FindScienceLabSkillAbility(10);

            ViewStartData();
        }

        // At tutorial stage 2 the tutorial is started and its first toast is awaited before the
        // character appears.
        if(ud.tutorial == 2)
        {
            Basement_Explore_Tutorial.Instance.TutorialStart();
            yield return StartCoroutine(Basement_Explore_Tutorial.Instance.Step0());
        }

        // Any earlier stage is moved to 3, so later starts that read 3 skip the intro step.
        if (ud.tutorial < 3)
        {
            DataManager.Instance.SetTutorialFlag(3);
        }

        mMyCharacter = mMyCharacters[ud.userCharacter - 1];

        // Staggered reveal: the character appears after 1 s and the machines 2.1 s later, and only
        // then is input enabled.
        yield return new WaitForSeconds(1.0f);

        mMyCharacter.SetActive(true);

        yield return new WaitForSeconds(2.1f);

        mMachines.SetActive(true);
        
        mStartFlag = true;
    }

    public override void OnClick(GameObject gui)
    {
        if ("ship".Equals(gui.name))
        {
        }
        else if(gui.name.IndexOf("block_") >= 0)
        {
            if (!this.mStartFlag)
            {
                return;
            }

            // Block names are block_N, so the part after '_' is the block number, e.g. block_12
            // gives 12.
            int blockNo = int.Parse(gui.name.Split(new char[] { '_' })[1]);

            // With no steps left, taps are ignored; GiveReward has already ended the run.
            if (mStepCount > 0)
            {
                OpenBlock(blockNo, gui);
            }
        }

    }

    /// <summary>
    /// Creates the empty container named "item" that holds the blocks, with an NGUI grid of 138 by
    /// 136 cells, five per row; RemoveBlock finds it by that name.
    /// </summary>
    private GameObject CreateItemObject(GameObject parentObject, string keyStr)
    {
        GameObject obj = new GameObject("item");
        obj.name = "item";

        obj.transform.parent = parentObject.transform;
        obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        UIGrid _grid = obj.AddComponent<UIGrid>();
        _grid.arrangement = UIGrid.Arrangement.Horizontal;
        _grid.cellWidth = 138;
        _grid.cellHeight = 136;
        _grid.maxPerLine = 5;
        _grid.pivot = UIWidget.Pivot.Center;

        return obj;
    }

    /// <summary>
    /// Resets the counter labels and builds blocks 1 to 30 inside a fresh grid container. Only the
    /// top row starts as reachable: those five are added to mCharacterMoveTrue and show their touch
    /// marker, plus the Finger hint during the tutorial.
    /// </summary>
    private void ViewStartData()
    {
        mStepCountLabel.text = mStepCount.ToString();
        mCropCountLabel.text = "0";
        mMineralCountLabel.text = "0";
        mGoldCountLabel.text = "0";
        mCashCountLabel.text = "0";

        GameObject itemObj = CreateItemObject(mBlockParent, "block");

        for (int i = 1; i <= 30; i++)
        {
            GameObject obj = Instantiate(mBlockPrefab) as GameObject;
            obj.name = string.Format("block_{0}", i);
            obj.transform.parent = itemObj.transform;
            obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            obj.GetComponent<ClickEventReceiver>().Reciver = this.gameObject;

            if (i <= 5)
            {
                mCharacterMoveTrue.Add(i);
                obj.transform.FindChild("touch").gameObject.SetActive(true);
                if (StartMain.Instance.isTutorial)
                {
                    obj.transform.FindChild("Finger").gameObject.SetActive(true);
                }
            }

            mBlockDic.Add(i, obj);
        }

        // The grid lays out the 30 children as six rows of five, so +1 and -1 are horizontal
        // neighbours and +5 and -5 are the blocks below and above.
        itemObj.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Destroys the block container built by CreateItemObject, looked up by its "item" name.
    /// </summary>
    private void RemoveBlock()
    {
        if (mBlockParent.transform.FindChild("item") != null)
        {
            Destroy(mBlockParent.transform.FindChild("item").gameObject);
        }
    }

    /// <summary>
    /// Handles a tap on a block. The character moves only when the block is listed in
    /// mCharacterMoveTrue. The adjacency rules below then decide on their own whether the block is
    /// opened: CheckOpenBlock marks the next targets, then GiveReward spends the step.
    /// </summary>
    private void OpenBlock(int blockNo, GameObject blockObj)
    {
        if (CheckMove(blockNo))
        {
            mMyCharacter.transform.localPosition = new Vector3(blockObj.transform.localPosition.x - 20, blockObj.transform.localPosition.y - 195.0f, blockObj.transform.localPosition.z);
            // Cleared here, before CheckOpenBlock refills it with the new block's neighbours.
            mCharacterMoveTrue.Clear();
        }
        else
        {
            StartMain.Instance.PlayEffect("buy_fail");
        }

        // First opening: only a top-row block (1 to 5) can start a run.
        if (mPrevBlockNo == 0)
        {
            if (blockNo <= 5)
            {
                mPrevBlockNo = blockNo;
                CheckOpenBlock(blockNo);
                GiveReward(blockObj);
            }
        }
        else if (mPrevBlockNo > 0)
        {
            // Reaching the bottom row, by a step down from the row above, switches to four-way
            // movement for the rest of the run. Only ReStart resets the flag.
            if (blockNo >= 26 && blockNo == mPrevBlockNo + 5)
            {
                mReverseFlag = true;
            }

            if (mReverseFlag)
            {
                // Row edges: from a left-end block, -1 would wrap to the previous row's right end,
                // and from a right-end block, +1 would wrap to the next row's left end, so those
                // taps are dropped. Example: from 10, tapping 11 returns here.
                if (CheckLeftEnd(mPrevBlockNo))
                {
                    if (blockNo == mPrevBlockNo - 1)
                    {
                        return;
                    }
                }
                else if (CheckRightEnd(mPrevBlockNo))
                {
                    if (blockNo == mPrevBlockNo + 1)
                    {
                        return;
                    }
                }

                // In this mode all four neighbours count: above (-5), left, right and below (+5).
                // Example from 17: 12, 16, 18 or 22.
                if (blockNo == mPrevBlockNo - 5 ||
                    blockNo == mPrevBlockNo - 1 ||
                    blockNo == mPrevBlockNo + 1 ||
                    blockNo == mPrevBlockNo + 5)
                {
                    CheckOpenBlock(blockNo);

                    mPrevBlockNo = blockNo;
                    GiveReward(blockObj);
                }
            }
            else
            {
                // Same wrap guard as in the four-way branch.
                if (CheckLeftEnd(mPrevBlockNo))
                {
                    if (blockNo == mPrevBlockNo - 1)
                    {
                        return;
                    }
                }
                else if (CheckRightEnd(mPrevBlockNo))
                {
                    if (blockNo == mPrevBlockNo + 1)
                    {
                        return;
                    }
                }

                // Before the bottom row is reached, the character can only go left, right or down,
                // never back up. Example from 7: 6, 8 or 12.
                if (blockNo == mPrevBlockNo - 1 ||
                    blockNo == mPrevBlockNo + 1 ||
                    blockNo == mPrevBlockNo + 5)
                {
                    CheckOpenBlock(blockNo);

                    mPrevBlockNo = blockNo;
                    GiveReward(blockObj);
                }
            }
        }
    }

    /// <summary>
    /// Linear search of the reachable list; returns true when blockNo is in it.
    /// </summary>
    private bool CheckMove(int blockNo)
    {
        for(int i = 0; i< mCharacterMoveTrue.Count; i++)
        {
            if (blockNo == mCharacterMoveTrue[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Refreshes the tap markers after blockNo is opened. Each neighbour in the current movement
    /// mode whose BoxCollider2D is still enabled (meaning GiveReward has not opened it yet) is
    /// counted, added to mCharacterMoveTrue and shown as tappable. Every other block has its
    /// markers hidden. The count then decides whether the run is stuck.
    /// </summary>
    private void CheckOpenBlock(int blockNo)
    {
        int openBlockCount = 0;

        foreach(KeyValuePair<int,GameObject> item in mBlockDic)
        {
            if (mReverseFlag)
            {
                if (item.Key == blockNo - 5 ||
                    item.Key == blockNo - 1 ||
                    item.Key == blockNo + 1 ||
                    item.Key == blockNo + 5)
                {
                    if (item.Value.GetComponent<BoxCollider2D>().enabled)
                    {
                        openBlockCount++;
                        mCharacterMoveTrue.Add(item.Key);
                        item.Value.transform.FindChild("touch").gameObject.SetActive(true);
                        if (StartMain.Instance.isTutorial)
                        {
                            item.Value.transform.FindChild("Finger").gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        item.Value.transform.FindChild("touch").gameObject.SetActive(false);
                        if (StartMain.Instance.isTutorial)
                        {
                            item.Value.transform.FindChild("Finger").gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    item.Value.transform.FindChild("touch").gameObject.SetActive(false);
                    if (StartMain.Instance.isTutorial)
                    {
                        item.Value.transform.FindChild("Finger").gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (item.Key == blockNo - 1 ||
                        item.Key == blockNo + 1 ||
                        item.Key == blockNo + 5)
                {
                    if (item.Value.GetComponent<BoxCollider2D>().enabled)
                    {
                        openBlockCount++;
                        mCharacterMoveTrue.Add(item.Key);
                        item.Value.transform.FindChild("touch").gameObject.SetActive(true);
                        if (StartMain.Instance.isTutorial)
                        {
                            item.Value.transform.FindChild("Finger").gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        item.Value.transform.FindChild("touch").gameObject.SetActive(false);
                        if (StartMain.Instance.isTutorial)
                        {
                            item.Value.transform.FindChild("Finger").gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    item.Value.transform.FindChild("touch").gameObject.SetActive(false);
                    if (StartMain.Instance.isTutorial)
                    {
                        item.Value.transform.FindChild("Finger").gameObject.SetActive(false);
                    }
                }
            }
        }

        // The neighbour loop also picks up wrapped blocks at row ends. Example: for 10 it counted
        // 11, so here 11 comes off the count and its markers are hidden, leaving 9 and 15 as
        // targets. The count drops only when the collider is enabled, matching how the loop
        // counted. These blocks stay in mCharacterMoveTrue, and OpenBlock's edge checks stop them
        // from being opened.
        if (CheckLeftEnd(blockNo))
        {
            if (mBlockDic[blockNo - 1].GetComponent<BoxCollider2D>().enabled) openBlockCount--;

            mBlockDic[blockNo - 1].transform.FindChild("touch").gameObject.SetActive(false);
            if (StartMain.Instance.isTutorial)
            {
                mBlockDic[blockNo - 1].transform.FindChild("Finger").gameObject.SetActive(false);
            }
        }
        if (CheckRightEnd(blockNo))
        {
            if (mBlockDic[blockNo + 1].GetComponent<BoxCollider2D>().enabled) openBlockCount--;

            mBlockDic[blockNo + 1].transform.FindChild("touch").gameObject.SetActive(false);
            if (StartMain.Instance.isTutorial)
            {
                mBlockDic[blockNo + 1].transform.FindChild("Finger").gameObject.SetActive(false);
            }
        }

        // On the last step GiveReward ends the run; ending it here too would pay it twice.
        if ( openBlockCount == 0 && mStepCount > 1)
        {
            StartCoroutine(DealyOpenPopup());
        }
    }

    /// <summary>
    /// True for 6, 11, 16, 21 and 26, the first block of every row except the top; block 1 has no
    /// block 0 to wrap to. The inner test holds for all five values.
    /// </summary>
    private bool CheckLeftEnd(int blockNo)
    {
        if (blockNo == 6 || blockNo == 11 || blockNo == 16 || blockNo == 21 || blockNo == 26)
        {
            if ((blockNo - 1 > 0) || (blockNo - 5 > 0))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True for 5, 10, 15, 20 and 25. Block 30 is listed, but both 31 and 35 fail the inner test,
    /// so it returns false; there is no next row to wrap into.
    /// </summary>
    private bool CheckRightEnd(int blockNo)
    {
        if (blockNo == 5 || blockNo == 10 || blockNo == 15 || blockNo == 20 || blockNo == 25 || blockNo == 30)
        {
            if ((blockNo + 1 < 31) || (blockNo + 5 < 31))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Opens blockObj and pays one prize. Disabling its BoxCollider2D is what marks the block as
    /// opened for CheckOpenBlock. GetEventRateFlag(1) picks the prize kind 0 to 4; any other value
    /// gives no prize, but the step is still spent. Tallies stay in fields until OpenPopUP commits
    /// them.
    /// </summary>
    private void GiveReward(GameObject blockObj)
    {
        int eventRateFlag = DataManager.Instance.GetEventRateFlag(1);

        blockObj.transform.FindChild("touch").gameObject.SetActive(false);
        blockObj.GetComponent<BoxCollider2D>().enabled = false;
        if (StartMain.Instance.isTutorial)
        {
            blockObj.transform.FindChild("Finger").gameObject.SetActive(false);
        }

        switch (eventRateFlag)
        {
            case 0: // 작물
                StartMain.Instance.PlayEffect("basement_block_find");

                int _cropNo = DataManager.Instance.FindRareCropNo() + 1;
                // Only the count is kept; OpenPopUP looks up the crop number again when
                // committing.
                int _cropCount = iRandom.Range(3, 8);
                mCropCount += _cropCount;
                mCropCountLabel.text = mCropCount.ToString();
                blockObj.transform.FindChild("win").gameObject.SetActive(true);
                blockObj.transform.FindChild("reward").FindChild("crop").gameObject.SetActive(true);
                break;
            case 1: // 광물
                StartMain.Instance.PlayEffect("basement_block_find");

                int _mineralNo = DataManager.Instance.FindRareMineralNo() + 1;
                int _mineralCount = iRandom.Range(3, 8);
                mMineralCount += _mineralCount;
                mMineralCountLabel.text = mMineralCount.ToString();
                blockObj.transform.FindChild("win").gameObject.SetActive(true);
                blockObj.transform.FindChild("reward").FindChild("mineral").gameObject.SetActive(true);
                break;
            case 2: // 캐시
                StartMain.Instance.PlayEffect("basement_block_find");

                int _cashCount = iRandom.Range(3, 11);
                mCashCount += _cashCount;
                mCashCountLabel.text = mCashCount.ToString();
                blockObj.transform.FindChild("win").gameObject.SetActive(true);
                blockObj.transform.FindChild("reward").FindChild("cash").gameObject.SetActive(true);
                break;
            case 3: // 미지의 행성 이용권
                StartMain.Instance.PlayEffect("basement_block_find");

                // Tickets are added one at a time and have no counter label.
                mTicketCount = mTicketCount + 1;
                blockObj.transform.FindChild("win").gameObject.SetActive(true);
                blockObj.transform.FindChild("reward").FindChild("ticket").gameObject.SetActive(true);
                break;
            case 4: // 골드
                StartMain.Instance.PlayEffect("basement_block_find");

                // The loop leaves _explorationLv at the last comma-separated entry of
                // collectCropNo, e.g. "2,5,9" gives 9; that crop's price sets the gold value.
                int _explorationLv = 0;
                UserData _ud = DataInfo.Instance.getUserData();
                {
                    O2DefecatorData _o2DefecatorData = DataManager.Instance.FindO2DefecatorData(_ud.o2DefecatorLv);
                    foreach (string item in _o2DefecatorData.collectCropNo.Split(new char[] { ',' }))
                    {
                        _explorationLv = int.Parse(item);
                    }
                }
                CropData _cropData = DataManager.Instance.FindCropData(_explorationLv);
                // Gold = price × 10 × farmer count × h2OGeneratorLv, e.g. price 4, 3 farmers and
                // level 2 give 240. The product is formed in the fields' own types before the
                // BigInteger conversion, and is 0 when there are no farmers.
                BigInteger _goldCount = (BigInteger)((_cropData.price * 10) * _ud.farmerList.Count * _ud.h2OGeneratorLv);
                mGoldCount = mGoldCount + _goldCount;
                mGoldCountLabel.text = NumberSymbolic.parseNumberSymbol(mGoldCount.ToString());
                blockObj.transform.FindChild("win").gameObject.SetActive(true);
                blockObj.transform.FindChild("reward").FindChild("gold").gameObject.SetActive(true);
                break;
        }

        // Every opening spends one step whatever the prize; reaching 0 ends the run here.
        mStepCount = mStepCount - 1;
        mStepCountLabel.text = mStepCount.ToString();

        if (mStepCount <= 0)
        {
            StartCoroutine(DealyOpenPopup());
        }
    }

    /// <summary>
    /// Shows the game-over banner for 1.5 s, then opens the result popup. In the tutorial, Step1 is
    /// started without waiting, so its toast runs alongside the popup.
    /// </summary>
    IEnumerator DealyOpenPopup()
    {
        StartMain.Instance.PlayEffect("game_over");
        mGameOver.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        mGameOver.SetActive(false);

        if (StartMain.Instance.isTutorial)
        {
            StartCoroutine(Basement_Explore_Tutorial.Instance.Step1());
        }
        OpenPopUP();
    }

    /// <summary>
    /// Commits the run's tallies to DataManager before the result popup is shown, so the rewards
    /// are stored whichever button is pressed. param carries the totals for display, with gold as a
    /// string.
    /// </summary>
    private void OpenPopUP()
    {
        Hashtable param = new Hashtable();
        param.Add("type", 1);
        param.Add("cropCount", mCropCount);
        param.Add("mineralCount", mMineralCount);
        param.Add("goldCount", mGoldCount.ToString());
        param.Add("cashCount", mCashCount);
        param.Add("ticketCount", mTicketCount);
        param.Add("tutorial", StartMain.Instance.isTutorial);

        if (mCropCount > 0)
        {
            // The crop number is looked up at commit time, and all crops found this run are stored
            // under that one number.
            int _cropNo = DataManager.Instance.FindRareCropNo() + 1;
            DataManager.Instance.SetUserCropMineralData(1, _cropNo, 2, mCropCount, true, true, false);
        }

        if (mMineralCount > 0)
        {
            int _mineralNo = DataManager.Instance.FindRareMineralNo() + 1;
            DataManager.Instance.SetUserCropMineralData(2, _mineralNo, 2, mMineralCount, true, true, false);
        }

        if (mGoldCount > 0)
        {
            DataManager.Instance.SetUserGold(mGoldCount, false, false);            
        }

        if (mCashCount > 0)
        {
            DataManager.Instance.SetUserCash(mCashCount);
        }

        if (mTicketCount > 0)
        {
            DataManager.Instance.SetTicketData(mTicketCount);
        }

        // Counts the finished run toward the daily mission.
        DataManager.Instance.SetDayMissionCountData(6, 1);

        string msg = Localization.Get("INGAME_SCRIPT_3");
        MainPopup.Instance.OpenPopUP("BasementExploreFinish", msg, FinishPopupCallBack, param, false);
    }

    /// <summary>
    /// Popup result: OK spends one ticket and starts a new run in this scene; otherwise the
    /// tutorial flag is cleared and the scene is replaced by scene_ingame.
    /// </summary>
    private void FinishPopupCallBack(bool bOK, object caller)
    {
        if (bOK)
        {
            DataManager.Instance.SetTicketData(-1);
            StartCoroutine(ReStart());
        }
        else
        {
            StartMain.Instance.isTutorial = false;
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "scene_ingame", null, 0.5f);
        }
    }

    /// <summary>
    /// Resets every run field to its start value behind a fade, rebuilds the grid, then calls
    /// BasementStart(true), which skips the setup done here. mStartFlag stays false, so taps are
    /// ignored until BasementStart finishes its delays.
    /// </summary>
    IEnumerator ReStart()
    {
        yield return StartCoroutine(StartMain.Instance.fadeIn(null, 0.5f));

        mStepCount = 5;
        mPrevBlockNo = 0;
        mCropCount = 0;
        mMineralCount = 0;
        mGoldCount = 0;
        mCashCount = 0;
        mTicketCount = 0;
        mStartFlag = false;
        mReverseFlag = false;
        mBlockDic.Clear();
        mCharacterMoveTrue.Clear();

        // The character is hidden and returned to its start transform until BasementStart shows it
        // again.
        mMyCharacter.SetActive(false);
        mMyCharacter.transform.localPosition = new Vector3(0.0f, 380.0f, 0.0f);
        mMyCharacter.transform.localRotation = new Quaternion(0.0f, -180.0f, 0.0f, 0.0f);
        mMyCharacter.transform.localScale = new Vector3(80.0f, 80.0f, 0.0f);

        // The same bonus BasementStart adds on the first run, e.g. 5 + 2 gives 7 steps.
        mStepCount = mStepCount + (int)DataManager.Instance.FindScienceLabSkillAbility(10);

        // The old container is removed before ViewStartData builds a new one under the same "item"
        // name.
        RemoveBlock();
        ViewStartData();

        yield return StartCoroutine(StartMain.Instance.fadeOut(null, 0.5f));
        yield return new WaitForEndOfFrame();

        StartCoroutine(BasementStart(true));
    }
}
