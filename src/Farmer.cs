/*
 * Drives one worker character in the field scene. It reads its type and number from the GameObject
 * name, loads its data and skill bonuses, then loops through work, a treasure roll, crop
 * discovery, a countdown and a harvest payout. Update turns the queued mFarmerAction into one
 * coroutine per frame, and each coroutine queues the next step by writing mFarmerAction back.
 * Fever time from InGame_Event adds fever start and end handling, and a UFO impede hides the
 * worker until SetAlienImpede releases it. While the object is disabled, a chain of Invoke calls
 * replaces the coroutine loop, and AbsenceTime estimates crops gained over a span of seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

public class Farmer : MonoBehaviour {

    /// <summary>
    /// Animation names used by index: 0 walking, 1 working, 2 dancing, 3 waiting, 4 harvest.
    /// ActionFeverEnd and SetAlienImpede also compare these literal strings, so renaming one here
    /// means changing those checks too.
    /// </summary>
    private string[] aniName = {"0walking", "1working", "2dancing", "3waiting", "4harvest"};
    /// <summary>
    /// Effect-track animations: index 0 plays for FEVER and index 1 for DANCE in ActionFeverStart.
    /// </summary>
    private string[] effectAniName = { "1speedup", "2dance" };

    public GameObject mTreasure;
    public GameObject mCropIcon;
    public GameObject[] mGetCropIcons;
    public GameObject mImpede;

    /// <summary>
    /// Pending action that Update consumes once per frame. Coroutines and outside callers queue the
    /// next state by writing it, and NONE means nothing is queued.
    /// </summary>
    public FARMER_ACTION mFarmerAction = FARMER_ACTION.NONE;

    private GameObject mCharacterObj;

    private int mFarmerNo;
    private int mFarmerType;

    private FarmerData fd;   
    private UserData ud;

    /// <summary>
    /// Crop picked by the current discovery, where 0 means none. CollectionAction and
    /// InvokeWorkAction fill these only when they are zero, so a crop found before a disable
    /// survives re-enable. GetCropAction clears them after a payout.
    /// </summary>
    private int mFindCropType;
    private int mFindCropNo;

    private UserFarmerData ufd;

    /// <summary>
    /// Set when a crop is found but the payout has to wait. Update then pays it out once
    /// DataManager.mLoadageFlag is true and no fever is running.
    /// </summary>
    private bool mInfiniteStandbyFlag;
    /// <summary>
    /// Critical roll for the current crop. It doubles the payout and selects the critical icon
    /// backgrounds.
    /// </summary>
    private bool mCritical;

    /// <summary>
    /// Skill bonuses filled by CheckSkill. They stay 0 when the farmer has no matching learned
    /// skill, which leaves every formula at its base value.
    /// </summary>
    private float mSkillCropCount;
    private float mSkillTreasure;
    private float mSkillAutoAcquire;
    private float mSkillPlant;
    private float mSkillCritical;

    /// <summary>
    /// mFeverFlag mirrors the InGame_Event fever state each frame. The start and end flags detect
    /// the edges, so each fever transition queues exactly one FEVER_START or FEVER_END.
    /// </summary>
    private bool mFeverFlag;
    private bool mFeverStartFlag;
    private bool mFeverEndFlag;   

    /// <summary>
    /// True between OnDisable and OnEnable. While it is set, GetCropAction queues plain WORK
    /// instead of the fever-dependent choice.
    /// </summary>
    private bool mInvokeFlag;

    /// <summary>
    /// SetAlienImpede(false) sets mUfoFlag to end ActionAlienRestart's polling loop.
    /// mImpedeStartFlag covers ActionAlien's 5.5 s lead-in, and mImpedeFlag covers the blocked
    /// phase.
    /// </summary>
    private bool mUfoFlag;
    private bool mImpedeStartFlag;
    private bool mImpedeFlag;

    /// <summary>
    /// Seconds left before the found crop pays out, counted down in 0.1 steps by CollectionAction
    /// or InvokeTimeSec. Both use this field, so a countdown resumes from the same value across
    /// disable and enable.
    /// </summary>
    private float mWrokWaitTime;
    /// <summary>
    /// True while CollectionAction's countdown runs. DelayInvokeGetCrop reads it to continue that
    /// countdown instead of starting a new work cycle.
    /// </summary>
    private bool mWaitFlag;

    /// <summary>
    /// Allows one treasure at a time: CheckTreasure returns false while this is set, until
    /// SetFindTreasureFlag clears it.
    /// </summary>
    private bool mFindTreasureFlag;

    /// <summary>
    /// Visibility state. GetCropAction shows the gain icons only while it is true.
    /// </summary>
    private bool mOnEnableFlag;

    void Start()
    {
        ud = MonoSingleton<DataInfo>.Instance.getUserData();        
        // The name is split on '_' with the type at index 1 and the number at index 2; for example
        // "x_2_7" gives type 2, number 7. Types 1 and 2 pick different data tables, and any other
        // type leaves fd null.
        mFarmerType = int.Parse(gameObject.name.Split('_')[1]);
        mFarmerNo = int.Parse(gameObject.name.Split('_')[2]);
        if (mFarmerType == 1)
        {
            fd = MonoSingleton<DataManager>.Instance.FindFarmerData(mFarmerNo);
        }
		else if (mFarmerType == 2)
        {
            fd = MonoSingleton<DataManager>.Instance.FindFarmerAlienData(mFarmerNo);
        }

        mCropIcon.SetActive(false);
        ViewGetCropIcon(false);

        mCharacterObj = gameObject.transform.FindChild("character").gameObject;

        // Skills must be read before the first work cycle because the timing and payout formulas
        // use the mSkill fields. Queuing WORK starts the loop on the first Update.
        CheckSkill();
        mFarmerAction = FARMER_ACTION.WORK;
        SetNameTag();
        CheckFlamme();
    }

    void Update()
    {
        if (MonoSingleton<InGame_Event>.Instance.mFeverTime == InGame_Event.FEVER_TIME.NONE)
        {
            mFeverFlag = false;
        }
        else
        {
            mFeverFlag = true;
        }

        // While impeded nothing is dispatched. Queued actions wait until ActionAlienRestart clears
        // mImpedeFlag.
        if (!mImpedeFlag)
        {
            if (mFeverFlag && !mFeverStartFlag)
            {
                mFeverStartFlag = true;
                mFeverEndFlag = true;
                mFarmerAction = FARMER_ACTION.FEVER_START;
            }
            else if (!mFeverFlag && mFeverEndFlag)
            {
                mFeverStartFlag = false;
                mFeverEndFlag = false;
                mFarmerAction = FARMER_ACTION.FEVER_END;
            }

            if (mFarmerAction != FARMER_ACTION.NONE)
            {
                // The action is copied and reset before dispatch because the started coroutine
                // runs synchronously up to its first yield. Some coroutines, such as
                // ActionFeverStart, write mFarmerAction in that part, and resetting after the call
                // would erase what they queued.
                FARMER_ACTION farmerAction = mFarmerAction;
                mFarmerAction = FARMER_ACTION.NONE;
                FarmerAction(farmerAction);
            }

            // Standby payout: a crop that was held back is paid as soon as mLoadageFlag is true
            // outside fever. GetCropAction clears mInfiniteStandbyFlag, so this fires once.
            if (DataManager.mLoadageFlag)
            {
                if (mInfiniteStandbyFlag)
                {
                    if (!mFeverFlag)
                    {
                        GetCropAction();
                    }
                }
            }
        }
    }

    void OnEnable()
    {
        // Re-enabling cancels the Invoke chain that ran while disabled and goes back to
        // coroutines. With a crop still pending, WAIT re-shows the icon and CollectionAction keeps
        // the remaining mWrokWaitTime. In standby nothing is queued, because Update handles the
        // payout.
        mOnEnableFlag = true;
        mInvokeFlag = false;
        CancelInvoke("InvokeTimeSec");
        CancelInvoke("InvokeWork");
        CancelInvoke("InvokeWorkAction");
        CancelInvoke("InvokeGetCrop");

        if (mImpedeStartFlag)
        {
            StartCoroutine(ActionAlienRestart());
        }
        else if(mImpedeFlag)
        {
            StartCoroutine(ActionAlienRestart());
        }
        else
        {             
            if (!mInfiniteStandbyFlag)
            {
                if (mFindCropNo > 0)
                {
                    mFarmerAction = FARMER_ACTION.WAIT;
                }
                else
                {
                    mFarmerAction = FARMER_ACTION.WORK;
                }
            }
        }
    }

    void OnDisable()
    {
        mOnEnableFlag = false;
        // Coroutines end when the object is deactivated, so the name-started work coroutine is
        // stopped here and control passes to the Invoke chain. The fd check skips this when no
        // data was loaded.
        StopCoroutine("ActionWrok");
        if (fd != null)
        {
            mInvokeFlag = true;
            DelayInvokeGetCrop();
        }
    }

    void OnClick()
    {
        OnClickAction();
    }

    private void FarmerAction(FARMER_ACTION action)
    {
        // Some coroutines are started by name string so they can be stopped by name elsewhere;
        // StopCoroutine(string) only affects coroutines that were started with a string.
        switch (action)
        {
            case FARMER_ACTION.WALK: StartCoroutine(ActionWalk()); break;
            case FARMER_ACTION.WORK: StartCoroutine("ActionWrok"); break;
            case FARMER_ACTION.DANCE: StartCoroutine("ActionDance"); break;
            case FARMER_ACTION.WAIT: StartCoroutine(ActionWait()); break;
            case FARMER_ACTION.FEVER_START: StartCoroutine(ActionFeverStart()); break;
            case FARMER_ACTION.FEVER_END: StartCoroutine(ActionFeverEnd()); break;
            case FARMER_ACTION.ALIEN : StartCoroutine(ActionAlien()); break;
        }
    }

    IEnumerator ActionAlien()
    {
        // Starts a 5.5 s lead-in during which the farmer keeps working. After it, the other
        // coroutines are stopped and the farmer is hidden behind mImpede until released.
        mImpedeStartFlag = true;
        yield return new WaitForSeconds(5.5f);

        mImpedeStartFlag = false;
        StopAllCoroutines();

        mImpedeFlag = true;
        yield return StartCoroutine(ActionAlienRestart());
    }

    IEnumerator ActionAlienRestart()
    {       
        // Runs both after ActionAlien and from OnEnable when an impede was active at disable, so
        // the block lasts across a disable. It polls once per frame until SetAlienImpede(false)
        // sets mUfoFlag, then shows the character and queues WORK.
        mCropIcon.SetActive(false);
        ViewGetCropIcon(false);

        mImpede.SetActive(true);
        mCharacterObj.SetActive(false);

        while (true)
        {
            if (mUfoFlag)
            {
                mImpedeStartFlag = false;
                mUfoFlag = false;
                mImpedeFlag = false;
                mImpede.SetActive(false);
                mCharacterObj.SetActive(true);
                mFarmerAction = FARMER_ACTION.WORK;

                yield break;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator ActionFeverStart()
    {
        gameObject.transform.FindChild("effect").gameObject.SetActive(true);
        string tempAniName = string.Empty;

        // Pays out any pending crop before the fever animation starts. Because the fever flag is
        // already set, GetCropAction applies the fever multiplier to that crop.
        GetCropAction();

        // If the fever time is neither FEVER nor DANCE, tempAniName stays empty and no next action
        // is set here.
        switch (MonoSingleton<InGame_Event>.Instance.mFeverTime)
        {
            case InGame_Event.FEVER_TIME.FEVER: tempAniName = effectAniName[0]; mFarmerAction = FARMER_ACTION.WORK; break;
            case InGame_Event.FEVER_TIME.DANCE: tempAniName = effectAniName[1]; mFarmerAction = FARMER_ACTION.DANCE; break;
        }        

        gameObject.transform.FindChild("effect").GetComponent<SkeletonAnimation>().state.SetAnimation(0, tempAniName, true);

        yield return new WaitForEndOfFrame();
    }

    IEnumerator ActionFeverEnd()
    {        
        // Cancels a countdown in progress. When mLoadageFlag is set the found crop is discarded
        // and work restarts; otherwise the next action follows the character's current animation.
        StopCoroutine("CollectionAction");
        gameObject.transform.FindChild("effect").gameObject.SetActive(false);
        mCharacterObj.GetComponent<SkeletonAnimation>().timeScale = 1.0f;

        if (DataManager.mLoadageFlag)
        {
            mWrokWaitTime = 0.0f;
            mFindCropType = 0;
            mFindCropNo = 0;
            mCritical = false;
            mCropIcon.SetActive(false);
            mFarmerAction = FARMER_ACTION.WORK;
        }
        else
        {
            string stateAniName = mCharacterObj.GetComponent<SkeletonAnimation>().AnimationName;

            // 노는
            if ("2dancing".Equals(stateAniName))
            {
                mFarmerAction = FARMER_ACTION.WAIT;
            }
            // 아이템 생성 애니 종류.
            else if ("4harvest".Equals(stateAniName) || "1working".Equals(stateAniName) || "0walking".Equals(stateAniName))
            {
                mFarmerAction = FARMER_ACTION.WORK;
            }
			// 수확 가능한 상태
            else if ("3waiting".Equals(stateAniName))
            {
                // A farmer holding a crop keeps its waiting loop and icon, and nothing is queued.
                // The standby flag set in CollectionAction lets Update pay out later.
                mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, stateAniName, true);
            }
            // 나머지는..
            else
            {
                mFarmerAction = FARMER_ACTION.WORK;
            }
        }

        yield return new WaitForEndOfFrame();
    }

    IEnumerator ActionWalk()
    {
        yield return new WaitForEndOfFrame();
        mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, aniName[0], true);
    }

    IEnumerator ActionDance()
    {
        // Stops both work and any pending harvest so the dance replaces them. CollectionAction is
        // started by name so ActionFeverEnd and GetCropActionCoroutine can stop it.
        StopCoroutine("ActionWrok");
        StopCoroutine("GetCropActionCoroutine");
        mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, aniName[2], true);
        yield return StartCoroutine("CollectionAction");
    }

    IEnumerator ActionWrok()
    {
        StopCoroutine("ActionDance");
        StopCoroutine("GetCropActionCoroutine");

        // Work duration in seconds, taken from iRandom.Range(1, 9). During tutorial step 0, before
        // the tutorial is completed, it is fixed at 2.
        int sec = iRandom.Range(1, 9);

        string tempAniName = aniName[1];
        // Farmer number 29 plays its own animation during fever.
        if (mFarmerNo == 29 && mFeverFlag)
        {
            tempAniName = "5speedup";
        }

        if (MonoSingleton<StartMain>.Instance.isTutorial)
        {
            if (MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 0 && ud.tutorial == 0)
            {
                sec = 2;
            }
        }

        mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, tempAniName, true);
            
        yield return new WaitForSeconds(sec);
       
        // Treasure roll after work. On a win, the harvest animation plays at double speed, a
        // treasure spawns and WORK is queued again with no crop search. On a loss, WAIT is queued,
        // which looks for a crop.
        if (CheckTreasure())
        {
            mCharacterObj.GetComponent<SkeletonAnimation>().timeScale = 2.0f;
            Spine.TrackEntry trackEntry = mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, aniName[4], false);
            yield return new Spine.Unity.WaitForSpineAnimationComplete(trackEntry);
            mCharacterObj.GetComponent<SkeletonAnimation>().timeScale = 1.0f;
            mFindTreasureFlag = true;
			
			// 스폰
            GameObject tempObj = Instantiate(mTreasure) as GameObject;
            tempObj.name = "treasure";
            // The treasure goes under the "treasures" child of this object's grandparent. It is
            // placed left of the farmer by a random offset from iRandom.Range(1, 50) and 10 units
            // higher.
            tempObj.transform.parent = gameObject.transform.parent.parent.FindChild("treasures").transform;
            int tempSu = iRandom.Range(1, 50);
            tempObj.transform.localPosition = new Vector3(gameObject.transform.localPosition.x - tempSu, gameObject.transform.localPosition.y + 10f, 0f);
            tempObj.transform.localScale = new Vector3(1f, 1f, 1f);

            tempObj.GetComponent<InGameTreasure>().SetParam(1, mFarmerNo, mFarmerType);
            mFarmerAction = FARMER_ACTION.WORK;            
        }
        else
        {
            mFarmerAction = FARMER_ACTION.WAIT;
        }
    }

    IEnumerator ActionWait()
    {
        // Stops work so a WAIT queued from OnEnable does not run alongside a work loop.
        StopCoroutine("ActionWrok");
        yield return new WaitForEndOfFrame();
        mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, aniName[3], true);
        yield return StartCoroutine("CollectionAction");
    }

    #region ===== 가스톤 수집 코루틴
    /// <summary>
    /// 가스톤 수집 코루틴
    /// </summary>
    /// <returns></returns>
    IEnumerator CollectionAction()
    {
        // FindCropNo returns a table with "type" and "cropNo" entries. A null result means nothing
        // was found, and the farmer goes back to work.
        Hashtable teble = MonoSingleton<DataManager>.Instance.FindCropNo(mSkillPlant, MonoSingleton<DataManager>.Instance.FindSkillValue(1, 7));
        if (teble == null)
        {
            mFarmerAction = FARMER_ACTION.WORK;
            yield break;
        }

        int cropType = (int)teble["type"];//카트 타입
        int cropNo = (int)teble["cropNo"]; //카트 번호

        if (MonoSingleton<StartMain>.Instance.isTutorial)
        {
            if (MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 0 && ud.tutorial == 0)
            {
                cropType = 1;
                cropNo = 1;
            }
        } 
         

        // Only empty slots are filled, so a crop found before a disable is kept when OnEnable
        // queues WAIT again.
        if (mFindCropType == 0)
        {
            mFindCropType = cropType;
        }
        if (mFindCropNo == 0)
        {
            mFindCropNo = cropNo;
        }

        // Critical is rolled again each time this coroutine runs, including when it resumes after
        // re-enable.
        mCritical = CheckCritical();

        string spriteName = string.Empty;
        string cropIconBgName = string.Empty;
        // Type 1 uses the regular boxes and type 2 the special boxes with the shine; the variants
        // ending in 2 and 4 mark a critical. Any other type leaves both names empty.
        if (mFindCropType == 1)
        {
            cropIconBgName = "p03_btn_item_box";
            // 크리티컬 발생.
            if (mCritical)
            {
                cropIconBgName = "p03_btn_item_box2";
            }
            spriteName = "item";
            mCropIcon.transform.FindChild("shine").gameObject.SetActive(false);
        }
        else if (mFindCropType == 2)
        {
            cropIconBgName = "p03_btn_item_box3";
            // 크리티컬 발생.
            if (mCritical)
            {
                cropIconBgName = "p03_btn_item_box4";
            }
            spriteName = "special_item";
            mCropIcon.transform.FindChild("shine").gameObject.SetActive(true);
        }
        // 크리티컬 여부에 따른 아이콘 변경.
        mCropIcon.GetComponent<UISprite>().spriteName = cropIconBgName;
        mCropIcon.GetComponent<UIButton>().normalSprite = cropIconBgName;
        mCropIcon.GetComponent<UISprite>().MakePixelPerfect();
        mCropIcon.transform.localScale = new Vector3(1f, 1f, 1f);

        // Icon sprite name; for example, type 2 with crop number 5 gives "special_item_1_5".
        mCropIcon.transform.FindChild ("img").GetComponent<UISprite>().spriteName = string.Format("{0}_1_{1}", spriteName, mFindCropNo);
		
        mCropIcon.SetActive(true);

        if (MonoSingleton<StartMain>.Instance.isTutorial)
        {
            if (MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 0 && ud.tutorial == 0)
            {
                yield return StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step0());
            }
        }
        else
        {
            if (DataManager.mLoadageFlag || mFeverFlag)
            {
                // In fever there is no real countdown. The standby flag is set, the coroutine
                // pauses 0.5 s, then the loop below finds mWrokWaitTime at 0 and starts the
                // harvest at once.
                if (mFeverFlag)
                {
                    mInfiniteStandbyFlag = true;
                    mWrokWaitTime = 0.0f;
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    mInfiniteStandbyFlag = false;

                    if (mFindCropType == 1)
                    {
                        // Wait time, with each bonus scaling the base roll. Example: sec 20,
                        // mSkillAutoAcquire 0.1, skill value 0.05 and gear 0.05 give 20 - 2 - 1 -
                        // 1 = 16 s. A positive time left from before is kept.
                        int sec = iRandom.Range(fd.minAutoAcquire, fd.maxAutoAcquire + 1);
                        double tempSec1 = sec - sec * mSkillAutoAcquire;
                        double tempSec2 = tempSec1 - sec * MonoSingleton<DataManager>.Instance.FindSkillValue(1, 5);
                        double tempSec3 = tempSec2 - sec * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(1, 4);
                        if (mWrokWaitTime <= 0.0f)
                        {
                            mWrokWaitTime = (float)tempSec3;
                        }
                    }
                    else if (mWrokWaitTime <= 0.0f)
                    {
                        // Special crops use a fixed 30 s, again only when no time is left over.
                        mWrokWaitTime = 30.0f;
                    }
                }

                mWaitFlag = true;

                // Counts down 0.1 per 0.1 s. At zero, if mLoadageFlag turned false during the
                // wait, standby is set, GetCropActionCoroutine then exits early, and Update pays
                // out later.
                while (true)
                {
                    if (mWrokWaitTime <= 0.0f)
                    {
                        mWaitFlag = false;
                        mWrokWaitTime = 0.0f;
                        if (!DataManager.mLoadageFlag)
                        {
                            mInfiniteStandbyFlag = true;
                        }
                        StartCoroutine("GetCropActionCoroutine");
                        yield break;
                    }

                    mWrokWaitTime -= 0.1f;
                    yield return new WaitForSeconds(0.1f);
                }
            }
            else
            {
                // With neither mLoadageFlag nor fever, the crop is held with its icon shown, and
                // Update pays it out once mLoadageFlag becomes true.
                mInfiniteStandbyFlag = true;
            }
        }
    }

    /// <summary>
    /// 가스톤 얻는 코루틴
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetCropActionCoroutine()
    {
        // Exits without a payout when neither condition holds; the standby flag set by the caller
        // keeps the crop for Update.
        if (!DataManager.mLoadageFlag && !mFeverFlag)
        {
            yield break;
        }

        if (MonoSingleton<StartMain>.Instance.isTutorial)
        {
            if (MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 0 && ud.tutorial == 0)
            {
                MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
                yield return StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step1());
            }
        }

        // Stops the countdown so a tap and the timer cannot both pay out, and hides the icon
        // during the harvest animation.
        StopCoroutine("CollectionAction");
        mCropIcon.SetActive(false);

        mCharacterObj.GetComponent<SkeletonAnimation>().timeScale = 2.0f;
        Spine.TrackEntry trackEntry = mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, aniName[4], false);
        yield return new Spine.Unity.WaitForSpineAnimationComplete(trackEntry);
        mCharacterObj.GetComponent<SkeletonAnimation>().timeScale = 1.0f;

        MonoSingleton<StartMain>.Instance.PlayEffect("crop_draw");

        GetCropAction();
    }

    /// <summary>
    /// 가스톤 얻기
    /// </summary>
    public void GetCropAction()
    {
        // Pays only when mFindCropNo > 0. A call with nothing found just clears standby, queues
        // the next action and resets nothing else.
        if (DataManager.mLoadageFlag || mFeverFlag)
        {
            mInfiniteStandbyFlag = false;
            if (mFindCropNo > 0)
            {
                int addAmount = 0;

                if (mFindCropType == 1)
                {
                    // Regular amount. Example: roll 10, mSkillCropCount 2, skill value 1 and gear
                    // 0.1 × 10 = 1 give 14, or 28 on a critical. The cast to int truncates.
                    int proAmount = iRandom.Range(fd.minProduce, fd.maxProduce + FindAddAbility() + 1);
                    double tempProAmount = proAmount + mSkillCropCount;
                    double tempProAmount1 = tempProAmount + MonoSingleton<DataManager>.Instance.FindSkillValue(1, 1);
                    double tempProAmount2 = tempProAmount1 + proAmount * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(1, 1);
                    if (mCritical)
                    {
                        tempProAmount2 = tempProAmount2 * 2.0f;
                    }
                    addAmount = (int)tempProAmount2;
                }
                else if (mFindCropType == 2)
                {
                    int rareAmount = 1;
                    // Rare amount is 1 plus the truncated gear bonus plus the truncated
                    // fd.rareRate, doubled on a critical.
                    int rareAmount1 = rareAmount + (int)MonoSingleton<DataManager>.Instance.FindGearSkillAbility(1, 5) + (int)fd.rareRate;
                    if (mCritical)
                    {
                        rareAmount1 = rareAmount1 * 2;
                    }
                    addAmount = rareAmount1;
                }

                // Multipliers stack in order: FEVER ×3 or DANCE ×2, then the double-crop buff ×2.
                // Example: a critical 28 becomes 84 in FEVER and 168 with the buff.
                switch (MonoSingleton<InGame_Event>.Instance.mFeverTime)
                {
                    case InGame_Event.FEVER_TIME.FEVER : addAmount = addAmount * 3; break;
                    case InGame_Event.FEVER_TIME.DANCE : addAmount = addAmount * 2; break;
                }

                if (InGame_Event.mBuffDoubleCrop)
                {
                    addAmount = addAmount * 2;
                }

                if (MonoSingleton<StartMain>.Instance.isTutorial)
                {
                    if (MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 1 && ud.tutorial == 0)
                    {
                        // Tutorial step 1 replaces the amount after all multipliers.
                        addAmount = 200;
                        StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step2());
                    }
                }                

                MonoSingleton<DataManager>.Instance.SetUserCropMineralData(1, mFindCropNo, mFindCropType, addAmount, false, false, false);

                string spriteName = string.Empty;

                if (mFindCropType == 1)
                {
                    spriteName = "item";
                }
                else if (mFindCropType == 2)
                {
                    spriteName = "special_item";                    
                }

                for (int i = 0; i < mGetCropIcons.Length; i++)
                {
                    mGetCropIcons[i].GetComponent<UISprite>().spriteName = string.Format("{0}_1_{1}", spriteName, mFindCropNo);
                    // Each icon shows half the amount on a critical. With 168 every icon reads
                    // +84, and GetCropAni reveals the icons one by one, so the two halves appear
                    // as separate pops.
                    int tempCount = addAmount;
                    if (mCritical)
                    {
                        tempCount = addAmount / 2;
                    }
                    mGetCropIcons[i].transform.FindChild("count_Label").GetComponent<UILabel>().text = string.Format("+{0}", tempCount);
                }

                // 화면에 안보이면 실행하지 않는다.
                if (mOnEnableFlag)
                {
                    if (mCritical)
                    {
                        StartCoroutine(GetCropAni());
                    }
                    else
                    {
                        mGetCropIcons[0].SetActive(true);
                    }
                }

                // Resets the per-crop state so the next cycle picks a fresh crop, critical roll
                // and wait time.
                mWrokWaitTime = 0.0f;
                mFindCropType = 0;
                mFindCropNo = 0;
                mCritical = false;
                mCropIcon.SetActive(false);

                if (!MonoSingleton<StartMain>.Instance.isTutorial)
                {
                    if (!MonoSingleton<InGame_Event>.Instance.mTutorialFeverStartFlag)
                    {
                        MonoSingleton<InGame_Event>.Instance.mTutorialFeverFlag = true;
                    }                    
                }

                // While disabled the next state is plain WORK, because InvokeGetCrop restarts the
                // Invoke loop itself.
                if (mInvokeFlag)
                {
                    mFarmerAction = FARMER_ACTION.WORK;
                }
                else
                {
                    if (mFeverFlag)
                    {
                        switch (MonoSingleton<InGame_Event>.Instance.mFeverTime)
                        {
                            case InGame_Event.FEVER_TIME.FEVER: mFarmerAction = FARMER_ACTION.WORK; break;
                            case InGame_Event.FEVER_TIME.DANCE: mFarmerAction = FARMER_ACTION.DANCE; break;
                        }
                    }
                    else
                    {
                        mFarmerAction = FARMER_ACTION.WORK;
                    }
                }
            }
        }
        else
        {
            mFarmerAction = FARMER_ACTION.WORK;
        }
    }
    #endregion

    IEnumerator GetCropAni()
    {
        // Reveals the icons from last to first with 0.3 s gaps; for example, 3 icons show indices
        // 2, 1, 0 and the coroutine ends after index 0.
        int count = mGetCropIcons.Length;
        while (true)
        {
            count -= 1;
            mGetCropIcons[count].SetActive(true);
            if (count <= 0)
            {
                yield break;
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// 피버타임 터치시 가스톤한다
    /// </summary>
    public void GetCrop()
    {
        // During the tutorial, a tap only harvests at step 0.
        if (MonoSingleton<StartMain>.Instance.isTutorial)
        {
            if (MonoSingleton<InGame_Tutorial>.Instance.stepIndex != 0)
            {
                return;
            }
        }

        MonoSingleton<StartMain>.Instance.PlayEffect("crop_get");
        StartCoroutine("GetCropActionCoroutine");
    }

    #region ===== 오프라인 정산 코루틴
    /// <summary>
    /// 오프라인 정산 코루틴
    /// </summary>
    private void DelayInvokeGetCrop()
    {
        // Starts the Invoke chain used while disabled. If a countdown was running, it continues
        // from mWrokWaitTime; otherwise a new work cycle begins with InvokeWork.
        if (DataManager.mLoadageFlag)
        {
            mCropIcon.SetActive(false);
            ViewGetCropIcon(false);
        }
        
        if (mWaitFlag)
        {
            mWaitFlag = false;
            InvokeRepeating("InvokeTimeSec", 0.0f, 0.1f);
        }
        else
        {
            Invoke("InvokeWork", 0.0f);
        }
    }

    private void InvokeTimeSec()
    {
        // Repeats every 0.1 s and ticks down the shared mWrokWaitTime. At zero it stops itself and
        // pays out through InvokeGetCrop.
        if (mWrokWaitTime <= 0.0f)
        {
            CancelInvoke("InvokeTimeSec");
            Invoke("InvokeGetCrop", 0.0f);
        }
        else
        {
            mWrokWaitTime -= 0.1f;
        }
    }

    private void InvokeWork()
    {
        // Without mLoadageFlag or fever, the chain keeps re-entering InvokeWork through
        // DelayInvokeGetCrop with zero delay until one of them is set.
        if (!DataManager.mLoadageFlag && !mFeverFlag)
        {
            CancelInvoke("InvokeWork");
            DelayInvokeGetCrop();
        }
        else
        {
            int sec = iRandom.Range(1, 9);
            CancelInvoke("InvokeWork");
            Invoke("InvokeWorkAction", sec);
        }
    }

    private void InvokeWorkAction()
    {
        // Same treasure step as ActionWrok, without the animation, followed by a new work cycle.
        if (CheckTreasure())
        {
            mFindTreasureFlag = true;

            // 스폰
            GameObject tempObj = Instantiate(mTreasure) as GameObject;
            tempObj.name = "treasure";
            tempObj.transform.parent = gameObject.transform.parent.parent.FindChild("treasures").transform;
            int tempSu = iRandom.Range(1, 50);
            tempObj.transform.localPosition = new Vector3(gameObject.transform.localPosition.x - tempSu, gameObject.transform.localPosition.y + 10f, 0f);
            tempObj.transform.localScale = new Vector3(1f, 1f, 1f);

            tempObj.GetComponent<InGameTreasure>().SetParam(1, mFarmerNo, mFarmerType);

            CancelInvoke("InvokeWorkAction");
            Invoke("InvokeWork", 0.0f);
        }
        else
        {
            CancelInvoke("InvokeWorkAction");

            Hashtable teble = MonoSingleton<DataManager>.Instance.FindCropNo(mSkillPlant, MonoSingleton<DataManager>.Instance.FindSkillValue(1, 7));
            if (teble == null)
            {
                CancelInvoke("InvokeWorkAction");
                Invoke("InvokeWork", 0.0f);
                return;
            }

            int cropType = (int)teble["type"];//카트 타입
            int cropNo = (int)teble["cropNo"]; //카트 번호

            if (mFindCropType == 0)
            {
                mFindCropType = cropType;
            }
            if (mFindCropNo == 0)
            {
                mFindCropNo = cropNo;
            }

            // Unlike CollectionAction, type 1 overwrites the wait time on every pass and type 2
            // gets 30 s. Any other crop type keeps the old value.
            int sec = iRandom.Range(fd.minAutoAcquire, fd.maxAutoAcquire + 1);
            double tempSec1 = sec - sec * mSkillAutoAcquire;
            double tempSec2 = tempSec1 - sec * MonoSingleton<DataManager>.Instance.FindSkillValue(1, 5);
            double tempSec3 = tempSec2 - sec * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(1, 4);

            // 일반 재료인 경우.
            if (mFindCropType == 1)
            {
                mWrokWaitTime = (float)tempSec3;
            }
            // 특별 재료인 경우.
            else if (mFindCropType == 2)
            {
                mWrokWaitTime = 30.0f;
            }

            CancelInvoke("InvokeWorkAction");
            InvokeRepeating("InvokeTimeSec", 0.0f, 0.1f);
        }
    }

    private void InvokeGetCrop()
    {
        // After the payout the loop starts again at InvokeWork.
        GetCropAction();
        CancelInvoke("InvokeGetCrop");
        Invoke("InvokeWork", 0.0f);
    }
    #endregion

    private void ViewGetCropIcon(bool flag)
    {
        for (int i = 0; i < mGetCropIcons.Length; i++)
        {
            mGetCropIcons[i].SetActive(flag);
        }
    }

    // 일반 크리티컬 계산식
	// 일꾼의 기본 크리티컬(%) + (기본 크리티컬(%) * 크리티컬 스킬 수치) + (기본 크리티컬(%) * 연구소 Lv. 4) + (기본 크리티컬(%) * 기어장비 Lv. 2) = 최종 크리티컬(%)
    private bool CheckCritical()
    {
        // Critical chance in percent, with every bonus scaling the base. Example: fd.critical 0.05
        // gives 5; skill 0.2 adds 1, lab 0.1 adds 0.5 and gear 0 adds nothing, for 6.5. That
        // builds the weights {6.5, 93.5}, and a Rand result of 0 counts as a critical.
        float tempCri = fd.critical * 100f;

        double tempCri1 = tempCri + tempCri * mSkillCritical;                               // 크리티컬 스킬(1~10)
        double tempCri2 = tempCri1 + tempCri * MonoSingleton<DataManager>.Instance.FindSkillValue(1, 9);			// 연구소 Lv.4
        double tempCri3 = tempCri2 + tempCri * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(1, 3);	// 기어장비

		float[] probability = new float[2] {(float)tempCri3, (float)(100 - tempCri3)	};
        int index = MonoSingleton<DataManager>.Instance.Rand(probability);

        if (index == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

	// 보물 스폰 계산식
	// (기본 보물 발생 비율(%) + (기본 보물 발생 비율(%) * 보물 확률 스킬 수치) + (기본 보물 발생 비율(%) * 연구소 Lv. 5)) + ((기본 보물 발생 비율(%) + 기본 보물 발생 비율(%) * 연구소 Lv. 5) * 과학실 Lv.5 보유 중인 연금부품 갯수 0.1%)
    private bool CheckTreasure()
    {
        // Before the tutorial is completed, a treasure never spawns.
        if (MonoSingleton<StartMain>.Instance.isTutorial)
        {
            if (ud.tutorial == 0)
            {
                return false;
            }
        }

        if (mFindTreasureFlag)
        {
            return false;
        }

		// Example: rate 2 with skill 0.5 gives 3, lab value 0.25 adds 2 × 0.25 = 0.5 for 3.5, and
		// science lab 0.1 scales that total to 3.85. These become the weights {3.85, 96.15}, and a
		// Rand result of 0 spawns a treasure.
		double tempPro = MonoSingleton<DataManager>.Instance.mTreasureRate + MonoSingleton<DataManager>.Instance.mTreasureRate * mSkillTreasure;		// 보물 확률 스킬(1~3)
        double tempPro1 = tempPro + MonoSingleton<DataManager>.Instance.mTreasureRate * MonoSingleton<DataManager>.Instance.FindSkillValue(1, 3);	// 연구소 Lv.3
        tempPro1 = tempPro1 + tempPro1 * MonoSingleton<DataManager>.Instance.FindScienceLabSkillAbility(4);												// 과학실 Lv.4

        float[] probability = new float[2] { (float)tempPro1, (float)(100 - tempPro1) };
        int index = MonoSingleton<DataManager>.Instance.Rand(probability);

        if (index == 0)
        {
            MonoSingleton<StartMain>.Instance.PlayEffect("treasure_appear");
            return true;
        }
        else
        {
            return false;
        }
    }

    // 일하기 기본 보상 + 연구소 기본 생산 + 과학실 연구에 의한 추가량
    // 일 하기 한번에 얻는 보상. (기본 보상 + h2o 제네레이트 연구 수치 + 강화 수치 + 등급 보너스)
    public int FindAddAbility()
    {
        // Extra produce is collectCount plus a level bonus plus an enchant bonus. Each level adds
        // 1, but levels 10, 20, 30, 40 and 50 add 10 each, so level 12 gives 9 + 10 + 2 = 21. With
        // maxProduce 20 and enchant ability 0.15, the enchant adds 3; a null EnchantData adds 0.
        H2OGeneratorData labLvData = MonoSingleton<DataManager>.Instance.FindH2OGeneratorData(ud.h2OGeneratorLv);
        UserFarmerData ufd = MonoSingleton<DataManager>.Instance.FindUserFarmerData(mFarmerNo, mFarmerType);

        EnchantData ed = MonoSingleton<DataManager>.Instance.FindEnchantData(ufd.enchant);
        int tempSum = 0;
        if (ed != null)
        {
            double tempAb = (double)fd.maxProduce * ed.ability;
            tempSum = (int)System.Math.Round(tempAb);
        }            
        int acquisitAbility = 0;

        for (int i = 1; i <= ufd.level; i++)
        {
            switch (i)
            {
                case 10:
                case 20:
                case 30:
                case 40:
                case 50: acquisitAbility += 10; break;
                default: acquisitAbility += 1; break;
            }
        }

        return labLvData.collectCount + acquisitAbility + tempSum;
    }

    public void CheckSkill()
    {
        // skillList holds 1-based positions in sdList, so entry j matches when it equals i + 1.
        // Only skills passing CheckSingleSkill apply, and a later match of the same skillType
        // overwrites an earlier one.
        UserFarmerData ufd = MonoSingleton<DataManager>.Instance.FindUserFarmerData(mFarmerNo, mFarmerType);
        if (ufd == null)
        {
            return;
        }
        if (ufd.skillList.Count == 0)
        {
            return;
        }
        
        List<SkillData> sdList = MonoSingleton<DataManager>.Instance.FindSkillDataList(1, mFarmerNo);
        for (int i = 0; i < sdList.Count; i++)
        {
            for (int j = 0; j < ufd.skillList.Count; j++)
            {
                if (ufd.skillList[j] == i + 1)
                {
                    if (MonoSingleton<DataManager>.Instance.CheckSingleSkill(sdList[i].skillType))
                    {
                        switch (sdList[i].skillType)
                        {
                            case 2: mSkillCropCount = sdList[i].skillAbility; break;
                            case 4: mSkillTreasure = sdList[i].skillAbility; break;
                            case 6: mSkillAutoAcquire = sdList[i].skillAbility; break;
                            case 8: mSkillPlant = sdList[i].skillAbility; break;
                            case 10: mSkillCritical = sdList[i].skillAbility; break;
                        }
                    }
                }
            }
        }
    }

    public void SetFindTreasureFlag()
    {
        mFindTreasureFlag = false;
    }

    public void SetAlienImpede(bool flag)
    {
        // Registers this object under the key "number_type", replacing any earlier entry.
        string tempKey = string.Format("{0}_{1}", mFarmerNo, mFarmerType);

        if (MonoSingleton<InGame_Event>.Instance.mUFOFarmerDic.ContainsKey(tempKey))
        {
            MonoSingleton<InGame_Event>.Instance.mUFOFarmerDic.Remove(tempKey);
        }
        MonoSingleton<InGame_Event>.Instance.mUFOFarmerDic.Add(tempKey, gameObject);

        // True releases the farmer at once. False sets mUfoFlag so ActionAlienRestart's loop
        // releases it on the next frame.
        if (flag)
        {
            StopAllCoroutines();
            mImpedeStartFlag = false;
            mImpedeFlag = false;
            mImpede.SetActive(false);
            mCharacterObj.SetActive(true);

            string stateAniName = mCharacterObj.GetComponent<SkeletonAnimation>().AnimationName;
            // A farmer that was waiting with a crop keeps its icon visible, and any other state
            // restarts work.
            if ("3waiting".Equals(stateAniName))
            {
                mCropIcon.SetActive(true);
            }
            else
            {
                mCropIcon.SetActive(false);
                mFarmerAction = FARMER_ACTION.WORK;
            }
        }
        else
        {
            mUfoFlag = true;
        }
    }

    public void OnClickAction()
    {
        // Taps are ignored during events, during the tutorial and during fever. With the crop icon
        // shown and mLoadageFlag set, a tap harvests; otherwise it either completes a move or
        // opens the info popup.
        if (InGame_Event.mEventStartFlag)
        {
            return;
        }        

        if (MonoSingleton<StartMain>.Instance.isTutorial)
        {
            return;
        }

        if (!mFeverFlag)
        {
            if (mCropIcon.activeSelf && DataManager.mLoadageFlag)
            {
                GetCrop();
            }
            else
            {                
                UserFarmerData ufd = MonoSingleton<DataManager>.Instance.FindUserFarmerData(mFarmerNo, mFarmerType);

                // 이동
                if (CharacterInfo_Event.mCharacterMoveFlag)
                {
                    // Swaps positions with the farmer stored in mFarmerPosData. For example, with
                    // "1_5_3" stored and this farmer at position 7, farmer 5 moves to 7 and this
                    // one to 3.
                    string farmerPosData = MonoSingleton<StartMain>.Instance.mFarmerPosData;
                    int fType = int.Parse(farmerPosData.Split('_')[0]);
                    int fNo = int.Parse(farmerPosData.Split('_')[1]);
                    int fPosion = int.Parse(farmerPosData.Split('_')[2]);

                    int uType = ufd.type;
                    int uNo = ufd.no;
                    int uPosion = ufd.position;

                    MonoSingleton<DataManager>.Instance.SetUserFarmerPosionData(fNo, fType, uPosion);
                    MonoSingleton<DataManager>.Instance.SetUserFarmerPosionData(uNo, uType, fPosion);
                    MonoSingleton<InGame_Event>.Instance.ViewFarmerPos(false);
                    MonoSingleton<InGame_Event>.Instance.HideMoveToast();
                }
                else
                {
                    // 외계인 약탈중에는 조금 상세보기 못함.
                    if (mImpedeFlag)
                    {
                        return;
                    }

                    // Stores this farmer so a later tap in move mode knows which farmer to swap
                    // with.
                    MonoSingleton<StartMain>.Instance.mFarmerPosData = string.Format("{0}_{1}_{2}", mFarmerType, mFarmerNo, ufd.position);
                    Hashtable table = new Hashtable();
                    table.Add("type", 1);

                    table.Add("no", mFarmerNo);
                    table.Add("charType", mFarmerType);
                    table.Add("obj", gameObject);
                    
                    if (mFarmerType == 1)
                    {
                        MonoSingleton<InGamePopup>.Instance.OpenPopUP("CharacterInfo", null, null, table, false);
                    }
                    else if (mFarmerType == 2)
                    {
                        MonoSingleton<InGamePopup>.Instance.OpenPopUP("AlienInfo", null, null, table, false);
                    }
                }
            }            
        }
    }


    public void SetNameTag()
    {
        gameObject.transform.FindChild("nameTag").gameObject.SetActive(true);
        UserFarmerData ufd = MonoSingleton<DataManager>.Instance.FindUserFarmerData(mFarmerNo, mFarmerType);
        // The level is wrapped in NGUI color markup before the localized name.
        gameObject.transform.FindChild("nameTag").FindChild("Label").GetComponent<UILabel>().text = string.Format("[9df9ff]Lv.{0}[-] {1}", ufd.level, Localization.Get(fd.name));
    }

    public void OnOffNewIcon(bool flag)
    {
        gameObject.transform.FindChild("nameTag").FindChild("new").gameObject.SetActive(flag);
    }

    public void CheckFlamme()
    {
        GameObject flamme = gameObject.transform.FindChild("flamme").gameObject;

        UserFarmerData ufd = MonoSingleton<DataManager>.Instance.FindUserFarmerData(mFarmerNo, mFarmerType);
        if (ufd.enchant > 0)//강화 레벨
        {
            flamme.SetActive(true);

            // Flame color by enchant level: 1–3 white, 4–6 yellow, 7–9 red, 10 and above purple,
            // all at 0.4 alpha.
            if (ufd.enchant >= 10)
            {
                flamme.GetComponent<ParticleSystem>().startColor = new Color(0.58f, 0.0f, 1.0f, 0.4f);
            }
            else if (ufd.enchant >= 7)
            {
                flamme.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 0.0f, 0.0f, 0.4f);
            }
            else if (ufd.enchant >= 4)
            {
                flamme.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 1.0f, 0.0f, 0.4f);
            }
            else if (ufd.enchant > 0)
            {
                flamme.GetComponent<ParticleSystem>().startColor = new Color(1.0f, 1.0f, 1.0f, 0.4f);
            }
        }
        else
        {
            flamme.SetActive(false);
        }
    }

    public void AbsenceTime(double totalSeconds, int charNo, int charType)
    {
        // Can run before Start, so ud, type and number are filled in when still unset. fd comes
        // from the charNo and charType arguments.
        if (ud == null)
        {
            ud = MonoSingleton<DataInfo>.Instance.getUserData();
        }
        if (mFarmerType == 0)
        {
            mFarmerType = int.Parse(gameObject.name.Split('_')[1]);
        }
        if (mFarmerNo == 0)
        {
            mFarmerNo = int.Parse(gameObject.name.Split('_')[2]);
        }
        
        if (charType == 1)
        {
            fd = MonoSingleton<DataManager>.Instance.FindFarmerData(charNo);
        }
        else if (charType == 2)
        {
            fd = MonoSingleton<DataManager>.Instance.FindFarmerAlienData(charNo);
        }

        double workingAmount = 0.0f;
        // One cycle lasts 8 s plus the auto-acquire time. Example: totalSeconds 3600 with a 16 s
        // wait gives 3600 / 24 = 150 cycles.
        double basicEventInjury = 16.0f / 2.0f;
        workingAmount = workingAmount + basicEventInjury;  //기본 이벤트 시간

        int workWaitTime = iRandom.Range(fd.minAutoAcquire, fd.maxAutoAcquire + 1);
        double tempWorkWaitTime = workWaitTime - workWaitTime * mSkillAutoAcquire;
        double tempWorkWaitTime1 = tempWorkWaitTime - workWaitTime * MonoSingleton<DataManager>.Instance.FindSkillValue(1, 5);
        double tempWorkWaitTime2 = tempWorkWaitTime1 - workWaitTime * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(1, 4);
        
        workingAmount += tempWorkWaitTime2;     //특별 자재 채굴 타임
        
        double tempWorkingTime = totalSeconds / workingAmount;	//보상 받기 횟수
        int workingTime = (int)System.Math.Truncate(tempWorkingTime);

        int proAmount = iRandom.Range(fd.minProduce, fd.maxProduce + FindAddAbility() + 1);
        double tempProAmount = proAmount + mSkillCropCount;
        double tempProAmount1 = tempProAmount + MonoSingleton<DataManager>.Instance.FindSkillValue(1, 1);
        double tempProAmount2 = tempProAmount1 + proAmount * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(1, 1);

        // Each cycle yields 20% of one payout, truncated before multiplying: 14 × 0.2 = 2.8
        // becomes 2, so 150 cycles add 300. Critical, fever and buffs are not applied.
        int addAmount = (int)(tempProAmount2 * 0.2f) * workingTime;
        
        MonoSingleton<InGame_Event>.Instance.mAbsenceCropTotalCount += addAmount;
    }

    /// <summary>
    /// Queued-action values; NONE means idle, and Update dispatches every other value once.
    /// </summary>
    public enum FARMER_ACTION
    {
        NONE = 0,
        WALK = 1,
        WORK = 2,
        DANCE = 3,
        WAIT = 4,
        FEVER_START = 5,
        FEVER_END = 6,
        ALIEN = 7
    }
}
