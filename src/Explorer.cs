using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using System.Collections;
public class Explorer : MonoBehaviour {

	public enum EXPLORER_ACTION { NONE, WALK, WORK, DANCE, WAIT_1, WAIT_2, FEVER_START, FEVER_END, ALIEN };			// 캐릭터들의 상태 
	
	private string[] aniName = new string[4] { "0walking", "1working", "2dancing", "3waiting" };					// 캐릭터 애니메이션 이름
	private string[] effectAniName = new string[2] { "1speedup", "2dance" };										// 캐릭터들의 상태에 따른 이펙트 클립명

	public GameObject mMineralIcon;							// 채집시 드랍할 광물 아이콘

	private int mExplorerNo;								// 탐험대 번호
	private int mExplorerType;								// 탐험대 타입

	private ExplorerData ed;								// 탐험대의 정보
	
	private UserData ud;									// 유저데이터
	
	public GameObject mTreasure;							// 광물 발생시 함께 발생할 수 있는 보물상자.
	public GameObject mImpede;								// 외계인 방해 이펙트
	private GameObject mCharacterObj;						// 캐릭터

	public EXPLORER_ACTION mExplorerAction = EXPLORER_ACTION.WALK;				// 캐릭터의 첫번째 상태

	private int mCollectCount = 0;											// 탐험대의 수집량
	
	private bool mStartWorkFlag = false;	// 캐릭터들이 행동중인지 판단하는 플래그
	public bool mInfiniteStandbyFlag = false;	// 캐릭터들이 무한 대기 중인지 판단하는 플래그
	
	private bool mInfoPopup = false;	// 화면 밖의 캐릭터 인지 판단 하는 플래그

	
	private float mSkillMineralCount;	// 광물획득 수량 증가량
	private float mSkillTreasure;	// 보물획득량 증가량
	private float mSkillCollectSpeed;	// 채취속도 증가량
	private float mSkillRareMineral;	// 롱테일  획득 확률 증가량
	private float mSkillMaxCollect;	// 최대 광물 획득 증가량
	
	private bool mFeverStartFlag = false;	//  피버 타임 시작
	private bool mFeverEndFlag = false;	// 피버 타임 끝

	private bool mFirstStart = false;	// 캐릭터 첫 시작 플래그

	private Vector3 mStartVec = Vector3.zero;		// 처음 보유하고  있는 광물 위치


	private float mWrokWaitTime = 0f;		// 신규 채집 대기중 10초
	
	private bool mInvokeFirstStartFlag = true;	// 신규 invoke함수 발동 첫 번째 판단 플래그
	
	private bool mOnStartFlag = false;	// 게임 시작시 플래그

	private bool mUfoFlag = false;	// 외계인 발생 플래그
	private bool mImpedeStartFlag = false;	// 외계인 방해 시작 플래그
	private bool mImpedeFlag = false;	// 외계인 방해 중인지 판단하는 플래그

	private bool mFindTreasureFlag = false;	// 보물 찾은 플래그
	
	
	void Start()
	{
		mOnStartFlag = true;

		BindDefaultParm(true);

		mCharacterObj = gameObject.transform.FindChild("character").gameObject;

		// 정보창에서 넘어 올 때 체크
		if(mInfoPopup)	
		{
			mFirstStart = true;
			mExplorerAction = EXPLORER_ACTION.WALK;
		}
		else
		{
			CheckCollectCount();
		}	

		SetNameTag();
		CheckFlamme();

		CancelInvoke ("InvokeGetMineral");
		CancelInvoke ("InvokeWorkAction");
		CancelInvoke ("InvokeTimeSec");
	}

	// 지속적으로 호출
	void Update()
	{
		// 외계인에게 잡혀간듯 할 때는 Action을 실행하지 않는다.
		if (!mImpedeFlag) {
			if (mExplorerAction != EXPLORER_ACTION.NONE)
					{
		                // The action is copied and reset to NONE before dispatch, so each request
		                // runs exactly once. A handler that sets mExplorerAction queues its
		                // follow-up for the next frame.
		                EXPLORER_ACTION totalAction = mExplorerAction;
						mExplorerAction = EXPLORER_ACTION.NONE;
						ExplorerAction(totalAction);
					}
					
					// mFirstStart false means "pick the idle action again". SumCollectCount,
					// OnDisable and SetCollectCount clear it, so after each collection Update
					// restarts WORK or WAIT_1 based on the current standby flag.
					if(!mFirstStart)
					{
						mFirstStart = true;
						if(mInfiniteStandbyFlag)
						{
							mExplorerAction = EXPLORER_ACTION.WAIT_1;
						}
						else
						{
							mExplorerAction = EXPLORER_ACTION.WORK;
						}
					}                        
		}

	}

	void OnEnable()
	{
		if(ed == null)
		{
			BindDefaultParm(false);
		}	


		CheckCollectCount();
		SumCollectCount();

		if(mOnStartFlag)
		{
			// Re-enabling hands control back to the coroutines. The Invoke chain is stopped, and
			// its remaining mWrokWaitTime is picked up by ActionWork.
			CancelInvoke("InvokeGetMineral");
            CancelInvoke("InvokeWorkAction"); 
            CancelInvoke("InvokeTimeSec");

			// Deactivation stopped the alien coroutines, so the beam wait is restarted. If only
			// the walk-away phase was running, the rest of the 5.5 second delay is skipped.
			if (mImpedeStartFlag)
			{
				StartCoroutine(ActionAlienRestartCoroutine());
			} else if(mImpedeFlag){
				StartCoroutine(ActionAlienRestartCoroutine());
			}

		}
		else
		{
			mStartWorkFlag = false;

			if(mInfiniteStandbyFlag)
			{
				mExplorerAction = EXPLORER_ACTION.WAIT_1;
			}
			else
			{
				mExplorerAction = EXPLORER_ACTION.WORK;
			}
		}
	}

	void OnDisable()
	{
		// 정보창에서 비활성화 시 작동하지 않게
		if(!mInfoPopup)
		{
			mStartWorkFlag = false;
			mFirstStart = false;

			if(ed == null)	
			{
				BindDefaultParm(false);
			}


			
			CheckCollectCount();
			SumCollectCount();


			
			if(!mInfiniteStandbyFlag)
			{
				// Coroutines stop when the GameObject is deactivated, so inactive collection runs
				// on the Invoke chain instead: InvokeWorkAction, then InvokeTimeSec every 0.1s,
				// then InvokeGetMineral, then back to InvokeWorkAction.
				DelayInvokeCollectMineral();	// 지연 채집
			}
		}
	}


