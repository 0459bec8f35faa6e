/*
 * Drives one wandering machine on a farm floor. It roams, pauses, sometimes drops a treasure,
 * picks a crop and, after a timed wait, credits the crops to the user. While enabled, Update turns
 * mMachineAction requests and fever-time transitions into coroutines. OnDisable instead starts a
 * chain of Invoke timers (InvokeWork → InvokeWorkAction → InvokeTimeSec → InvokeGetCrop →
 * InvokeWork), which OnEnable cancels. Both paths share the held crop (mFindCropType,
 * mFindCropNo), mCritical and the remaining wait in mWrokWaitTime, so a wait begun in one path can
 * finish in the other. Crediting happens only while DataManager.mLoadageFlag is set or fever time
 * is on; otherwise the found crop stays held. AbsenceTime estimates crops earned while the player
 * was away.
 */
using UnityEngine;
using System.Collections;
using System;

public class FarmSpaceMachine : MonoBehaviour {

    public enum MACHINE_ACTION
    {
        NONE,
        ALL_STOP,
        STOP,
        MOVE,
        FEVER_START,
        FEVER_END,
    };


    public GameObject mTreasure;

    /// <summary>
    /// Pending action. Update consumes it once per frame, so coroutines request the next phase by
    /// assigning it.
    /// </summary>
    public MACHINE_ACTION mMachineAction;

    private GameObject mCropIcon;
    private GameObject mGetCropIcon;

    // Currect Position
    private int mLeftMoveEndPoint = -260;
    /// <summary>
    /// ActionMove picks same-floor targets between these two x values.
    /// </summary>
    private int mRightMoveEndPoint = 260;

    // Planting
    private int mLeftEndPoint = -450;
    /// <summary>
    /// Floor-change trips head to whichever edge is on the machine's side of x = 0, and the machine
    /// is destroyed on arrival.
    /// </summary>
    private int mRightEndPoint = 450;

    private int mMachineNo;       // Max 8

    private FarmerData fd;
    private UserData ud;

    private int mFindCropType;
    private int mFindCropNo;

    private int mAddAbility;

    /// <summary>
    /// True when a crop was found but could not be credited yet (no loadage and no fever). Update
    /// credits it once mLoadageFlag turns on.
    /// </summary>
    private bool mInfiniteStandbyFlag = false;

    /// <summary>
    /// Set through SetInfoPopupFlag, presumably before Start. Such a copy starts in ALL_STOP and
    /// never runs the offline Invoke chain in OnDisable.
    /// </summary>
    private bool mInfoPopup;
    private bool mCritical;

    //////////////////////////////////////////////////////////////////////// Skill
    private float mSkillCropCount;
    private float mSkillTreasure;
    private float mSkillAutoAcquire;
    private float mSkillPlant;
    private float mSkillCritical;
    //////////////////////////////////////////////////////////////////////// Skill

    ////////////////////////////////////////// Fever Time
    private bool mFeverFlag;
    /// <summary>
    /// Start/End flags make FEVER_START fire once when fever begins and FEVER_END once when it
    /// ends, instead of every frame.
    /// </summary>
    private bool mFeverStartFlag;
    private bool mFeverEndFlag;
    ////////////////////////////////////////// Fever Time


    private float mWrokWaitTime;
    /// <summary>
    /// True while CollectionAction is counting down. OnDisable uses it to resume that same
    /// countdown rather than start a new work cycle.
    /// </summary>
    private bool mWaitFlag;

    // treasure
    private bool mFindTreasureFlag;
	
	
	
	// Update is called once per frame
	void Update ()
    {
        // Fever Time
        if (InGame_Event.Instance.mFeverTime == InGame_Event.FEVER_TIME.NONE)
        {
            mFeverFlag = false;
        }
        else
        {
            mFeverFlag = true;
        }

        // mFeverEndFlag is armed only when a fever start fires, so FEVER_END never runs without a
        // prior FEVER_START.
        if (mFeverFlag == true && mFeverStartFlag == false)
        {
            mFeverStartFlag = true;
            mFeverEndFlag = true;
            mMachineAction = MACHINE_ACTION.FEVER_START;

        }
        else if (mFeverFlag == false && mFeverEndFlag == true)
        {
            mFeverStartFlag = false;
            mFeverEndFlag = false;
            mMachineAction = MACHINE_ACTION.FEVER_END;
        }


        if (mMachineAction != MACHINE_ACTION.NONE)
        {
            MACHINE_ACTION tempAction = mMachineAction;
            mMachineAction = MACHINE_ACTION.NONE;
            MachineAction(tempAction);
        }


        // 예치금 존재시의 작물 획득
        if (DataManager.mLoadageFlag == true && mInfiniteStandbyFlag == true && mFeverFlag == false)
        {
            GetCropAction();
        }
    }

