/*
 * Runs a clickable alien that appears beside a farmer, plays an entrance and waits for a tap, then
 * removes itself. It pays a random reward only when tapped within the first timed window. Steps
 * are requested by assigning mAlienAction, and Update passes each request to AlienAction, which
 * starts the matching step coroutine. OnClick and the step coroutines share mClickFlag,
 * mRewardFlag and mActionStartFlag. A tap stops every running step and jumps to the removal step.
 * The linked farmer is looked up in InGame_Event dictionaries by a "number_type" key parsed from
 * the object's name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ScottGarland;

public class FarmAlien : MonoBehaviour
{
    /////////////////////
    /// Key
    /// mFarmerDic["0_2"] <= No:0, type:2 NormalFarmer
    /// mUFOImpedeFarmerDic["2_2"] <= No:2, type:2 FarmCorn
    ////////////////////

    public enum ALIEN_ACTION
    {
        NONE,
        STEP1,
        STEP2,
        STEP3,
    };

    /// <summary>
    /// Pending step request. Update reads it, resets it to NONE and runs it, so assigning the same
    /// value twice before the next frame still starts one coroutine.
    /// </summary>
    public ALIEN_ACTION mAlienAction;

    public GameObject mCharacterObj;
    public GameObject mLaser;
    public GameObject mReward;

    private UserData ud;

    private bool mClickFlag;

    /// <summary>
    /// Stays true only while a tap can still earn a reward. ActionStep1's timeout and the OnEnable
    /// restart both clear it, and OnClick forwards its value to the impeded farmer.
    /// </summary>
    private bool mRewardFlag = true;

    private int mFarmerNo;
    private int mFarmerType;

    /// <summary>
    /// True only inside ActionStep1's entrance window. If the object is disabled and re-enabled
    /// during that window, OnEnable resumes at the waiting step with no reward.
    /// </summary>
    private bool mActionStartFlag;
    private string[] aniName = {"alien_1","alien_2","alien_3"};     //0:equal animation, 1:equal animation(loop), 2:easing animation
    

	// Use this for initialization
	void Start ()
    {
        ud = DataInfo.Instance.getUserData();

        // For a name like "a_b_0_2", parts 2 and 3 give number 0 and type 2. A name with fewer
        // than four underscore parts throws here.
        mFarmerNo = int.Parse(this.gameObject.name.Split('_')[2]);          //0
        mFarmerType = int.Parse(this.gameObject.name.Split('_')[3]);        //2

        mAlienAction = ALIEN_ACTION.STEP1;

        // Count
        DataManager.Instance.SetMissionCountData(DataManager.MISSION_COUNT_TYPE.CAUPTURE_UFO, 1);
    }

    void Update()
    {
        if (mAlienAction != ALIEN_ACTION.NONE)
        {
            // The field is cleared before dispatch so that a step started now can queue the next
            // one without having its request wiped.
            ALIEN_ACTION tempAction = mAlienAction;
            mAlienAction = ALIEN_ACTION.NONE;
            AlienAction(tempAction);
        }
    }

    void OnEnable()
    {
        // On the first enable this flag is still false, so this branch only runs when the object
        // comes back during the entrance window.
        if (mActionStartFlag == true)
        {
            // Laser
            mLaser.SetActive(true);

            mActionStartFlag = false;
            mRewardFlag = false;
            StartCoroutine(ActionStep2());
        }
    }

    void OnClick()
    {
        mClickFlag = true;
        // Turning the collider off keeps a second tap from paying twice or adding the farmer to
        // mCheckUFOFarmerDic twice, where Dictionary.Add would throw on the duplicate key.
        gameObject.GetComponent<BoxCollider2D>().enabled = false;


        if (mRewardFlag == true)
        {
            // Give Reward
            GiveReward();
        }


        string key = string.Format("{0}_{1}", mFarmerNo, mFarmerType);
        if (InGame_Event.Instance.mUFOImpedeFarmerDic.ContainsKey(key) == true)
        {
            GameObject tempObj = InGame_Event.Instance.mUFOImpedeFarmerDic[key];
            // The farmer is told whether the tap came in time before the entry is removed, so it
            // is notified once per alien.
            tempObj.GetComponent<Farmer>().SetAlienImpede(mRewardFlag);

            // dic
            InGame_Event.Instance.mUFOImpedeFarmerDic.Remove(key);
        }

        if (InGame_Event.Instance.mFarmerDic.ContainsKey(key) == true)
        {
            GameObject tempObj = InGame_Event.Instance.mFarmerDic[key];

            InGame_Event.Instance.mCheckUFOFarmerDic.Add(key, tempObj);
        }


        // Stops ActionStep1's timeout and ActionStep2's polling so neither can queue STEP2 or
        // STEP3 after this tap has already queued STEP3.
        StopAllCoroutines();

        mLaser.SetActive(false);
        mAlienAction = ALIEN_ACTION.STEP3;
    }


    //////////////////////////////////////////////////////////////////////////////////

    private void AlienAction(ALIEN_ACTION action)
    {
        switch (action)
        {
            case ALIEN_ACTION.STEP1:
                StartCoroutine(ActionStep1());
                break;

            case ALIEN_ACTION.STEP2:
                StartCoroutine(ActionStep2());
                break;

            case ALIEN_ACTION.STEP3:
                StartCoroutine(ActionStep3());
                break;
        }


    }

    /// <summary>
    /// Alien 등장 액션
    /// </summary>
    private IEnumerator ActionStep1()
    {
        mActionStartFlag = true;

        // equal
        mCharacterObj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, aniName[0], false);
        yield return new WaitForSeconds(1f);

        mCharacterObj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, aniName[1], true);
        // Together with the 1 s entrance, this gives a 5 s window. A tap stops this coroutine, so
        // reaching the next lines means no tap arrived in time.
        yield return new WaitForSeconds(4f);

        // 시간안에 응답없을 시의 Action
        mActionStartFlag = false;
        mRewardFlag = false;
        mAlienAction = ALIEN_ACTION.STEP2;
    }

    /// <summary>
    /// Click 대기
    /// </summary>
    private IEnumerator ActionStep2()
    {
        mCharacterObj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, aniName[1], true);
        yield return new WaitForEndOfFrame();

        // Laser
        mLaser.SetActive(true);

        // Polls mClickFlag once per frame until a tap. OnClick also stops coroutines itself, so
        // this branch matters only when the flag was already set.
        while (true)
        {
            if (mClickFlag == true)
            {
                // Laser
                mLaser.SetActive(false);

                mAlienAction = ALIEN_ACTION.STEP3;
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 삭제 action
    /// </summary>
    private IEnumerator ActionStep3()
    {
        yield return new WaitForEndOfFrame();
        mCharacterObj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, aniName[2], false);
        // The removal animation gets 3 s before the object is destroyed.
        yield return new WaitForSeconds(3f);
         


        Destroy(gameObject);
    }



    /// <summary>
    /// 보상 지급
    /// </summary>
    private void GiveReward()
    {
        // The returned flag selects the reward kind. Any value other than 0–4 grants nothing and
        // shows no reward label.
        int rewardFlag = DataManager.Instance.GetEventRateFlag((int)DataManager.EVENT_ID.GIFT_ALIEN);

        switch (rewardFlag)
        {
            // 일반작물
            case 0:
                // The crop granted is the one numbered after FindRareCropNo's result; a result of
                // 4 gives crop 5.
                int findNormalCropNo = DataManager.Instance.FindRareCropNo()+1;
                int normalCrop = iRandom.Range(1, 6);
                DataManager.Instance.SetUserCropMineralData((int)ITEM_TYPE.CORP, findNormalCropNo, 2, normalCrop, true, true);   // type 2
                // Reward
                mReward.transform.FindChild("crop").FindChild("Label").GetComponent<UILabel>().text = string.Format("+{0}", normalCrop);
                mReward.transform.FindChild("crop").gameObject.SetActive(true);
                break;

            // 일반광물
            case 1:
                // 다음광물 No
                int findNormalMineralNo = DataManager.Instance.FindRareMineralNo() + 1;

                int normalMineral = iRandom.Range(1, 6);
                DataManager.Instance.SetUserCropMineralData((int)ITEM_TYPE.MINERAL, findNormalMineralNo, 2, normalMineral, true, true);  // type 2
                // Reward
                mReward.transform.FindChild("mineral").FindChild("Label").GetComponent<UILabel>().text = string.Format("+{0}", normalMineral);
                mReward.transform.FindChild("mineral").gameObject.SetActive(true);
                break;

            // 캐쉬
            case 2:
                int cash = iRandom.Range(3, 6);
                DataManager.Instance.SetUserCash(cash);
                // game event
                if (InGame_Event.isInGameEvent == true)
                {
                    MenuBar.Instance.ViewGoldCashUI();
                }
                // Reward
                mReward.transform.FindChild("cash").FindChild("Label").GetComponent<UILabel>().text = string.Format("+{0}", cash);
                mReward.transform.FindChild("cash").gameObject.SetActive(true);
                break;

            // 티켓
            case 3:
                DataManager.Instance.SetTicketData(1);
                MenuBar.Instance.ViewTicketData();
                // Reward
                mReward.transform.FindChild("ticket").FindChild("Label").GetComponent<UILabel>().text = "+1";
                mReward.transform.FindChild("ticket").gameObject.SetActive(true);
                break;

            // 일정시간 수입
            case 4:
                int tempNo = 0;
                O2DefecatorData tod = DataManager.Instance.FindO2DefecatorData(ud.o2DefecatorLv);
                string[] collectCrop = tod.collectCropNo.Split(',');
                // Only the last parsed entry survives the loop: "3,7,12" leaves tempNo at 12. An
                // empty entry makes int.Parse throw.
                foreach (string cropNo in collectCrop)
                {
                    tempNo = int.Parse(cropNo);
                }
                CropData tempCd = DataManager.Instance.FindCropData(tempNo);
                // 기본가격 * 10 * 농부수 * H2O Generator
                BigInteger gold = tempCd.price * 10 * ud.farmerList.Count * ud.h2OGeneratorLv;
                DataManager.Instance.SetUserGold(gold);
                // game event
                if (InGame_Event.isInGameEvent == true)
                {
                    MenuBar.Instance.ViewGoldCashUI();
                }
                // Reward
                mReward.transform.FindChild("gold").FindChild("Label").GetComponent<UILabel>().text = string.Format("+{0}", NumberSymbolic.parseNumberSymbol(gold.ToString()));
                mReward.transform.FindChild("gold").gameObject.SetActive(true);
                break;
        }



    }
}