	/// <summary>
	/// 생성 될 때 초기에 셋팅 해야 할 변수들
	/// </summary>
	/// <param name="startFlag">Start에서 호출 되는 지 판단</param>
	private void BindDefaultParm(bool startFlag)
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		if(startFlag)
		{
			// The name is expected to be "<prefix>_<type>_<no>", for example "x_1_13" gives type 1
			// and number 13.
			mExplorerType = int.Parse(gameObject.name.Split('_')[1]);
			mExplorerNo = int.Parse(gameObject.name.Split('_')[2]);
		}
		else
		{
			// Outside Start the name may carry a suffix such as Unity's "(Clone)", which is cut
			// before parsing.
			string tempName = gameObject.name.Split('(')[0];
			mExplorerType = int.Parse(tempName.Split('_')[1]);
			mExplorerNo = int.Parse(tempName.Split('_')[2]);
		}

		if(mExplorerType == 1)			// 인간
		{
			ed = MonoSingleton<DataManager>.Instance.FindExplorerData(mExplorerNo);
		}
		else
		if(mExplorerType == 2)			// 외계인
		{
			ed = MonoSingleton<DataManager>.Instance.FindExplorerAlienData(mExplorerNo);
		}
	}

	// 캐릭터 클릭
	void OnClick()
	{
		OnClickAction();
	}


	/// <summary>
	/// 상태에 따른 행동 함수
	/// </summary>
	/// <param name="action">상태 값</param>
	void ExplorerAction(EXPLORER_ACTION action)
	{
		switch(action){
		// 걷기 -- 초기
		case EXPLORER_ACTION.WALK:
			StartCoroutine(ActionWalk()); break;
			
		// 일하기
		case EXPLORER_ACTION.WORK:
			// This is started by name on purpose. Unity's StopCoroutine("ActionWork") only stops
			// coroutines started through the string overload, and that call is used here and in
			// GetCollect, CollectionAction and ActionInfinityWait.
			StartCoroutine("ActionWork"); break;
			
		// 춤추기
		case EXPLORER_ACTION.DANCE:
			break;
			
		// 대기 상태1 -- 가만히 서있기
		case EXPLORER_ACTION.WAIT_1:
			StartCoroutine(ActionInfinityWait()); break;
			
			// 대기 상태2 -- 채집 후 대기
		case EXPLORER_ACTION.WAIT_2:
			StartCoroutine(ActionWait()); break;

		// 피버타임 start
		case EXPLORER_ACTION.FEVER_START:
			StartCoroutine(ActionFeverStart()); break;

		// 피버타임 end
		case EXPLORER_ACTION.FEVER_END:
			StartCoroutine(ActionFeverEnd()); break;
			
		// 외계인 강습
		case EXPLORER_ACTION.ALIEN:
			ActionAlien(); break;

		}
	}

	///
	/// 캐릭터 행동 코루틴
	///

	// 외계인 강습
	void ActionAlien()
	{
		StopAllCoroutines(); // 모든 행동을 즉시 종료하고, 외계인에게 잡혀가듯 이동한다.
		StartCoroutine(ActionWalk());
		StartCoroutine ("ActionAlienRestart");
	}

	/// <summary>
	/// 외계인 강습 캐릭터 회수 액션
	/// </summary>
	/// <returns>The alien restart.</returns>
	IEnumerator ActionAlienRestart()
	{
		// 끌려가는 이동시간 5.5초를 기다린 후 UFO와 비치는 광선이 등장한다.
		mImpedeStartFlag = true;

		// This covers the 5.5 second walk-away before the beam appears. mImpedeStartFlag marks
		// this phase so OnEnable can resume it.
		yield return new WaitForSecondsRealtime(5.5f);

		mImpedeFlag = true;

		// 외계인 회수 코루틴 실행
		yield return StartCoroutine(ActionAlienRestartCoroutine());
	}


	IEnumerator ActionAlienRestartCoroutine()
	{
		mImpede.SetActive(true);
		mCharacterObj.SetActive(false);

		// mUfoFlag가 true가 되면 탈출한다.
		while (true)
		{
			if(mUfoFlag)
			{				
				mImpedeStartFlag = false;
				mUfoFlag = false;
				mImpedeFlag = false;
				mImpede.SetActive(false);
				mCharacterObj.SetActive(true);
				
				
				if(!CheckCollectCount())
				{
					// StopAllCoroutines may have killed ActionWork before it cleared
					// mStartWorkFlag. Without this reset, the guard in ActionWork would block
					// every later WORK.
					mStartWorkFlag = false;
					mExplorerAction = EXPLORER_ACTION.WORK;
				}
				else
				{
					mExplorerAction = EXPLORER_ACTION.WAIT_1;
				}
				yield break;
			}

			yield return new WaitForEndOfFrame();
		}		
	}


	// 피버 타임 시작
	IEnumerator ActionFeverStart()
	{
		// This cancels the global speed-up for the Spine animation. Example: Time.timeScale 2
		// gives an animation timeScale of 0.5, so on-screen speed stays normal.
		mCharacterObj.GetComponent<SkeletonAnimation>().timeScale = 1f / Time.timeScale;
		
		yield return new WaitForEndOfFrame();
	}
		
	// 피버 타임 끝
	IEnumerator ActionFeverEnd()
	{
		mCharacterObj.GetComponent<SkeletonAnimation>().timeScale = 1f;
		
		yield return new WaitForEndOfFrame();
	}

	// 캐릭터 걷기
	IEnumerator ActionWalk()
	{
		yield return new WaitForEndOfFrame();

		mCharacterObj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, aniName[0], true);
	}
	

	// 신규 캐릭터 일하기
	IEnumerator ActionWork()
	{
		if(mInfiniteStandbyFlag)
		{
			mStartWorkFlag = false;
			mExplorerAction = EXPLORER_ACTION.WAIT_1;
			StopCoroutine("ActionWork");
			yield break;
		}

		// Update can request WORK again while a cycle is counting down. This guard stops a second
		// countdown loop from running next to the first one.
		if(mStartWorkFlag)
		{
			yield break;
		}

		mStartWorkFlag = true;

		yield return new WaitForEndOfFrame();
		mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, aniName[1], true);

		int tempSu = iRandom.Range(ed.minCollectSpeed, ed.maxCollectSpeed);
		// All reductions are taken from the base tempSu, so they add up rather than compound.
		// Example: tempSu 10, skill 0.1, skill value 0.05, gear 0.05 gives 10 - 1 - 0.5 - 0.5 = 8
		// seconds. A total reduction of 1 or more gives a time of 0 or less, which collects on the
		// first check.
		double tempSec = tempSu - (tempSu * mSkillCollectSpeed);	// 보유 스킬 효과
		double tempSec1 = tempSec - (tempSu * MonoSingleton<DataManager>.Instance.FindSkillValue(2, 5));
		double tempSec2 = tempSec1 - (tempSu * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(2, 4));	// 첨단 장비 스킬 효과

		// A positive mWrokWaitTime is kept, not re-rolled. A countdown left over from the Invoke
		// chain while the object was inactive, or from an interrupted run, resumes from where it
		// stopped instead of starting a new cycle.
		if(mWrokWaitTime <= 0f)
		{
			mWrokWaitTime = (float)tempSec2;
		}

		while (true)
		{
			if (mWrokWaitTime <= 0)
			{
				mWrokWaitTime = 0;

				CollectionAction();
				break;
			}
			mWrokWaitTime -= 0.1f;
			// Realtime waits keep the mining pace independent of Time.timeScale, so fever
			// speed-ups do not shorten the countdown.
			yield return new WaitForSecondsRealtime(0.1f);
		}
	}

	/// <summary>
	/// 광물 획득
	/// </summary>
	/// <param name="invokeFlag">Invoke 함수에서 사용되는 함수인지 판단</param>
	void GetCollect(bool invokeFlag)
	{
		Hashtable packageData = MonoSingleton<DataManager>.Instance.FindMineralNo(mSkillRareMineral, MonoSingleton<DataManager>.Instance.FindSkillValue(2, 7));
		// When no mineral is picked, the cycle restarts without storing anything, using the Invoke
		// chain or the coroutine path, whichever called this.
		if (packageData == null)
		{
			if(invokeFlag)
			{
				CancelInvoke("InvokeWorkAction");
				Invoke("InvokeWorkAction", 0f);	
			}
			else
			{
				mExplorerAction = EXPLORER_ACTION.WORK;
			}
			return;
		}

		int type = (int)packageData["type"];
		int mineralNo = (int)packageData["mineralNo"];

		int tempInt = 0;

		if (type == 1)
		{
			MineralInduceData md = MonoSingleton<DataManager>.Instance.FindMineralInduceData(ud.mineralInduceLv);
			int tempSu = iRandom.Range(ed.minCollect + md.minCollect, ed.maxCollect + md.maxCollect + 1);				// 보유 광신기 효과
			// Skill and skill value are flat additions, and only the gear bonus scales with the
			// rolled base. Example: base 5, skill 1, skill value 2, gear 0.2 gives 9, or 18 with
			// the double-mineral buff.
			double tempSu1 = tempSu + mSkillMineralCount;											// 보유 스킬 효과
			double tempSu2 = tempSu1 + MonoSingleton<DataManager>.Instance.FindSkillValue(2, 1);
			double tempSu3 = tempSu2 + (tempSu * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(2, 1));	// 첨단 장비 스킬 효과

			tempInt = (int)tempSu3;
			
			if(InGame_Event.mBuffDoubleMineral)
				tempInt *= 2;
		}
		else if (type == 2)
		{
			int tempSu = 2;					// 일반 광물의 2개 획득 
			int tempSu2 = tempSu + (int)MonoSingleton<DataManager>.Instance.FindGearSkillAbility(2, 5) + (int)ed.rareRate;			// 첨단 장비 스킬 효과 + 캐릭터 스킬 효과

			if(InGame_Event.mBuffDoubleMineral)
				tempSu2 *= 2;

			tempInt = tempSu2;
		}	


		mCollectCount += tempInt;

		// This clamps the amount to the free capacity. Example: cap 100, count 95, tempInt 9 gives
		// a count of 104, so tempInt becomes 5 and the count becomes 100.
		if(mCollectCount >= MaxCollectCount())
		{
			tempInt -= (mCollectCount - MaxCollectCount());
			mCollectCount = MaxCollectCount();
		}

		MonoSingleton<DataManager>.Instance.SetUserExplorerMineralCount(mExplorerNo, mExplorerType, mineralNo, type, tempInt);
	
	
		SumCollectCount();
		
		mWrokWaitTime = 0f;
		mStartWorkFlag = false;
		if(mInfiniteStandbyFlag)
		{
			// 저장고 화면일때는 갱신
			GameObject tempObj = MonoSingleton<MenuBar>.Instance.GetStoreGameObject();
			if(tempObj != null && tempObj.name.Equals("explore_explorer"))
			{
				if(!invokeFlag)
					tempObj.GetComponent<Explore_Explorer_Event>().RefreshExplorerData();
			}

			if(invokeFlag)
			{
				CancelInvoke("InvokeWorkAction");
			}
			else
			{
				mExplorerAction = EXPLORER_ACTION.WAIT_1;
				StopCoroutine("ActionWork");
			}

			return;
		}
	}


	/// <summary>
	/// 채집 
	/// </summary>
	void CollectionAction()
	{
		if(mInfiniteStandbyFlag)
		{
			mStartWorkFlag = false;
			mExplorerAction = EXPLORER_ACTION.WAIT_1;
			StopCoroutine("ActionWork");
			return;
		}

		if(CheckTreasure())
		{
			mFindTreasureFlag = true;

			GameObject tempTreasure = (GameObject)Instantiate(mTreasure);
			tempTreasure.name = "treasure";
			tempTreasure.transform.parent = gameObject.transform.parent.parent.FindChild("treasures").transform;
			
			int tempSu = iRandom.Range(1, 50);
			// The chest is placed a random distance to the left of and slightly above the
			// explorer, under the "treasures" node of the grandparent.
			Vector3 randomVec = new Vector3(gameObject.transform.localPosition.x - tempSu, gameObject.transform.localPosition.y + 10, 0);
			tempTreasure.transform.localPosition = randomVec;
			tempTreasure.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			tempTreasure.GetComponent<InGameTreasure>().SetParam(2, mExplorerNo, mExplorerType);

			mStartWorkFlag = false;
			mExplorerAction = EXPLORER_ACTION.WORK;

			return;
		}		
		
		// 외계인 발견
		if(CheckAlienTrace())
		{
			mStartWorkFlag = false;
			mExplorerAction = EXPLORER_ACTION.WORK;
			return;
		}
		
		
		GetCollect(false);
		
		// 신규 채집 구조
		if(!mInfiniteStandbyFlag)
		{
			mExplorerAction = EXPLORER_ACTION.WAIT_2;
			mStartWorkFlag = false;
		}
	}

	// 채집물 클릭시 정보창 상단 표기당 또는 채집물이 추가 되었을 때 불러야 될 함수들.
	public void SumCollectCount()
	{
		UserExplorerData ued = MonoSingleton<DataManager>.Instance.FindUserExplorerData(mExplorerNo, mExplorerType);
		GameObject TotalObj = gameObject;
		
		if(ued.collectList.Count > 0)
		{
			TotalObj.transform.FindChild("balloon").gameObject.SetActive(true);
			
			// This ratio drives the bar and the full sprite. Example: 50 of 200 gives 0.25.
			double tempSu = (double)mCollectCount / (double)MaxCollectCount();
			
			string tempColor = string.Empty;

			if(tempSu >= 1)
			{
                // Standby is also derived here from the fill ratio, but only while the list is
                // non-empty.
                mInfiniteStandbyFlag = true;
				tempColor = "p03_btn_item_box_full";
			}
			else
			{
                mInfiniteStandbyFlag = false;
				tempColor = "p03_btn_item_box";
			}

            mFirstStart = false;

			TotalObj.transform.FindChild("balloon").GetComponent<UISprite>().spriteName = tempColor;
			TotalObj.transform.FindChild("balloon").GetComponent<UIButton>().normalSprite = tempColor;
			TotalObj.transform.FindChild("balloon").GetComponent<UISprite>().MakePixelPerfect();
			
			
			// 예고편 처럼 일반광물, 특수광물 표시하기.
			int tempNo = 0;
			string tempName = string.Empty;

			bool tempFlag = false;
			for(int i=0; i<ued.collectList.Count; i++)
			{
				if(ued.collectList[i].type == 2)
				{
					tempNo = ued.collectList[i].no;
					tempFlag = true;
					break;
				}
			}

			// A type 2 entry takes priority for the balloon icon. Otherwise the last collected
			// entry is shown.
			if(tempFlag)
			{
				tempName = "special_item";
				TotalObj.transform.FindChild("balloon").FindChild("shine").gameObject.SetActive(true);
			}
			else
			{
				UserExplorerMineralData tempUem = ued.collectList[ued.collectList.Count - 1];
				tempNo = tempUem.no;
				tempName = "item";
				TotalObj.transform.FindChild("balloon").FindChild("shine").gameObject.SetActive(false);
			}

			TotalObj.transform.FindChild("balloon").FindChild("img").GetComponent<UISprite>().spriteName = string.Format("{0}_2_{1}", tempName, tempNo);

			TotalObj.transform.FindChild("balloon").FindChild("bar").GetComponent<UISlider>().value = (float)tempSu;
		}
		else
		{
			TotalObj.transform.FindChild("balloon").gameObject.SetActive(false);
		}
	}
	
	
	
	/// <summary>
	///  캐릭터 대기
	/// </summary>
	IEnumerator ActionWait()
	{
		mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, aniName[0], true);
		// After a collection the explorer walks for 3 real seconds before starting the next work
		// cycle.
		yield return new WaitForSecondsRealtime(3f);
		mExplorerAction = EXPLORER_ACTION.WORK;
	}
	
	/// <summary>
	///  캐릭터 대기 2
	/// </summary>
	IEnumerator ActionInfinityWait()
	{
		if(mStartWorkFlag)
		{
			mStartWorkFlag = false;
			StopCoroutine("ActionWork");
		}

		yield return new WaitForEndOfFrame();
		mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, aniName[3], true);
	}
	
	
	
	/// <summary>
	/// invoke 함수 지연 방식으로 호출
	/// </summary>
	private void DelayInvokeCollectMineral()
	{
		// 처음에만 넘어갈 수 있게
		if(mInvokeFirstStartFlag)
		{
			// Only the first inactive run rolls a fresh work time at once. Later runs resume the
			// countdown still held in mWrokWaitTime.
			mInvokeFirstStartFlag = false;

			Invoke ("InvokeWorkAction", 0);
		}
		else
		{
			InvokeRepeating ("InvokeTimeSec", 0, 0.1f);
		}
	}
	
	
	/// <summary>
	/// 시간체크
	/// </summary>
	private void InvokeTimeSec()
	{
		if(mWrokWaitTime <= 0)
		{
			CancelInvoke("InvokeTimeSec");
			Invoke ("InvokeGetMineral", 0);
		}
		else
		{
			mWrokWaitTime -= 0.1f;
		}
	}
	

	/// <summary>
	/// Invoke 함수 호출 후 실행되는 함수
	/// </summary>
	private void InvokeWorkAction()
	{
		if(mInfiniteStandbyFlag)
		{
			CancelInvoke("InvokeWorkAction");
			return;
		}


		if(CheckTreasure())
		{
			mFindTreasureFlag = true;

			GameObject tempTreasure = (GameObject)Instantiate(mTreasure);
			tempTreasure.name = "treasure";
			tempTreasure.transform.parent = gameObject.transform.parent.parent.FindChild("treasures").transform;
			
			int tempPosSu = iRandom.Range(1, 50);
			Vector3 randomVec = new Vector3(gameObject.transform.localPosition.x - tempPosSu, gameObject.transform.localPosition.y + 10, 0);
			tempTreasure.transform.localPosition = randomVec;
			tempTreasure.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			tempTreasure.GetComponent<InGameTreasure>().SetParam(2, mExplorerNo, mExplorerType);

			CancelInvoke("InvokeWorkAction");
			Invoke ("InvokeWorkAction", 0);
			return;
		}


		// 외계인 발견
		if(CheckAlienTrace())
		{
			CancelInvoke("InvokeWorkAction");
			Invoke ("InvokeWorkAction", 0);
			return;
		}


		int tempSu = iRandom.Range(ed.minCollectSpeed, ed.maxCollectSpeed);
		double tempSec = tempSu - (tempSu * mSkillCollectSpeed);	// 보유 스킬 효과
		double tempSec1 = tempSec - (tempSu * MonoSingleton<DataManager>.Instance.FindSkillValue(2, 5));		// 보유 스킬 효과
		double tempSec2 = tempSec1 - (tempSu * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(2, 4));	// 첨단 장비 스킬 효과

		ud = MonoSingleton<DataInfo>.Instance.getUserData();
		
		mWrokWaitTime = (float)tempSec2;

		// 튜토리얼 시 채광 시간 2초로 고정
		if(MonoSingleton<StartMain>.Instance.isTutorial)
		{
			if(MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 0)
			{
				if(ud.tutorial == 0)
				{
					mWrokWaitTime = 2f;
				}
			}
		}

		CancelInvoke("InvokeWorkAction");

		InvokeRepeating ("InvokeTimeSec", 0, 0.1f);		
	}



	/// <summary>
	///  광물 획득
	/// </summary>
	void InvokeGetMineral()
	{
		if(mInfiniteStandbyFlag)
		{
			CancelInvoke ("InvokeGetMineral");
			return;
		}
		
		GetCollect(true);

		CancelInvoke ("InvokeGetMineral");

		Invoke ("InvokeWorkAction", 0);
	}
	
	/// <summary>
	/// 저장고 화면에서 파악하기 하고 산출하여 값을 갖고 있다가  연산시키는 방법으로 변경
	/// </summary>
	/// <returns>The add ability.</returns>
	public int FindAddAbility()
	{
		UserExplorerData ued = MonoSingleton<DataManager>.Instance.FindUserExplorerData(mExplorerNo, mExplorerType);
		
		// 첨가제 능력치
		EnchantData ed = MonoSingleton<DataManager>.Instance.FindEnchantData(ued.enchant);
		int addEnchant = 0;
		double abilvalue;
		if(ed != null)
		{
			abilvalue = this.ed.collectCount * ed.ability;
			// Math.Round rounds halves to even by default. Example: 50 × 0.25 = 12.5 gives 12.
			addEnchant = (int)System.Math.Round(abilvalue);			
		}
		
		// 레벨에 따른 보관량 능력치
		int addLevel = 0;
		// Levels 10, 20, 30, 40 and 50 each add 100, and every other level adds 10. Example: level
		// 12 gives 100 + 11 × 10 = 210.
		for(int i=1; i<=ued.level; i++)
		{
			switch (i) {
			case 10:
			case 20:
			case 30:
			case 40:
			case 50:
				addLevel += 100;
				break;
			default:
				addLevel += 10;
				break;				
			}
		}
		
		return addLevel + addEnchant;
	}
	

	
	public void CheckSkill()
	{
		UserExplorerData ued = MonoSingleton<DataManager>.Instance.FindUserExplorerData(mExplorerNo, mExplorerType);
		if (ued != null && ued.skillList.Count != 0)
		{
			List<SkillData> tempList = MonoSingleton<DataManager>.Instance.FindSkillDataList(2, mExplorerNo);
			for (int i = 0; i < tempList.Count; i++)
			{
				for (int j = 0; j < ued.skillList.Count; j++)
				{
					// skillList holds 1-based positions into tempList, so entry 3 matches
					// tempList[2].
					if (ued.skillList[j] == i + 1)
					{
						int skillType = tempList[i].skillType;

						// 단일 적용인 스킬을 스크립트상에서 처리
						if(MonoSingleton<DataManager>.Instance.CheckSingleSkill(skillType))
						{
							switch (skillType)
							{
							case 2:		// 광물획득 수량 증가량
								mSkillMineralCount = tempList[i].skillAbility; break;
							case 4:		// 보물획득량 증가량
								mSkillTreasure = tempList[i].skillAbility; break;
							case 6:		// 채취속도 증가량
								mSkillCollectSpeed = tempList[i].skillAbility; break;
							case 8:		// 롱테일  획득 확률 증가량
								mSkillRareMineral = tempList[i].skillAbility; break;
							case 10:	// 최대 광물 획득 증가량
								mSkillMaxCollect = tempList[i].skillAbility; break;

							}
						}
					}
				}
			}
		}
	}

	
	public bool CheckCollectCount()
	{
		if(ed == null)
		{
			BindDefaultParm(false);
		}

		// Skills are refreshed first so the cap reflects the current skill values. Returns true
		// when storage is full.
		CheckSkill();
		
		if(mCollectCount >= MaxCollectCount())
		{
			mInfiniteStandbyFlag = true;
		}
		else
		{
			mInfiniteStandbyFlag = false;
		}
		return mInfiniteStandbyFlag;
	}
	
	
	private int MaxCollectCount()
	{
		// This is the cap on mCollectCount. Example: collectCount 100, add ability 210, depository
		// level 3 gives 340. Skill 0.1 adds 34 and skill value 0.05 adds 17, for a result of 391
		// after truncation.
		int tempInt = ed.collectCount + FindAddAbility() + (ud.mineralDepositoryLv * 10);
		double tempSu = tempInt + (tempInt * mSkillMaxCollect);	// 보유 스킬 효과
		double tempSu1 = tempSu + (tempInt * MonoSingleton<DataManager>.Instance.FindSkillValue(2, 9));
		double tempSu2 = tempSu1 + (tempInt * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(2, 3));	// 첨단 장비 스킬 효과
		
		return (int)tempSu2;
	}

	/// <summary>
	/// 정보 팝업창에서 사용중인지 설정
	/// </summary>
	/// <param name="flag">계정 관리창에서 호출되면 True, 일반적으로 사용중이면 False</param>
	public void SetInfoPopupFlag(bool flag)
	{
		gameObject.transform.FindChild("balloon").gameObject.SetActive(false);
		
		mInfoPopup = flag;
	}
	
	/// <summary>
	/// 보물찾기 탐험대 분실 자동 복구
	/// </summary>
	public void SetFindTreasureFlag()
	{
		mFindTreasureFlag = false;
	}	
	
	/// <summary>
	///  보물 발생 굴착기 작동 중에 확률에 따라 보물 등장
	/// </summary>
	/// <returns>true - 생성 / false - 미생성</returns>
	bool CheckTreasure()
	{
		if(MonoSingleton<StartMain>.Instance.isTutorial)
		{
			if(ud.tutorial == 0)
			{
				return false;
			}					
		}

		// Once a treasure is found, no more appear until SetFindTreasureFlag clears the flag.
		if(mFindTreasureFlag)
			return false;

		double tempInt = MonoSingleton<DataManager>.Instance.mTreasureRate + (MonoSingleton<DataManager>.Instance.mTreasureRate * mSkillTreasure);

		double tempInt1 = tempInt + (MonoSingleton<DataManager>.Instance.mTreasureRate * MonoSingleton<DataManager>.Instance.FindSkillValue(1, 3));

		tempInt1 += tempInt1 * MonoSingleton<DataManager>.Instance.FindScienceLabSkillAbility(4);

		// The two weights are the percent chance of a treasure and of none. Index 0 counts as a
		// find. Example: rate 2, skill 0.5, skill value 0.5, lab 0.25 gives (2 + 1 + 1) × 1.25 =
		// 5, so the weights are [5, 95].
		float[] tempArr = new float[2] { (float)tempInt1, (float)(100 - tempInt1) };
		int getSU = MonoSingleton<DataManager>.Instance.Rand(tempArr);
		if(getSU == 0)
		{
			// 보물발견 소리 출력
			MonoSingleton<StartMain>.Instance.PlayEffect("treasure_appear");
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	///  외계인 발생
	/// </summary>
	/// <returns>true - 보였다. / false - 않보였다.</returns>
	bool CheckAlienTrace()
	{
		if(MonoSingleton<StartMain>.Instance.isTutorial)
		{
			if(ud.tutorial == 0)
			{
				return false;
			}					
		}

		int getSu = MonoSingleton<DataManager>.Instance.Rand(MonoSingleton<DataManager>.Instance.FindAlienTraceRates());
		if(getSu == 0)
		{
			Hashtable ht = MonoSingleton<DataManager>.Instance.CheckAlienTrace();
			if(ht != null)
			{
				int groupNo = (int)ht["groupNo"];
				// The key must match exactly, spelling included, what DataManager.CheckAlienTrace
				// puts into the table.
				int traceNo = (int)ht["tarceNo"];
				
				MonoSingleton<DataManager>.Instance.SetUserAlienTraceData(groupNo, traceNo);
				MonoSingleton<StartMain>.Instance.ShowAlienTrace(ht);

				return true;
			}
		}

		return false;
	}
	
	
	/// <summary>
	/// 정보창에서 주워먹기 클릭시 갯수 갱신
	/// </summary>
	/// <param name="count">감소시키는 갯수</param>
	public void SetCollectCount(int count)
	{
		// Leaving full standby must let Update pick WORK again, so the one-time selection is
		// re-armed.
		if(mInfiniteStandbyFlag)
		{
			mFirstStart = false;
		}

		// Callers pass a negative count to remove minerals.
		mCollectCount += count;
		CheckCollectCount();
	}
	
	/// <summary>
	/// 외계인 방해
	/// </summary>
	public void SetAlienImpede(bool flag)
	{
		string tempStr = string.Format("{0}_{1}", mExplorerNo, mExplorerType);
		// Dictionary.Add throws on a duplicate key, so any earlier entry for this explorer is
		// removed first.
		if(MonoSingleton<InGame_Event>.Instance.mUFOExplorerDic.ContainsKey(tempStr))
		{
			MonoSingleton<InGame_Event>.Instance.mUFOExplorerDic.Remove(tempStr);
		}
		MonoSingleton<InGame_Event>.Instance.mUFOExplorerDic.Add(tempStr, gameObject);
		
		// 외계인 방해중 부르면 강제 종료시킨다.
		if(flag)
		{
            StopAllCoroutines();

			// ufo 빔 이펙트 제거
			mImpede.SetActive(false);
			mCharacterObj.SetActive(true);

			mImpedeStartFlag = false;
			mImpedeFlag = false;
			
			if(!CheckCollectCount())
			{
				// Same reason as the UFO escape path: a stopped ActionWork leaves mStartWorkFlag
				// set, and the next WORK would return at once.
				mStartWorkFlag = false;
				mExplorerAction = EXPLORER_ACTION.WORK;
			}
			else
			{
				mExplorerAction = EXPLORER_ACTION.WAIT_1;
			}			
		}
		
		// 외계인 생성시  코루틴 강제 종료를 시키지 못했음으로 사용
		else
		{
			// The escape loop in ActionAlienRestartCoroutine polls this flag every frame and
			// restores the character when it sees it.
			mUfoFlag = true;
		}
	}
	
	

	
	
	/// <summary>
	/// 광물 가져오기
	/// </summary>
	public void GetMineral()
	{
		if(!DataManager.mLoadageFlag)
			return;

		// 특정 조건일 때는 외계인에게 잡혀가듯 대기 할 때 광물을 가져올 수 없음.
		if (mImpedeFlag)
			return;
		// 행성탐사 튜토리얼 오픈
		if(MonoSingleton<StartMain>.Instance.isTutorial)
		{
			// 튜토리얼 4번 광물 획득분리기
			if(mExplorerNo != 13)
				return;
			else if(MonoSingleton<InGame_Tutorial>.Instance.subIndex != 6)
				return;
		}

		// 광물채굴 튜토리얼 중일 때
		if(MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 6 && ud.tutorial == 0)
		{			
			if(MonoSingleton<InGame_Tutorial>.Instance.subIndex != 6)
				return;
			else
			{
				MonoSingleton<InGame_Tutorial>.Instance.subIndex = 0;
			
				MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
			
				StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step7());
			}
		}

		StartCoroutine(GetMineralAction());
	}
	
	/// <summary>
	/// 광물 채집
	/// </summary>
	/// <returns>The mineral action.</returns>
	IEnumerator GetMineralAction()
	{
		UserExplorerData ued = MonoSingleton<DataManager>.Instance.FindUserExplorerData(mExplorerNo, mExplorerType);
		if(ued.collectList.Count > 0)
		{			
			MonoSingleton<StartMain>.Instance.PlayEffect("mineral_get");
			gameObject.transform.FindChild("light").gameObject.SetActive(true);
			
			List<UserExplorerMineralData> removeList = new List<UserExplorerMineralData>();
			int viewCount = 0;
			for(int i=0; i<ued.collectList.Count; i++)
			{
				// 보물(특수 광물) 개체의 경우 일반 광물과 다르게 보여진다.~!
				if(ued.collectList[i].type == 1)
				{
					viewCount ++;
					// Only the first five type 1 entries get a flying icon, but every entry is
					// still stored and removed.
					if(viewCount < 6)
					{
						GameObject tempObj = gameObject.transform.parent.parent.gameObject.GetComponent<ExploreFloor>().GetMineralObject();	
						
						string tempStr = string.Empty;
						if(ued.collectList[i].type == 1)
						{
							tempStr = string.Format("item_2_{0}", ued.collectList[i].no);
						}
						else if(ued.collectList[i].type == 2)
						{
							tempStr = string.Format("special_item_2_{0}", ued.collectList[i].no);
						}
						
						
						tempObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = tempStr;
						tempObj.transform.FindChild("icon").FindChild("get").GetComponent<UISprite>().spriteName = tempStr;
						tempObj.transform.FindChild("icon").FindChild("get").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("+{0}", ued.collectList[i].count);
						
						
						tempObj.transform.localPosition = gameObject.transform.localPosition;
						
						tempObj.SetActive(true);
						
						int tempSu = iRandom.Range(1, 6);
						tempObj.GetComponent<Animation>().Play(string.Format("mineral_get_{0}", tempSu));
					}
										
					
					
				}
				else if(ued.collectList[i].type == 2)
				{
					// 특수 광물 획득 갯수가 보인다.
					gameObject.transform.FindChild("get").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("+{0}", ued.collectList[i].count);
					gameObject.transform.FindChild("get").gameObject.SetActive(true);
				}
				

				
				//새로 생성시 갯수가 0개 이상이면  저장고에 보관 시켜 줌 
				MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, ued.collectList[i].no, ued.collectList[i].type, ued.collectList[i].count);
				
				// 탐험대의 광물 갯수 다시 체크
				SetCollectCount(-(ued.collectList[i].count));
				
				// The count was just lowered, so the explorer can leave full standby.
				mInfiniteStandbyFlag = false;
				
				// 리스트의 수를 담고 
				removeList.Add(ued.collectList[i]);
				
				// 프레임당 갯수 줄이기
				yield return new WaitForFixedUpdate();

				// 도중에 로드화면에서 데이터 리셋시 오류 발생하여 수정.
				if(!DataManager.mLoadageFlag)
					break;
			}
			
			MonoSingleton<DataManager>.Instance.SetSetUserExplorerMineralRemove(mExplorerNo, mExplorerType, removeList);
			
			SumCollectCount();
		}
	}
	
	
	
	/// <summary>
	/// 탐험대 행동 클릭 이벤트
	/// </summary>
	public void OnClickAction()
	{
		if(InGame_Event.mEventStartFlag)
			return;

		// 튜토리얼 일 때는 클릭 이벤트 발생하지 않음
		if(MonoSingleton<StartMain>.Instance.isTutorial)
			return;
		
		// 피버타임 일 때는 이벤트 발생하지 않음
		if(MonoSingleton<InGame_Event>.Instance.mFeverTime == InGame_Event.FEVER_TIME.CLEAR)
		{
			if(gameObject.transform.FindChild("balloon").gameObject.activeSelf && DataManager.mLoadageFlag)
			{
				GetMineral();
			}
			else
			{
				// 탐험대 이동 모드
				UserExplorerData ued = MonoSingleton<DataManager>.Instance.FindUserExplorerData(mExplorerNo, mExplorerType);
				
				// 캐릭터 이동 플래그가 true이면
				if(CharacterInfo_Event.mCharacterMoveFlag)
				{
					string tempData = MonoSingleton<StartMain>.Instance.mExplorerPosData;
					
					// mExplorerPosData is written as "type_no_position" by the else branch below
					// and is parsed in the same order.
					int tempType = int.Parse(tempData.Split('_')[0]);
					int tempNo = int.Parse(tempData.Split('_')[1]);
					int tempPos = int.Parse(tempData.Split('_')[2]);
					
					int tempType2 = ued.type;
					int tempNo2 = ued.no;
					int tempPos2 = ued.position;
					
					// The two explorers swap positions: the remembered one takes this one's
					// position and this one takes the remembered position.
					MonoSingleton<DataManager>.Instance.SetUserExplorerPosData(tempNo, tempType, tempPos2);
					MonoSingleton<DataManager>.Instance.SetUserExplorerPosData(tempNo2, tempType2, tempPos);
					
					MonoSingleton<InGame_Event>.Instance.ViewFarmerPos(false);
					StartCoroutine(MonoSingleton<InGame_Event>.Instance.ViewExplorerPos(false));
										
					MonoSingleton<InGame_Event>.Instance.HideMoveToast();
				}
				else
				{
					if(mImpedeFlag)
						return;
					
					MonoSingleton<StartMain>.Instance.mExplorerPosData = string.Format("{0}_{1}_{2}", mExplorerType, mExplorerNo, ued.position);
					
					
					Hashtable ht = new Hashtable();
					ht.Add("type", 2);		// 탐험대 또는 외계인 
					ht.Add("no", mExplorerNo);
					ht.Add("charType", mExplorerType);
					ht.Add("obj", gameObject);
					

					if(mExplorerType == 1)	// 인간 탐험대
					{
						MonoSingleton<InGamePopup>.Instance.OpenPopUP("CharacterInfo", null, null, ht);
					}
					else if(mExplorerType == 2)	// 외계인
					{
						MonoSingleton<InGamePopup>.Instance.OpenPopUP("AlienInfo", null, null, ht);
					}
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// 탐험대 이름 갱신
	/// </summary>
	public void SetNameTag()
	{
		if(mInfoPopup)
			gameObject.transform.FindChild("nameTag").gameObject.SetActive(false);
		else
		{
			gameObject.transform.FindChild("nameTag").gameObject.SetActive(true);
			
			UserExplorerData tempued = MonoSingleton<DataManager>.Instance.FindUserExplorerData(mExplorerNo, mExplorerType);

			string tempStr = "[9df9ff]Lv.{0}[-] {1}";
			gameObject.transform.FindChild("nameTag").FindChild("Label").GetComponent<UILabel>().text = string.Format(tempStr, tempued.level, Localization.Get(ed.name));
		}
	}
	
	
	
	/// <summary>
	/// 신규 발굴시 new 아이콘 on/off.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void OnOffNewIcon(bool flag)
	{
		gameObject.transform.FindChild("nameTag").FindChild("new").gameObject.SetActive(flag);
	}
	
	
	/// <summary>
	/// 탐험대의 첨가제의 레벨에 따라 불꽃색 나타내기
	/// </summary>
	public void CheckFlamme()
	{
		GameObject flamme = gameObject.transform.FindChild("flamme").gameObject;
		UserExplorerData uled = MonoSingleton<DataManager>.Instance.FindUserExplorerData(mExplorerNo, mExplorerType);
		
		if(uled.enchant > 0)
		{
			flamme.SetActive(true);

			// Flame colour by enchant level: 10 and up is purple, 7 to 9 red, 4 to 6 yellow, 1 to
			// 3 white, all at alpha 0.47.
			if(uled.enchant >= 10)
				flamme.GetComponent<ParticleSystem>().startColor = new Color(0.58f, 0, 1, 0.47f);
			else if(uled.enchant >= 7)
				flamme.GetComponent<ParticleSystem>().startColor = new Color(1, 0, 0, 0.47f);
			else if(uled.enchant >= 4)
				flamme.GetComponent<ParticleSystem>().startColor = new Color(1, 1, 0, 0.47f);
			else if(uled.enchant > 0)
				flamme.GetComponent<ParticleSystem>().startColor = new Color(1, 1, 1, 0.47f);
		}
		else
		{
			flamme.SetActive(false);
		}
	}

	/// <summary>
	/// 매개변수에 의해 오프라인에서 복귀 할 때, 일하는 탐험대 채집량을 적용하는 함수
	/// </summary>
	/// <param name="totalSeconds">Total seconds.</param>
	/// <param name="charNo">Char no.</param>
	/// <param name="charType">Char type.</param>
	public void AbsenceTime(double totalSeconds, int charNo, int charType)
	{
		if(ud == null)
		{
			ud = MonoSingleton<DataInfo>.Instance.getUserData();
		}

		// These are filled only when still zero, since this may run before BindDefaultParm has
		// parsed the name.
		if(mExplorerType == 0)
		{
			mExplorerType = charType;
		}
		
		if(mExplorerNo == 0)
		{
			mExplorerNo = charNo;
		}
		
		if(charType == 1)
		{
			ed = MonoSingleton<DataManager>.Instance.FindExplorerData(charNo);
		}
		else if(charType == 2)
		{
			ed = MonoSingleton<DataManager>.Instance.FindExplorerAlienData(charNo);
		}
		
		
		// 외계인 접속종료 시간 보정시 채집되는 것이 있고 사용하는 채집 옵션에 0.2는
		// 중/오프라인에서 gm이 방생시키는 광물이 지역의 영향을 받지 않기 때문에 하드코딩 한 것 입니다.
		List<int> tempList = new List<int>();
		int tempCount = MonoSingleton<DataManager>.Instance.mMineralNoList.Count;
		int tempSu, tempNo;
		int tempSu2, tempNo2;
		
		if(tempCount > 3)
		{
			// Up to three picks are drawn, and repeats are allowed, so one mineral can be weighted
			// more than the others in the offline pool.
			for(tempSu=0; tempSu<3; tempSu++)
			{
				tempNo = iRandom.Range(0, tempCount);
				tempList.Add(MonoSingleton<DataManager>.Instance.mMineralNoList[tempNo]);
			}
		}
		else
		{
			for(tempSu2=0; tempSu2<tempCount; tempSu2++)
			{
				tempNo2 = iRandom.Range(0, tempCount);
				tempList.Add(MonoSingleton<DataManager>.Instance.mMineralNoList[tempNo2]);
			}
		}
		
		// endSec가 0이하가 될 때까지
		double endSec = totalSeconds;
		while(endSec > 0)
		{
			// 채집이 끝났을 때
			if(mInfiniteStandbyFlag)
			{
				break;
			}
			
			if(CheckCollectCount())
			{
				GameObject tempObj = MonoSingleton<MenuBar>.Instance.GetStoreGameObject();
				if(tempObj != null && tempObj.name.Equals("explore_explorer"))
				{
					tempObj.GetComponent<Explore_Explorer_Event>().RefreshExplorerData();
				}
				break;
			}
			
			
			// 채집시간 뺌
			if(endSec < 0)
				break;
			
			
			int tempSu3 = iRandom.Range(ed.minCollectSpeed, ed.maxCollectSpeed);
			double tempSec = tempSu3 - (tempSu3 * mSkillCollectSpeed);	// 보유 스킬 효과
			double tempSec1 = tempSec - (tempSu3 * MonoSingleton<DataManager>.Instance.FindSkillValue(2, 5));		// 보유 스킬 효과
			double tempSec2 = tempSec1 - (tempSu3 * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(2, 4));	// 첨단 장비 스킬 효과
			// Each offline cycle spends one work duration. A cycle that would run past the
			// remaining time yields nothing.
			endSec -= tempSec2;
			// 채집시간 뺌 (밑에 것과 한묶음)
			if(endSec < 0)
				break;			

			
			// 광물 종류 ~!
			int tempSu6 = iRandom.Range(0, tempList.Count);
			int mineralNo = tempList[tempSu6];

			MineralInduceData md = MonoSingleton<DataManager>.Instance.FindMineralInduceData(ud.mineralInduceLv);
			int tempInt = iRandom.Range(ed.minCollect + md.minCollect, ed.maxCollect + md.maxCollect + 1);							// 보유 광신기 효과
			double tempInt1 = tempInt + mSkillMineralCount;	// 보유 스킬 효과
			double tempInt2 = tempInt1 + MonoSingleton<DataManager>.Instance.FindSkillValue(2, 1);
			double tempInt3 = tempInt2 + (tempInt * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(2, 1));	// 첨단 장비 스킬 효과

			
			// Offline cycles give 20% of the online amount, truncated. Example: 9 gives 1.8, so 1.
			int tempInt5 = (int)(tempInt3 * 0.2f);			// gm 광체기 라디오 배터리 원하는 값의 20퍼센트만 획득하게 끔
			
			mCollectCount += tempInt5;
			if(mCollectCount >= MaxCollectCount())
			{
				tempInt5 -= (mCollectCount - MaxCollectCount());
				mCollectCount = MaxCollectCount();
				
				mInfiniteStandbyFlag = true;
			}
			
			if(mInfiniteStandbyFlag && tempInt5 <= 0)
				break;
			
			// 탐험대의 광물 갯수 다시 체크
			string tempStr = string.Format("{0}_{1}_{2}", mExplorerNo, mExplorerType, mineralNo);
			if(MonoSingleton<InGame_Event>.Instance.mAbsenceExplorerMineralDic.ContainsKey(tempStr))
			{
				int oriCount = MonoSingleton<InGame_Event>.Instance.mAbsenceExplorerMineralDic[tempStr];
				MonoSingleton<InGame_Event>.Instance.mAbsenceExplorerMineralDic[tempStr] = oriCount + tempInt5;
			}
			else
			{
				MonoSingleton<InGame_Event>.Instance.mAbsenceExplorerMineralDic.Add(tempStr, tempInt5);
			}
		}
	}
	
	
	
	/// <summary>
	/// 오프라인 일 때 수집량 갱신
	/// </summary>
	public void AbsenceRefresh()
	{
		SumCollectCount();
		
		if(CheckCollectCount())
		{
			// 저장고 화면일때는 갱신
			GameObject tempObj = MonoSingleton<MenuBar>.Instance.GetStoreGameObject();
			if(tempObj != null && tempObj.name.Equals("explore_explorer"))
			{
				tempObj.GetComponent<Explore_Explorer_Event>().RefreshExplorerData();
			}
		}		
	}
	
}