    void Start()
    {
        ud = DataInfo.Instance.getUserData();

        // A name like "machine_3" yields machine 3. The number keys the machine's data, saved
        // position and floor.
        mMachineNo = int.Parse(gameObject.name.Split('_')[1]);
        fd = DataManager.Instance.FindFarmSpaceMachineData(mMachineNo);


        mCropIcon = this.gameObject.transform.FindChild("crop").gameObject;
        mCropIcon.SetActive(false);

        mGetCropIcon = this.gameObject.transform.FindChild("get").gameObject;
        mGetCropIcon.SetActive(false);


        // Start Action
        if (mInfoPopup == true)
        {
            mMachineAction = MACHINE_ACTION.ALL_STOP;
        }
        else
        {
            mMachineAction = MACHINE_ACTION.MOVE;
        }
    }

    void OnEnable()
    {
        // Stops the offline timer chain that OnDisable started, so it cannot credit crops
        // alongside the coroutines restarted below.
        CancelInvoke("InvokeTimeSec");
        CancelInvoke("InvokeWork");
        CancelInvoke("InvokeWorkAction");
        CancelInvoke("InvokeGetCrop");


        if (mInfiniteStandbyFlag == false)
        {
            // A crop still held from before the disable is finished through ActionStop, whose
            // CollectionAction keeps the held crop rather than rolling a new one.
            if (mFindCropNo > 0)
            {
                mMachineAction = MACHINE_ACTION.STOP;
            }
            else
            {
                mMachineAction = MACHINE_ACTION.MOVE;
            }
        }
    }

    /// <summary>
    /// OnClick
    /// </summary>
    void OnClick()
    {
        // Taps are ignored during fever, because fever runs its own continuous collection loop.
        if (mFeverFlag == false)
        {
            if (mCropIcon.activeSelf == true && DataManager.mLoadageFlag == true)
            {
                GetCrop();
            }
            else
            {
                Hashtable table = new Hashtable();
                table.Add("type", 1);
                table.Add("no", mMachineNo);
                table.Add("obj", gameObject);

                // Any tap that can't collect opens the info popup, passing the machine number and
                // this object.
                InGamePopup.Instance.OpenPopUP("MachineInfo", null, null, table);
            }
        }
    }



    void OnDisable()
    {
        if (mInfoPopup == false)
        {
            // fd is loaded in Start, so disabling before Start has run does not begin the offline
            // chain.
            if (fd != null)
            {
                DelayInvokeGetCrop();
            }
        }
    }


    ////////////////////////////////////////////////////////////////////////////// Fever Time
    private void OpenFeverObjectOn()
    {
        // 진행중이던 Action 정지
        StopCoroutine("ActionMove");

        GetCropAction();
    }

    private void OpenFeverObjectOff()
    {
        StopCoroutine("CollectionAction");

        if (DataManager.mLoadageFlag == true)
        {
            GetCropAction();
        }
        else
        {
            mMachineAction = MACHINE_ACTION.MOVE;
        }
    }
    ////////////////////////////////////////////////////////////////////////////// Fever Time



    ////////////////////////////////////////////////////////////////////////////// Action
    /// <summary>
    /// 머신 액션
    /// </summary>
    private void MachineAction(MACHINE_ACTION action)
    {

        // ALL_STOP, STOP and MOVE are started by name so that StopCoroutine("ActionMove") and
        // similar calls can stop them. Unity's string-based StopCoroutine only stops coroutines
        // started by name.
        switch (action)
        {
            // Info Popup
            case MACHINE_ACTION.ALL_STOP:
                StartCoroutine("ActionAllStop");
                break;


            

            case MACHINE_ACTION.STOP:
                StartCoroutine("ActionStop");
                break;

            case MACHINE_ACTION.MOVE:
                StartCoroutine("ActionMove");
                break;


            case MACHINE_ACTION.FEVER_START:
                StartCoroutine(ActionFeverStart());
                break;

            case MACHINE_ACTION.FEVER_END:
                StartCoroutine(ActionFeverEnd());
                break;
        }
    }


