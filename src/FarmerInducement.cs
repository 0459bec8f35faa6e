/*
 * Drives one farmer's Spine animation through a work-and-harvest cycle. The object name supplies
 * type and number (for "farmer_1_3", type 1 and number 3), and the type picks which farmer-data
 * lookup fills fd. Other code sets mFarmerAction or calls StartWork, and Update consumes it to
 * start a coroutine: WORK loops the working animation for five seconds and queues WAIT. WAIT runs
 * CollectionAction, which picks a crop, shows its icon and counts down before the harvest
 * coroutine, which credits the crop and asks InGame_Event to close the popup. Coroutines started
 * by name are stopped by the same name.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class FarmerInducement : MonoBehaviour {

    private GameObject mCharacterObj;

    public enum FARMER_ACTION
    {
        NONE,
        WALK,
        WORK,
        DANCE,
        WAIT,
        FEVER_START,
        FEVER_END,
        ALIEN
    }
    /// <summary>
    /// Single-slot command: a non-NONE value is consumed on the next Update, so two sets within one
    /// frame keep only the last.
    /// </summary>
    public FARMER_ACTION mFarmerAction;

    int mFarmerNo;
    int mFarmerType;
    FarmerData fd;
    UserData ud;

    public GameObject mCropIcon;
    int mFindCropType;
    int mFindCropNo;
    UserFarmerData ufd;

    bool mInfiniteStandbyFlag;
    /// <summary>
    /// Seconds left in the harvest countdown, lowered in 0.1 steps by CollectionAction.
    /// </summary>
    float mWrokWaitTime;

    bool mFindTreasureFlag;

    /// <summary>
    /// Indexes are used directly: [0] walk, [1] work, [3] wait, [4] harvest; the names must exist
    /// in the skeleton data.
    /// </summary>
    string[] aniName = { "0walking", "1working", "2dancing", "3waiting", "4harvest" };
    string[] effectAniName = { "1speedup", "2dance" };

    public GameObject[] mGetCropIcons;
    void Start()
    {
        ud = MonoSingleton<DataInfo>.Instance.getUserData();

        // A name with fewer than three underscore-separated parts, or non-numeric parts, makes
        // this throw.
        mFarmerType = int.Parse(gameObject.name.Split('_')[1]);
        mFarmerNo = int.Parse(gameObject.name.Split('_')[2]);

        // Any other type leaves fd null, while GetCropAction reads fd.maxProduce for type-1 crops.
        if(mFarmerType.Equals(1))
        {
            fd = MonoSingleton<DataManager>.Instance.FindFarmerData(mFarmerNo);
        }
        else if(mFarmerType.Equals(2))
        {
            fd = MonoSingleton<DataManager>.Instance.FindFarmerAlienData(mFarmerNo);
        }
        

        mCropIcon.SetActive(false);

        mCharacterObj = gameObject.transform.FindChild("character").gameObject;
    }
    // Update is called once per frame
    void Update()
    {
        if (!mFarmerAction.Equals(FARMER_ACTION.NONE))
        {
            // Copying and clearing before dispatch means an action queued later by the started
            // coroutine is kept for a following frame instead of being wiped.
            FARMER_ACTION action = mFarmerAction;
            mFarmerAction = FARMER_ACTION.NONE;
            FarmerAction(action);
        }
    }
    void OnDisable()
    {
        // Disabling destroys the farmer, so it cannot be disabled and re-enabled.
        Destroy(gameObject);
    }

    //시작 행동 실행
    public void StartWork()
    {
            mFarmerAction = FARMER_ACTION.WORK;

    }
    void FarmerAction(FARMER_ACTION action)
    {
        switch (action)
        {
            // NONE, FEVER_START, FEVER_END and ALIEN have no case and do nothing here.
            case FARMER_ACTION.WALK:
                StartCoroutine(ActionWalk());
                break;
            case FARMER_ACTION.WORK:
                // Started by name so ActionWait can stop it with StopCoroutine("ActionWrok").
                StartCoroutine("ActionWrok");
                break;
            case FARMER_ACTION.DANCE:
                StartCoroutine("ActionDance");
                break;
            case FARMER_ACTION.WAIT:
                StartCoroutine(ActionWait());
                break;
        }
    }

    IEnumerator ActionWalk()
    {
        yield return new WaitForEndOfFrame();
        mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, aniName[0], true);
    }

    IEnumerator ActionWrok()
    {
        // Cancels a pending harvest so a new work cycle does not overlap it.
        StopCoroutine("GetCropActionCoroutine");

        int sec = 5;

        string tempAniName = aniName[1];
        mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, tempAniName, true);

        yield return new WaitForSeconds(sec);

        // Goes through the command field, so the switch to waiting happens on a later Update.
        mFarmerAction = FARMER_ACTION.WAIT;
    }

    IEnumerator ActionWait()
    {
        StopCoroutine("ActionWrok");

        yield return new WaitForEndOfFrame();
        mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, aniName[3], true);

        // Started by name so GetCropActionCoroutine can stop the countdown by that name.
        yield return StartCoroutine("CollectionAction");
    }
    IEnumerator CollectionAction()
    {
        // With no crop found the farmer is sent back to WORK, repeating five-second work cycles
        // until a lookup succeeds.
        Hashtable teble = MonoSingleton<DataManager>.Instance.FindCropNo(0.0f, MonoSingleton<DataManager>.Instance.FindSkillValue(1, 7));
        if (teble == null)
        {
            mFarmerAction = FARMER_ACTION.WORK;
            yield break;
        }

        int cropType = (int)teble["type"];
        int cropNo = (int)teble["cropNo"];

        // Type and number are taken from the table only while zero, and GetCropAction resets both
        // after a harvest.
        if (mFindCropType == 0)
        {
            mFindCropType = cropType;
        }
        if (mFindCropNo == 0)
        {
            mFindCropNo = cropNo;
        }

        string spriteName = string.Empty;
        string cropIconBgName = string.Empty;
        // The type is forced to 1 whatever the table returned, so the regular-item branch below is
        // the one taken.
        mFindCropType = 1;
        if (mFindCropType == 1)
        {
            cropIconBgName = "p03_btn_item_box";
            spriteName = "item";
            mCropIcon.transform.FindChild("shine").gameObject.SetActive(false);
        }
        else if (mFindCropType == 2)
        {
            cropIconBgName = "p03_btn_item_box3";
            spriteName = "special_item";
            mCropIcon.transform.FindChild("shine").gameObject.SetActive(true);
        }
        

        mCropIcon.GetComponent<UISprite>().spriteName = cropIconBgName;
        mCropIcon.GetComponent<UIButton>().normalSprite = cropIconBgName;
        mCropIcon.GetComponent<UISprite>().MakePixelPerfect();
        mCropIcon.transform.localScale = new Vector3(1f, 1f, 1f);
        // For crop number 4 this gives "item_1_4".
        mCropIcon.transform.FindChild("img").GetComponent<UISprite>().spriteName = string.Format("{0}_1_{1}", spriteName, mFindCropNo);
        mCropIcon.SetActive(true);

        // Fifty 0.1-second scaled steps, about five seconds; each WaitForSeconds may run slightly
        // long.
        mWrokWaitTime = 5.0f;    
        // 농부 일의 시간이 다 끝나지 않을 때
        while (true)
        {
            if (mWrokWaitTime <= 0)
            {
                mWrokWaitTime = 0;

                // The standby flag is set only when DataManager.mLoadageFlag is false;
                // GetCropAction clears it.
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

    // 자원 획득
    public IEnumerator GetCropActionCoroutine()
    {
        // Stops a running countdown, which matters when the harvest is triggered early through
        // GetCrop.
        StopCoroutine("CollectionAction");

        mCropIcon.SetActive(false);

        // The one-shot harvest animation plays at double speed, and normal speed is restored once
        // it completes.
        mCharacterObj.GetComponent<SkeletonAnimation>().timeScale = 2f;
        Spine.TrackEntry trackEntry = mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, aniName[4], false);
        yield return new WaitForSpineAnimationComplete(trackEntry);
        mCharacterObj.GetComponent<SkeletonAnimation>().timeScale = 1f;

        MonoSingleton<StartMain>.Instance.PlayEffect("crop_draw");

        GetCropAction();
    }

    public void GetCropAction()
    {
        mInfiniteStandbyFlag = false;

        // 시간이 다되서 광물을 획득하다
        if (mFindCropNo > 0)
        {
            // Only type 1 earns fd.maxProduce; any other type credits 0.
            int getCropCount = 0;
            if (mFindCropType == 1)
            {
                getCropCount = fd.maxProduce;
            }

            MonoSingleton<DataManager>.Instance.SetUserCropMineralData(1, mFindCropNo, mFindCropType, getCropCount, true, false, false);

            string spriteName = string.Empty;
            if (mFindCropType == 1)
            {
                spriteName = "item";
            }
            else if (mFindCropType == 2)
            {
                spriteName = "special_item";
            }
              
            // Every icon gets the same sprite and label, e.g. "+3" for a maxProduce of 3, but only
            // the first icon is shown.
            for (int i = 0; i < mGetCropIcons.Length; i++)
            {
                mGetCropIcons[i].GetComponent<UISprite>().spriteName = string.Format("{0}_1_{1}", spriteName, mFindCropNo);
                int tempCount = getCropCount;
                mGetCropIcons[i].transform.FindChild("count_Label").GetComponent<UILabel>().text = string.Format("+{0}", tempCount);
            }
                        
            mGetCropIcons[0].SetActive(true);

            // Clearing these lets the next CollectionAction pick a fresh crop.
            mWrokWaitTime = 0;
            mFindCropType = 0;
            mFindCropNo = 0;
            mCropIcon.SetActive(false);

            StartCoroutine(DelayClosePopup());

        }
    }

    IEnumerator DelayClosePopup()
    {
        yield return new WaitForSeconds(1.5f);
        MonoSingleton<InGame_Event>.Instance.InducementPopupCloseAction();
    }

    public void GetCrop()
    {
        // 튜토리얼 중에는 클릭 안먹게 수정
        if (MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.stepIndex != 0)
        {
            return;
        }
        
        MonoSingleton<StartMain>.Instance.PlayEffect("crop_get");

        StartCoroutine("GetCropActionCoroutine");
    }
}