    /// <summary>
    /// Fever Time Start
    /// </summary>
    private IEnumerator ActionFeverStart()
    {
        StopAllCoroutines();

        // Captured before GetCropAction, which clears mFindCropNo. When a crop was held,
        // GetCropAction already restarts CollectionAction under fever, so starting it here too
        // would run two loops.
        bool cropHeld = mFindCropNo > 0;
        GetCropAction();
        if (cropHeld == false)
        {
            StartCoroutine("CollectionAction");
        }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Fever Time End
    /// </summary>
    private IEnumerator ActionFeverEnd()
    {
        StopAllCoroutines();

        // mFeverFlag is already false here, so this credits a held crop only if loadage is on;
        // otherwise it just queues MOVE. A fresh collection pass is started either way.
        GetCropAction();
        StartCoroutine("CollectionAction");

        yield return new WaitForEndOfFrame();
    }





    /// <summary>
    /// Info 창 출력시 정지
    /// </summary>
    private IEnumerator ActionAllStop()
    {
        StopCoroutine("ActionMove");
        yield return new WaitForEndOfFrame();
    }



    private IEnumerator ActionMove()
    {
        // Determine whether to move to the next floor
        bool floorChangeFlag = false;
        float[] rates = { 50, 50 };
        // Weights {50, 50}: index 0, an even chance, means leaving for another floor.
        int rateFlag = DataManager.Instance.Rand(rates);
        if (rateFlag == 0)
        {
            floorChangeFlag = true;
        }


        Vector3 startVec = gameObject.transform.localPosition;
        Vector3 endVec = Vector3.zero;


        if (floorChangeFlag == true)
        {
            // -> other floor
            int tempX = 0;
            if (startVec.x <= 0)
            {
                tempX = mLeftEndPoint;
            }
            else if (startVec.x > 0)
            {
                tempX = mRightEndPoint;
            }

            endVec = new Vector3(tempX, startVec.y, 1);


            // 새로운 바닥 설정은 ActionMove 완료후에 한다.
            // 전혀 다른 바닥으로 이동됨

            // random floor
            int randFloorNo = iRandom.Range(1, InGame_Event.Instance.mFarmFloorDic.Count+1);
            DataManager.Instance.SetUserFarmSpaceMachineFloorData(mMachineNo, randFloorNo);
        }
        else
        {
            // not floor change
            int tempSu = iRandom.Range(mLeftMoveEndPoint, mRightMoveEndPoint);
            endVec = new Vector3(tempSu, startVec.y, 1);
        }


        // The target is saved before the trip starts, so the stored position is already the
        // destination while the machine is moving.
        DataManager.Instance.SetUserSpaceMachinePosData(1, mMachineNo, endVec);



        // 바라보는 방향 변경
        Quaternion newRotation = Quaternion.identity;

        // Moving left flips the machine and both icons so they face the direction of travel.
        // Moving right keeps the identity rotation.
        if (startVec.x > endVec.x)
        {
            newRotation = new Quaternion(0, 180, 0, 0);
        }
        gameObject.transform.localRotation = newRotation;
        mCropIcon.transform.localRotation = newRotation;
        mGetCropIcon.transform.localRotation = newRotation;


        float wdwdw = 0;
        while (true)
        {
            // The Lerp factor grows by 0.2 per second of deltaTime, so a trip takes about 5 s
            // whatever its length. Going from x −100 to 200, t = 0.5 puts the machine at x 50.
            wdwdw += (Time.deltaTime * 0.2f);
            float temp = Vector3.Distance(gameObject.transform.localPosition, endVec);

            // Vector3.Lerp clamps t at 1, so the position eventually lands on endVec and this
            // distance test ends the loop.
            if (temp < 0.02f)
            {
                yield return new WaitForEndOfFrame();

                if (floorChangeFlag == true)
                {
                    InGame_Event.Instance.DestroyFarmSpaceMachine(mMachineNo);
                }
                else
                {
                    mMachineAction = MACHINE_ACTION.STOP;
                }

                break;
            }


            gameObject.transform.localPosition = Vector3.Lerp(startVec, endVec, wdwdw);
            yield return new WaitForFixedUpdate();
        }
    }

    private IEnumerator ActionStop()
    {
        StopCoroutine("ActionMove");

        yield return new WaitForEndOfFrame();

        int sec = iRandom.Range(1, 9);
        // Pause before looking for a crop. AbsenceTime budgets 8 s for this phase.
        yield return new WaitForSeconds(sec);


        if (CheckTreasure() == true)
        {
            mFindTreasureFlag = true;

            GameObject tempObj = Instantiate(mTreasure) as GameObject;
            tempObj.name = "treasure";

            // The treasure is parented under a "treasures" child of this machine's grandparent; a
            // missing child throws here.
            tempObj.transform.parent = gameObject.transform.parent.parent.FindChild("treasures").transform;

            int tempSu = iRandom.Range(1, 50);
            // Placed slightly to the left of the machine and 10 units above it.
            tempObj.transform.localPosition = new Vector3(gameObject.transform.localPosition.x - tempSu, gameObject.transform.localPosition.y + 10, 0);
            tempObj.transform.localScale = new Vector3(1, 1, 1);

            tempObj.GetComponent<InGameTreasure>().SetMachineParam((int)InGameTreasure.TREASURE_BELONGING_NO.MACHINE, mMachineNo);


            // 우주비행기는 다시 보내준다
            mMachineAction = MACHINE_ACTION.MOVE;
        }
        else
        {
            // Waiting on CollectionAction keeps ActionStop running until the crop is credited or
            // handed to standby.
            yield return StartCoroutine("CollectionAction");
        }
    }

    /// <summary>
    /// 작물획득 액션
    /// </summary>
    private IEnumerator CollectionAction()
    {
        // 획득가능한 작물을 찾기위한 확률 수집
        Hashtable teble = DataManager.Instance.FindCropNo((float)mSkillPlant, DataManager.Instance.FindSkillValue(1, 7));

        if (teble == null)
        {
            // Move
            mMachineAction = MACHINE_ACTION.MOVE;

            yield break;
        }



        int cropType = (int)teble["type"];
        int cropNo = (int)teble["cropNo"];


        // 우주비행기가 획득한 작물 저장 ( 한번에 하나만 가져오게 한다 )
        if (mFindCropType == 0)
        {
            mFindCropType = cropType;
        }
        if (mFindCropNo == 0)
        {
            mFindCropNo = cropNo;
        }


        // Critical is re-rolled on every pass, even when the held crop is kept.
        mCritical = CheckCritical();




        string spriteName = string.Empty;

        string cropIconBgName = string.Empty;

        // Type 1 is a normal crop and type 2 a rare one. Each has a plain and a critical box
        // background, and only rare crops show the shine.
        if (mFindCropType == 1)
        {
            cropIconBgName = "p03_btn_item_box";

            if (mCritical == true)
            {
                cropIconBgName = "p03_btn_item_box2";
            }


            spriteName = "item";
            mCropIcon.transform.FindChild("shine").gameObject.SetActive(false);
        }
        else if (mFindCropType == 2)
        {
            cropIconBgName = "p03_btn_item_box3";

            if (mCritical == true)
            {
                cropIconBgName = "p03_btn_item_box4";
            }

            spriteName = "special_item";
            mCropIcon.transform.FindChild("shine").gameObject.SetActive(true);
        }

        mCropIcon.GetComponent<UISprite>().spriteName = cropIconBgName;
        mCropIcon.GetComponent<UIButton>().normalSprite = cropIconBgName;
        mCropIcon.GetComponent<UISprite>().MakePixelPerfect();
        mCropIcon.transform.localScale = new Vector3(1f, 1f, 1);


        // Sprite names follow "<kind>_1_<cropNo>", e.g. "item_1_5" for normal crop 5.
        mCropIcon.transform.FindChild("img").GetComponent<UISprite>().spriteName = string.Format("{0}_1_{1}", spriteName, mFindCropNo);
        mCropIcon.SetActive(true);
            


        if (DataManager.mLoadageFlag == true || mFeverFlag == true)
        {
            // 예치금이 있을 경우

            if (mFeverFlag == true)
            {
                // Under fever the wait is zeroed, so after a 0.5 s pause the loop below credits
                // the crop straight away.
                mInfiniteStandbyFlag = true;

                mWrokWaitTime = 0;
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                mInfiniteStandbyFlag = false;

                int sec = iRandom.Range((int)fd.minAutoAcquire, (int)fd.maxAutoAcquire + 1);
                double sec1 = sec - (sec * mSkillAutoAcquire);
                double sec2 = sec1 - (sec * DataManager.Instance.FindSkillValue(1, 5));
                // Each skill or gear value takes its fraction of the rolled seconds. With sec 10
                // and three fractions of 0.1, the wait is 10 − 1 − 1 − 1 = 7 s.
                double sec3 = sec2 - (sec * DataManager.Instance.FindGearSkillAbility(1, 4));

                // A wait already in progress (for example, one left by InvokeWorkAction) is kept
                // instead of being re-rolled.
                if (mWrokWaitTime <= 0)
                {
                    mWrokWaitTime = (float)sec3;
                }
            }


            mWaitFlag = true;
            while (true)
            {
                if (mWrokWaitTime <= 0)
                {
                    mWaitFlag = false;

                    mWrokWaitTime = 0;

                    GetCropAction();

                    break;
                }
                mWrokWaitTime -= 0.1f;

                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            // 예치금이 없을 경우
            mInfiniteStandbyFlag = true;
        }
    }


    /// <summary>
    /// Get crop
    /// </summary>
    public void GetCropAction()
    {
        // With neither loadage nor fever, nothing is credited. The crop stays held and the machine
        // roams until later.
        if (DataManager.mLoadageFlag == false && mFeverFlag == false)
        {
            mMachineAction = MACHINE_ACTION.MOVE;
            return;
        }



        mInfiniteStandbyFlag = false;


        if (mFindCropNo > 0)
        {
            int totalCount = 0;

            if (mFindCropType == 1)
            {
                // Normal
                int tempInt = iRandom.Range((int)fd.minProduce, (int)fd.maxProduce + FindAddAbility() + 1);

                double tempInt2 = tempInt + mSkillCropCount;
                double tempInt3 = tempInt2 + DataManager.Instance.FindSkillValue(1, 1);
                // Flat skill adds are added as is, while the gear value scales the base roll. Base
                // 10, flat adds 0 and gear 0.2 give 12. Critical doubles this to 24, and the
                // fractional part is dropped at the int cast.
                double tempInt4 = tempInt3 + (tempInt * DataManager.Instance.FindGearSkillAbility(1, 1));
                tempInt4 += mAddAbility;

                if (mCritical == true)
                {
                    tempInt4 *= 2;
                }

                totalCount = (int)tempInt4;


                switch (InGame_Event.Instance.mFeverTime)
                {
                    case InGame_Event.FEVER_TIME.FEVER:
                        // Fever triples and dance doubles the count, and the double-crop buff
                        // doubles it again. So 24 in fever with the buff becomes 144.
                        totalCount *= 3;
                        break;

                    case InGame_Event.FEVER_TIME.DANCE:
                        totalCount *= 2;
                        break;
                }

                if (InGame_Event.mBuffDoubleCrop == true)
                {
                    totalCount *= 2;
                }

                DataManager.Instance.SetUserCropMineralData((int)ITEM_TYPE.CORP, mFindCropNo, mFindCropType, totalCount);
            }
            else if (mFindCropType == 2)
            {
                // Rare
                int tempInt = 1;
                // Rare crops start at 1, plus the gear bonus and fd.rareRate, each cast to int.
                // Gear 1.5 and rate 2 give 1 + 1 + 2 = 4.
                int tempInt2 = tempInt + (int)DataManager.Instance.FindGearSkillAbility(1, 5) + (int)fd.rareRate;

                if (mCritical == true)
                {
                    tempInt2 *= 2;
                }


                totalCount = tempInt2;


                switch (InGame_Event.Instance.mFeverTime)
                {
                    case InGame_Event.FEVER_TIME.FEVER:
                        totalCount *= 3;
                        break;

                    case InGame_Event.FEVER_TIME.DANCE:
                        totalCount *= 2;
                        break;
                }

                if (InGame_Event.mBuffDoubleCrop == true)
                {
                    totalCount *= 2;
                }

                DataManager.Instance.SetUserCropMineralData((int)ITEM_TYPE.CORP, mFindCropNo, mFindCropType, totalCount);
            }



            // Effect
            string tempSpriteName = string.Empty;
            if (mFindCropType == 1)
            {
                tempSpriteName = "item";
            }
            else if (mFindCropType == 2)
            {
                tempSpriteName = "special_item";
            }

            mGetCropIcon.GetComponent<UISprite>().spriteName = string.Format("{0}_1_{1}", tempSpriteName, mFindCropNo);
            mGetCropIcon.transform.FindChild("count_Label").GetComponent<UILabel>().text = string.Format("+{0}", totalCount);
            mGetCropIcon.SetActive(true);




            // 초기화
            mWrokWaitTime = 0;

            mFindCropType = 0;
            mFindCropNo = 0;

            mCritical = false;      // flag


            mCropIcon.SetActive(false);



            // Fever keeps the machine collecting in place. Otherwise it goes back to roaming.
            if (mFeverFlag == true)
            {
                StartCoroutine("CollectionAction");
            }
            else
            {
                // Move
                mMachineAction = MACHINE_ACTION.MOVE;
            }
        }
    }



    /// <summary>
    /// 획득가능한 작물 ( Click Event )
    /// </summary>
    public void GetCrop()
    {
        StartMain.Instance.PlayEffect("crop_get");

        GetCropAction();
    }
    ////////////////////////////////////////////////////////////////////////////// Action poinr






    ////////////////////////////////////////////////////////////////////////////// DelayInvoke
    /// <summary>
    /// 작물획득 로직 ( 일정시간 경과후 해당 로직 실행 ) ////////// DelayInvoke
    /// </summary>
    private void DelayInvokeGetCrop()
    {
        // 예치금이 존재하면 오프라인 방치 로직이므로 OnDisable시의 touch를 피하기 위해 해제
        if (DataManager.mLoadageFlag == true)
        {
            mCropIcon.SetActive(false);
            mGetCropIcon.SetActive(false);
        }


        if (mWaitFlag == true )
        {
            // Get Crop Wait
            mWaitFlag = false;
            // Resumes the interrupted countdown from the remaining mWrokWaitTime, ticking every
            // 0.1 s.
            InvokeRepeating("InvokeTimeSec", 0, 0.1f);
        }
        else
        {
            // Do Work
            Invoke("InvokeWork", 0);
        }
    }

    /// <summary>
    /// 획득시간 체크 Invoke
    /// </summary>
    private void InvokeTimeSec()
    {
        if (mWrokWaitTime <= 0)
        {
            // The repeating timer stops itself once the wait reaches zero, then collects on the
            // next invoke.
            CancelInvoke("InvokeTimeSec");
            Invoke("InvokeGetCrop", 0);
            return;
        }

        mWrokWaitTime -= 0.1f;
    }


    private void InvokeWork()
    {
        if (DataManager.mLoadageFlag == false && mFeverFlag == false)
        {
            // Without loadage or fever, this goes back through DelayInvokeGetCrop, which schedules
            // InvokeWork again. The chain keeps re-checking until one of them turns on.
            CancelInvoke("InvokeWork");
            DelayInvokeGetCrop();
            return;
        }



        CancelInvoke("InvokeWork");


        int randSec = iRandom.Range(1, 9);


        // Same idle pause as ActionStop before searching for a crop.
        Invoke("InvokeWorkAction", randSec);
    }


    /// <summary>
    /// 작물을 찾기위한 일정시간 경과후의 로직
    /// </summary>
    private void InvokeWorkAction()
    {
        if (CheckTreasure() == true)
        {
            mFindTreasureFlag = true;

            GameObject tempObj = Instantiate(mTreasure) as GameObject;
            tempObj.name = "treasure";

            tempObj.transform.parent = gameObject.transform.parent.parent.FindChild("treasures").transform;

            int tempSu = iRandom.Range(1, 50);
            tempObj.transform.localPosition = new Vector3(gameObject.transform.localPosition.x - tempSu, gameObject.transform.localPosition.y + 10, 0);
            tempObj.transform.localScale = new Vector3(1, 1, 1);

            tempObj.GetComponent<InGameTreasure>().SetMachineParam((int)InGameTreasure.TREASURE_BELONGING_NO.MACHINE, mMachineNo);

            // After spawning a treasure the search is skipped. InvokeGetCrop then credits a held
            // crop, if any, and restarts the cycle.
            CancelInvoke("InvokeGetCrop");
            Invoke("InvokeGetCrop", 0);
            return;
        }


        CancelInvoke("InvokeWorkAction");

        // 획득가능한 작물을 찾기위한 확률 수집
        Hashtable teble = DataManager.Instance.FindCropNo((float)mSkillPlant, DataManager.Instance.FindSkillValue(1, 7));

        if (teble == null)
        {
            CancelInvoke("InvokeWorkAction");
            Invoke("InvokeWork", 0);

            return;
        }


        int cropType = (int)teble["type"];
        int cropNo = (int)teble["cropNo"];


        // 우주비행기가 획득한 작물 저장 ( 한번에 하나만 가져오게 한다 )
        if (mFindCropType == 0)
        {
            mFindCropType = cropType;
        }
        if (mFindCropNo == 0)
        {
            mFindCropNo = cropNo;
        }



        int sec = iRandom.Range((int)fd.minAutoAcquire, (int)fd.maxAutoAcquire + 1);
        double sec1 = sec - (sec * mSkillAutoAcquire);
        double sec2 = sec1 - (sec * DataManager.Instance.FindSkillValue(1, 5));
        double sec3 = sec2 - (sec * DataManager.Instance.FindGearSkillAbility(1, 4));

        // Unlike CollectionAction, this always overwrites the remaining wait. No critical is
        // rolled here, so a count is doubled only if mCritical was left set by an earlier
        // coroutine pass.
        mWrokWaitTime = (float)sec3;


        CancelInvoke("InvokeWorkAction");
        InvokeRepeating("InvokeTimeSec", 0, 0.1f);
    }


    /// <summary>
    /// 일정시간 경과후의 작물 획득
    /// </summary>
    private void InvokeGetCrop()
    {
        // Get Crop
        GetCropAction();


        // Do Work
        CancelInvoke("InvokeGetCrop");

        // Restarts the cycle so crops keep arriving for as long as the component stays disabled.
        Invoke("InvokeWork", 0);
    }
    ////////////////////////////////////////////////////////////////////////////// DelayInvoke pont





    ////////////////////////////////////////////////////////////////////////////// 작물획득 수치 계산 point
    /// <summary>
    /// 작물 획득 crticalCheck
    /// </summary>
    /// <returns></returns>
    private bool CheckCritical()
    {
        // fd.critical is a fraction turned into a percent. With 0.05 that gives 5, and skill and
        // gear fractions of 0.2 each raise it to 5 + 1 + 1 = 7.
        float tempResult = fd.critical * 100;

        double tempResult1 = tempResult + (tempResult * mSkillCritical);
        double tempResult2 = tempResult1 + (tempResult * DataManager.Instance.FindSkillValue(1, 9));
        double tempResult3 = tempResult2 + (tempResult * DataManager.Instance.FindGearSkillAbility(1, 3));


        // Weights {chance, 100 − chance}; index 0 means a critical hit.
        float[] rates = { (float)tempResult3, (float)(100 - tempResult3) };
        int rateFlag = DataManager.Instance.Rand(rates);
        if (rateFlag == 0)
        {
            return true;
        }


        return false;
    }


    /// <summary>
    /// 보물 획득 crticalCheck
    /// </summary>
    /// <returns></returns>
    private bool CheckTreasure()
    {
        if (mFindTreasureFlag == true)
        {
            return false;
        }


        // 보물획득 확률 = 기본 + 기본 * ( Skillability + ResearchLab Ability )
        double tempRate = DataManager.Instance.mTreasureRate + (DataManager.Instance.mTreasureRate * mSkillTreasure);
        double tempRate2 = tempRate + DataManager.Instance.mTreasureRate * DataManager.Instance.FindSkillValue(1, 3);
        // Base 2 with skill fractions 0.5 and 0 gives 3, and a lab value of 0.1 scales that to
        // 3.3, so the weights are {3.3, 96.7}.
        tempRate2 += (tempRate2 * DataManager.Instance.FindScienceLabSkillAbility(4));

        float[] rates = { (float)tempRate2, (float)(100 - tempRate2) };
        int rateFlag = DataManager.Instance.Rand(rates);
        if (rateFlag == 0)
        {
            // sound
            StartMain.Instance.PlayEffect("treasure_appear");

            // 보물획득
            return true;
        }


        return false;
    }



    /// <summary>
    /// H2O Generator 로 인해 추가되는 능력
    /// </summary>
    /// <returns></returns>
    public int FindAddAbility()
    {
        H2OGeneratorData h2o = DataManager.Instance.FindH2OGeneratorData(ud.h2OGeneratorLv);
        UserFarmSpaceMachineData ufsmd = DataManager.Instance.FindUserFarmSpaceMachineData(mMachineNo);

        int tempAddAbility = 0;

        // Each machine level adds 1, except levels 10, 20, 30, 40 and 50, which add 10. Level 12
        // gives 9 + 10 + 2 = 21 on top of the generator's collectCount.
        for (int i = 1; i <= ufsmd.level; i++)
        {
            switch (i)
            {
                case 10:
                case 20:
                case 30:
                case 40:
                case 50:
                    tempAddAbility += 10;
                    break;

                default:
                    tempAddAbility += 1;
                    break;
            }
        }


        return h2o.collectCount + tempAddAbility;
    }

    /// <summary>
    /// INFO 창 출력 flag 세팅
    /// </summary>
    /// <param name="flag"></param>
    public void SetInfoPopupFlag(bool flag)
    {
        // Read by Start and OnDisable, so it must be set before the first frame and before any
        // disable to have an effect.
        mInfoPopup = flag;
    }

    /// <summary>
    /// 보물 획득 flag 세팅
    /// </summary>
    public void SetFindTreasureFlag()
    {
        // Called once the treasure is gone, re-allowing CheckTreasure rolls.
        mFindTreasureFlag = false;
    }
    ////////////////////////////////////////////////////////////////////////////// 작물획득 수치 계산 point








    /// <summary>
    /// 부재중 시간계산 ( type10 : 우주비행기가 획득하는 작물갯수 구하기, 최대획득 가능한 작물을 기준으로 구한다 );
    /// </summary>
    public void AbsenceTime(double totalSeconds, int charNo)
    {
        // These lazy loads cover calls made before Start. FindAddAbility below relies on ud and
        // mMachineNo.
        if (ud == null)
        {
            ud = DataInfo.Instance.getUserData();
        }

        if (mMachineNo == 0)
        {
            mMachineNo = charNo;
        }

        if (fd == null)
        {
            fd = DataManager.Instance.FindFarmSpaceMachineData(charNo);
        }




        // 우주비행기 이동 & 작물획득 완료시간 합산
        double waitSeconds = 0;

        // One cycle is the longest stop pause of 8 s plus the reduced acquire wait.
        waitSeconds += 8;   // 우주비행기 이동시간 Max 값을 세팅

        int sec = iRandom.Range((int)fd.minAutoAcquire, (int)fd.maxAutoAcquire + 1);
        double sec1 = sec - (sec * mSkillAutoAcquire);
        double sec2 = sec1 - (sec * DataManager.Instance.FindSkillValue(1, 5));
        double sec3 = sec2 - (sec * DataManager.Instance.FindGearSkillAbility(1, 4));

        waitSeconds += sec3;   // 우주비행기 작물획득 시간





        // 우주비행기가 작물을 획득하는 횟수 구하기
        double count1 = totalSeconds;
        double count2 = count1 / waitSeconds;
        // Whole cycles only: 3600 s at 15 s per cycle gives 240.
        int waitSecondsCount = (int)System.Math.Truncate(count2);




        // 최대 작물갯수 구하기
        int tempInt = iRandom.Range((int)fd.minProduce, (int)fd.maxProduce + FindAddAbility() + 1);
        
        double tempInt2 = tempInt + mSkillCropCount;
        double tempInt3 = tempInt2 + DataManager.Instance.FindSkillValue(1, 1);
        double tempInt4 = tempInt3 + (tempInt * DataManager.Instance.FindGearSkillAbility(1, 1));



        // Each cycle counts a fifth of one normal haul, truncated before multiplying. A haul of 12
        // gives 2 × 240 = 480, and any haul below 5 gives 0.
        int totalCount = (int)(tempInt4 * 0.2f) *  waitSecondsCount;



        // 획득한 작물 추가
        InGame_Event.Instance.mAbsenceCropTotalCount += totalCount;
    }

}
