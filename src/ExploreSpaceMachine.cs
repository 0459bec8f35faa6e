/*
 * Runs one space-exploration mining machine in a Unity scene. It wanders along its floor, stops to
 * mine for a randomized time, and stores minerals up to a capacity. It also shows a balloon that
 * the player taps to collect what is stored. Movement and work form a small state machine: methods
 * set mMachineAction, Update consumes it once and starts ActionMove, ActionStop or ActionAllStop
 * as named coroutines, and those coroutines set the next action when they end. OnDisable starts an
 * Invoke chain (InvokeWorkAction, InvokeTimeSec, InvokeGetMineral) that shares mWrokWaitTime and
 * mCollectCount with the coroutine path, and OnEnable cancels it once Start has run. AbsenceTime
 * simulates mining over an offline period, and stored amounts go through the DataManager
 * singleton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Each instance must be named with an underscore followed by its machine number, because
/// BindDefaultParm parses that number from the object name.
/// </summary>
public class ExploreSpaceMachine : MonoBehaviour
{
	/// <summary>
	/// 기계 움직임 타입
	/// None = 0,
	/// All_Stop ,
	///	Stop ,
	///	Move ,
	/// </summary>
	public enum MACHINE_ACTION : int
	{
		NONE = 0,
		ALL_STOP,
		STOP,
		MOVE,
	}

	/// <summary>
	/// 왼쪽 이동 끝 좌표
	/// </summary>
	private int mLeftMoveEndPoint = -260;
	/// <summary>
	/// 오른쪽 이동 끝 좌표
	/// </summary>
	private int mRightMoveEndPoint = 260;
	/// <summary>
	/// Outer x limits of the floor. ActionMove walks the machine to one of these before it leaves
	/// for another floor, and compares localPosition.x to them exactly.
	/// </summary>
	private int mLeftEndPoint = -450;
	private int mRightEndPoint = 450;
	/// <summary>
	/// 기계 움직임 체크
	/// </summary>
	public MACHINE_ACTION mMachineAction = MACHINE_ACTION.NONE;

	/// <summary>
	/// 기계 무한대기 체크 (저장 광석 보유 수가 가득차면 체크)
	/// </summary>
	public bool mInfiniteStandbyFlag = true;
	/// <summary>
	/// 기계넘버
	/// </summary>
	private int mMachineNo = 0;
	public GameObject mMineralIcon = null;
	/// <summary>
	/// Prefab that CollectionAction and InvokeWorkAction instantiate when a treasure roll succeeds.
	/// </summary>
	public GameObject mTreasure = null;
	/// <summary>
	/// Machine table data for mMachineNo. It is filled by BindDefaultParm, or by AbsenceTime when
	/// the machine has not been bound yet.
	/// </summary>
	private ExplorerData ed;
	private UserData ud;
	private UserFarmerData ufd;
	/// <summary>
	/// 현재 보유중인 광석 양
	/// </summary>
	private int mCollectCount = 0;
	/// <summary>
	/// 작업 시작 체크
	/// </summary>
	private bool mStartWorkFlag = false;
	/// <summary>
	/// 갯수채우고 무한대기 복귀할때 타킷설정겸 체크
	/// </summary>
	private bool mCheckStopInfiniteFlag = false;
	private Vector3 mStartVec = Vector3.zero;
	/// <summary>
	/// False means the next Update must choose a fresh action. Start, OnDisable and SetCollectCount
	/// clear it to force that choice.
	/// </summary>
	private bool mFirstStart = true;
	/// <summary>
	/// When true, the machine is shown inside the info popup: it is held in ALL_STOP, and OnDisable
	/// does no offline mining.
	/// </summary>
	private bool mInfoPopup = false;
	private float mSkillMineralCount = 0;		// 획득 광물 스킬
	private float mSkillTreasure = 0;			// 보물 찾기 스킬
	private float mSkillCollectSpeed = 0;		// 광물 획득 속도 스킬
	private float mSkillRareMineral = 0;		// 희귀 짱물 확률 스킬
	private float mSkillMaxCollect = 0;			// 최대 저장 광물 스킬
	/// <summary>
	/// Remaining seconds of the current work cycle. It is shared by the ActionStop countdown and
	/// the InvokeTimeSec countdown, so a cycle cut short by disable or enable resumes from what is
	/// left instead of restarting.
	/// </summary>
	private float mWrokWaitTime = 0;			// 채굴 시간

	/// <summary>
	/// Set by OnDisable so that DelayInvokeCollectMineral resumes the leftover mWrokWaitTime
	/// instead of starting a new cycle.
	/// </summary>
	private bool mInvokeFirstStartFlag = false;
	/// <summary>
	/// While true, CheckTreasure always returns false, so only one treasure is spawned until
	/// SetFindTreasureFlag clears it.
	/// </summary>
	private bool mFindTreasureFlag = false;
	/// <summary>
	/// Marks that Start has run. OnEnable runs before Start on the first activation, so this flag
	/// separates the first enable from later re-enables.
	/// </summary>
	private bool mOnStartFlag = false;

	void Start()
	{
		// Forces the first Update to choose the action again from mInfiniteStandbyFlag, so the
		// action chosen just below is replaced on that frame.
		mFirstStart = false;

		mOnStartFlag = true;

		BindDefaultParm(true);

		if( mInfoPopup)
		{
			mMachineAction = MACHINE_ACTION.ALL_STOP;
		}
		else
		{
			mMachineAction = MACHINE_ACTION.MOVE;
		}

		// Clears any Invoke-driven mining left over from a previous disable, so that only the
		// coroutine path is active.
		CancelInvoke("InvokeGetMineral");
		CancelInvoke("InvokeWorkAction");
		CancelInvoke("InvokeTimeSec");
	}

	void Update()
	{
		// One-time state choice. A machine that is full waits in STOP, where ActionStop sees the
		// full storage and parks it; otherwise the machine starts walking.
		if( mFirstStart == false)
		{
			mFirstStart = true;

			if( mInfoPopup)
			{
				mMachineAction = MACHINE_ACTION.ALL_STOP;
			}
			else
			{
				if( mInfiniteStandbyFlag)
				{
					mMachineAction = MACHINE_ACTION.STOP;
				}
				else
				{
					mMachineAction = MACHINE_ACTION.MOVE;
				}
			}
		}

		if( mMachineAction != MACHINE_ACTION.NONE)
		{
			// The command is copied and reset to NONE before dispatch. A coroutine that sets a new
			// action during MachineAction is then picked up on the next frame instead of being
			// wiped.
			MACHINE_ACTION tm = mMachineAction;
			mMachineAction = MACHINE_ACTION.NONE;
			MachineAction(tm);
		}
	}
	
	void OnEnable()
	{
		// Disable/enable can happen before Start has bound the data, so the data is bound here on
		// demand; false selects the parsing that tolerates a "(Clone)" suffix.
		if( ed == null)
			BindDefaultParm(false);

		CheckCollectCount();
		SumCollectCount();

		// On re-enable, the offline Invoke chain started by OnDisable is stopped. On the very
		// first enable (before Start), a starting action is queued instead.
		if( mOnStartFlag )
		{
			CancelInvoke("InvokeGetMineral");
			CancelInvoke("InvokeWorkAction");
			CancelInvoke("InvokeTimeSec");
		}
		else
		{
			mStartWorkFlag = false;

			if( mInfiniteStandbyFlag)
			{
				mMachineAction = MACHINE_ACTION.STOP;
			}
			else
			{
				mMachineAction = MACHINE_ACTION.MOVE;
			}
		}
	}

	void OnDisable()
	{
		// A machine shown in the info popup does no offline work. Otherwise the state is reset so
		// that Update re-chooses an action on the next enable, and the Invoke chain resumes the
		// unfinished cycle unless storage is full.
		if( mInfoPopup == false)
		{
			mStartWorkFlag = false;
			mFirstStart = false;
			mInvokeFirstStartFlag = true;

			if(ed == null)
				BindDefaultParm(false);

			CheckCollectCount();
			SumCollectCount();

			if( mInfiniteStandbyFlag == false)
				DelayInvokeCollectMineral();
		}
	}

	private void BindDefaultParm(bool startFlag)
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		if( startFlag)
		{
			// Start-time names are expected to look like "x_3", which gives 3. The other branch
			// first drops everything from "(", so "x_3(Clone)" also gives 3. A name without an
			// integer after the first underscore makes int.Parse or the index throw.
			mMachineNo = int.Parse(name.Split('_')[1]);
		}
		else
		{
			string[] t_split = name.Split('(');
			string rename = t_split[0];
			
			mMachineNo = int.Parse(rename.Split('_')[1]);
		}

		ed = MonoSingleton<DataManager>.Instance.FindExploreSpaceMachineData(mMachineNo);
	}

	void OnClick()
	{
		// Taps are ignored while any fever time is active.
		if( MonoSingleton<InGame_Event>.Instance.mFeverTime != InGame_Event.FEVER_TIME.NONE)
			return;

		GameObject t_balloon = gameObject.transform.FindChild("balloon").gameObject;

		// Taps collect only when the balloon is visible, which means something is stored, and
		// loading allows it. Otherwise the tap opens the MachineInfo popup with type 2 and this
		// machine's number and object.
		if( t_balloon.activeSelf && DataManager.mLoadageFlag)
		{
			GetMineral();
		}
		else
		{
			Hashtable send = new Hashtable();
			send.Add("type", 2);
			send.Add("no", mMachineNo);
			send.Add("obj", gameObject);
			MonoSingleton<InGamePopup>.Instance.OpenPopUP("MachineInfo", null, null, send, false);
		}
	}

	private void OpenFeverObjectOn()
	{
		// Cancels the global time scale for this Spine animation. For example, with Time.timeScale
		// 2 the animation scale becomes 0.5, so it plays at normal speed.
		gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = 1.0f / Time.timeScale;
	}

	private void OpenFeverObjectOff()
	{
		gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = 1f;
	}

	private void MachineAction(MACHINE_ACTION action)
	{
		switch(action)
		{
			case MACHINE_ACTION.ALL_STOP:
			{
				// Coroutines are started by name so that StopCoroutine("ActionMove") in the other
				// states can stop a walk in progress; string-based StopCoroutine only stops
				// coroutines started by string.
				StartCoroutine("ActionAllStop");
			}
			break;

			case MACHINE_ACTION.STOP:
			{
				StartCoroutine("ActionStop");
			}
			break;

			case MACHINE_ACTION.MOVE:
			{
				StartCoroutine("ActionMove");
			}
			break;
		}
	}
	
	IEnumerator ActionAllStop()
	{
		if( mInfoPopup)
		{
			gameObject.transform.FindChild("balloon").gameObject.SetActive(false);
		}

		StopCoroutine("ActionMove");
		yield return new WaitForEndOfFrame();
	}

	IEnumerator ActionMove()
	{
		bool floorChangeFlag = false;
		// A 50/50 roll from DataManager.Rand; index 0 means the machine heads to a floor edge to
		// change floors. A machine returning to park after filling up never changes floors.
		float[] rates = {50, 50};
		int rateFlag = MonoSingleton<DataManager>.Instance.Rand(rates);

		if( rateFlag == 0)
		{
			floorChangeFlag = true;
		}

		Vector3 startVec = gameObject.transform.localPosition;

		if( mCheckStopInfiniteFlag)
			floorChangeFlag = false;

		Vector3 endVec = Vector3.zero;

		if( floorChangeFlag)
		{
			int t_index = 0;

			if( startVec.x <= 0)
			{
				// If the machine already stands exactly on the edge, it wanders to a random x
				// between the move end points instead. The new floor number below is still stored
				// in that case.
				if( startVec.x == mLeftEndPoint)
				{
					floorChangeFlag = false;
					int t_su = iRandom.Range(mLeftMoveEndPoint, mRightMoveEndPoint);
					endVec = new Vector3(t_su, startVec.y, 1);
				}
				else
				{
					t_index = mLeftEndPoint;
					endVec = new Vector3(t_index, startVec.y, 1);
				}
			}
			else if( startVec.x > 0)
			{
				if( startVec.x == mRightEndPoint)
				{
					floorChangeFlag = false;
					int t_su = iRandom.Range(mLeftMoveEndPoint, mRightMoveEndPoint);
					endVec = new Vector3(t_su, startVec.y, 1);
				}
				else
				{
					t_index = mRightEndPoint;
					endVec = new Vector3(t_index, startVec.y, 1);
				}
			}
			
			int randFloorNo = iRandom.Range(1, MonoSingleton<InGame_Event>.Instance.mExploreFloorDic.Count+1);
			MonoSingleton<DataManager>.Instance.SetUserExploreSpaceMachineFloorData(mMachineNo, randFloorNo);
		}
		else
		{
			int t_su = iRandom.Range(mLeftMoveEndPoint, mRightMoveEndPoint);
			endVec = new Vector3(t_su, startVec.y, 1);
		}

		// The target position is saved before walking starts, so the saved position is the
		// destination, not the current point.
		MonoSingleton<DataManager>.Instance.SetUserSpaceMachinePosData(2, mMachineNo, endVec);

		float tTime = 0;

		while(true)
		{
			// tTime grows by 0.2 × deltaTime per step. The lerp therefore reaches endVec once the
			// summed deltaTime reaches 5, where Lerp's clamp puts the position exactly on the
			// target and the distance test passes.
			tTime += Time.deltaTime * 0.2f;

			float tVec = Vector3.Distance( gameObject.transform.localPosition, endVec );

			if( tVec < 0.02f)
			{
				yield return new WaitForEndOfFrame();

				// On arrival, a floor change hands the machine to InGame_Event to be destroyed. A
				// full machine parks in ALL_STOP, and any other machine switches to STOP to begin
				// mining.
				if( floorChangeFlag)
				{
					MonoSingleton<InGame_Event>.Instance.DestroyExploreSpaceMachine(mMachineNo);
				}
				else
				{
					if( mCheckStopInfiniteFlag)
					{
						mCheckStopInfiniteFlag = false;
						mMachineAction = MACHINE_ACTION.ALL_STOP;
					}
					else
					{
						mMachineAction = MACHINE_ACTION.STOP;
					}
				}
				yield break;
			}

			gameObject.transform.localPosition = Vector3.Lerp(startVec, endVec, tTime);
			yield return new WaitForFixedUpdate();
		}
	}

	IEnumerator ActionStop()
	{
		// Full storage skips mining: the machine is marked to park and sent walking, and
		// ActionMove switches it to ALL_STOP when it arrives.
		if( CheckCollectCount())
		{
			mStartWorkFlag = false;
			mCheckStopInfiniteFlag = true;
			mMachineAction = MACHINE_ACTION.MOVE;
			yield break;
		}

		StopCoroutine("ActionMove");
		yield return new WaitForEndOfFrame();

		// A machine that is already working ignores a repeated STOP, so a second countdown is not
		// started in parallel.
		if( mStartWorkFlag){
			yield break;
		}

		MonoSingleton<DataManager>.Instance.SetUserSpaceMachinePosData(2, mMachineNo, gameObject.transform.localPosition);
		mStartWorkFlag = true;

		// Work time is a random base reduced by three fractions of that same base. For example,
		// sec 10 with fractions 0.1, 0.2 and 0 gives 10 − 1 − 2 − 0 = 7 seconds. A leftover
		// positive mWrokWaitTime is kept instead.
		int sec = iRandom.Range(ed.minCollectSpeed, ed.maxCollectSpeed);
		double t_su1 = sec - (sec * mSkillCollectSpeed);
		double t_su2 = t_su1 - (sec * MonoSingleton<DataManager>.Instance.FindSkillValue(2, 5));
		double t_su3 = t_su2 - (sec * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(2, 4));
		if( mWrokWaitTime <= 0)
			mWrokWaitTime = (float)t_su3;

		while(true)
		{
			if( mWrokWaitTime <= 0)
			{
				mWrokWaitTime = 0;
				CollectionAction();
				yield break;
			}
			else
			{
				// Counts down in 0.1 s steps using WaitForSeconds, which follows the scaled game
				// time.
				mWrokWaitTime -= 0.1f;
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	private void GetCollect(bool invokeFlag)
	{
		// A null result means no mineral was chosen this time. The cycle is retried: the invoke
		// path reschedules InvokeWorkAction at once, and the coroutine path queues STOP for a new
		// countdown.
		Hashtable t_mn = MonoSingleton<DataManager>.Instance.FindMineralNo(mSkillRareMineral, MonoSingleton<DataManager>.Instance.FindSkillValue(2, 7));

		if( t_mn == null)
		{
			if( invokeFlag)
			{
				CancelInvoke("InvokeWorkAction");
				Invoke("InvokeWorkAction", 0);
			}
			else
			{
				mMachineAction = MACHINE_ACTION.STOP;
			}
			return;
		}
			
		int type = (int)t_mn["type"];
		int mineralNo = (int)t_mn["mineralNo"];

		int mc = 0;
		if( type == 1)
		{
			MineralInduceData mid = MonoSingleton<DataManager>.Instance.FindMineralInduceData(ud.mineralInduceLv);
			// Normal minerals (type 1) combine machine and induce-level ranges with flat and gear
			// bonuses. For example, collect 5, skill 1, flat 2 and gear 0.1 give 5 + 1 + 2 + 0.5 =
			// 8.5, truncated to 8. That is doubled to 16 under the buff, and machine level 3 adds
			// 3 for 19.
			int collect = iRandom.Range(ed.minCollect+mid.minCollect, ed.maxCollect+mid.maxCollect+1);
			double t_su1 = collect + mSkillMineralCount;
			double t_su2 = t_su1 + MonoSingleton<DataManager>.Instance.FindSkillValue(2, 1);
			double t_su3 = t_su2 + (collect * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(2, 1));
			mc = (int)t_su3;

			if(InGame_Event.mBuffDoubleMineral)
				mc = mc * 2;

			/// 더해주는 공식
			UserExploreSpaceMachineData uesmd	= MonoSingleton<DataManager>.Instance.FindUserExploreSpaceMachineData(mMachineNo);
			int addNum = 0;
			for( int i = 0; i < uesmd.level; i++)
			{
				addNum += 1;
			}
			mc += addNum;
		}
		else if( type == 2)
		{
			int t_su1 = 2;
			// Special items (type 2) start at 2 and add the gear bonus and the machine's rareRate,
			// each truncated to int, then double under the buff.
			int t_su2 = t_su1 + (int)MonoSingleton<DataManager>.Instance.FindGearSkillAbility(2, 5) + (int)ed.rareRate;

			if( InGame_Event.mBuffDoubleMineral)
				t_su2 = t_su2 * 2;

			mc = t_su2;
		}
		
		mCollectCount += mc;
		// Clamps to capacity and reports only what fitted. For example, count 95, capacity 100 and
		// mc 8 give 103, so mc becomes 8 − 3 = 5 and the count becomes 100.
		if( mCollectCount >= MaxCollectCount())
		{
			mc = mc - (mCollectCount - MaxCollectCount());
			mCollectCount = MaxCollectCount();
		}

		MonoSingleton<DataManager>.Instance.SetUserSpaceMachineMineralCount(mMachineNo, mineralNo, type, mc);

		// Refreshes the balloon and re-derives mInfiniteStandbyFlag from the new count, which the
		// check below relies on.
		SumCollectCount();

		mStartWorkFlag = false;
		// When storage has just filled, the invoke loop is cancelled, or the coroutine path parks
		// the machine.
		if( mInfiniteStandbyFlag)
		{
			if( invokeFlag)
			{
				CancelInvoke("InvokeWorkAction");
			}
			else
			{
				mMachineAction = MACHINE_ACTION.ALL_STOP;
			}
		}
	}

	private void CollectionAction()
	{
		// Each work cycle ends in exactly one outcome, checked in this order: full storage,
		// treasure, alien trace, and finally a mineral.
		if( CheckCollectCount())
		{
			mMachineAction = MACHINE_ACTION.MOVE;
			return;
		}

		if( CheckTreasure())
		{
			mFindTreasureFlag = true;
			GameObject treasure = Instantiate(mTreasure) as GameObject;
			treasure.name = "treasure";
			// The treasure goes under the "treasures" child of the machine's grandparent, at the
			// machine's x and y with z 1 and 0.7 scale. It is told it came from machine type 2
			// with this number.
			treasure.transform.parent = gameObject.transform.parent.parent.FindChild("treasures").transform;
			treasure.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 1);
			treasure.transform.localScale = new Vector3(0.7f,0.7f,1);
			treasure.GetComponent<InGameTreasure>().SetMachineParam(2, mMachineNo);
			mStartWorkFlag = false;
			mMachineAction = MACHINE_ACTION.MOVE;
			return;
		}

		if( CheckAlienTrace())
		{
			mStartWorkFlag = false;
			mMachineAction = MACHINE_ACTION.MOVE;
			return;
		}

		GetCollect(false);
		
		// After a normal collection that did not fill storage, the machine walks to a new spot
		// before the next cycle. A full machine was already sent to ALL_STOP by GetCollect.
		if( mInfiniteStandbyFlag == false)
		{
			mStartWorkFlag = false;
			mMachineAction = MACHINE_ACTION.MOVE;
		}
	}

	private void DelayInvokeCollectMineral()
	{
		// Resumes the interrupted countdown with the remaining mWrokWaitTime; the other branch
		// starts a new cycle from scratch.
		if( mInvokeFirstStartFlag)
		{
			mInvokeFirstStartFlag = false;
			InvokeRepeating("InvokeTimeSec", 0, 0.1f);
		}
		else
		{
			Invoke("InvokeWorkAction", 0);
		}
	}

	private void InvokeTimeSec()
	{
		// Runs every 0.1 s through InvokeRepeating. When the time is used up, it stops itself and
		// hands off to InvokeGetMineral. A wait that was already zero or less collects on the
		// first tick.
		if( mWrokWaitTime <= 0)
		{
			CancelInvoke("InvokeTimeSec");
			Invoke("InvokeGetMineral", 0);
		}
		else
		{
			mWrokWaitTime -= 0.1f;
		}
	}

	private void InvokeWorkAction()
	{
		// Full storage ends the invoke loop; it is not restarted until enable or Start sets the
		// state again.
		if( mInfiniteStandbyFlag)
		{
			CancelInvoke("InvokeWorkAction");
			return;
		}

		// A treasure or alien trace uses up the cycle and restarts it at once. The treasure flag
		// then stays set, so the next roll cannot spawn a second treasure.
		if( CheckTreasure())
		{
			mFindTreasureFlag = true;
			GameObject treasure = Instantiate(mTreasure) as GameObject;
			treasure.name = "treasure";
			treasure.transform.parent = gameObject.transform.parent.parent.FindChild("treasures").transform;
			treasure.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 1);
			treasure.transform.localScale = new Vector3(0.7f,0.7f,1);
			treasure.GetComponent<InGameTreasure>().SetMachineParam(2, mMachineNo);
			CancelInvoke("InvokeWorkAction");
			Invoke("InvokeWorkAction", 0);
			return;
		}

		if( CheckAlienTrace())
		{
			CancelInvoke("InvokeWorkAction");
			Invoke("InvokeWorkAction", 0);
			return;
		}

		CancelInvoke("InvokeWorkAction");

		// Same work-time formula as ActionStop, but always recalculated, because each invoke cycle
		// starts fresh.
		int sec = iRandom.Range(ed.minCollectSpeed, ed.maxCollectSpeed);
		double t_su1 = sec - (sec * mSkillCollectSpeed);
		double t_su2 = t_su1 - (sec * MonoSingleton<DataManager>.Instance.FindSkillValue(2, 5));
		double t_su3 = t_su2 - (sec * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(2, 4));

		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		mWrokWaitTime = (float)t_su3;
		CancelInvoke("InvokeWorkAction");
		InvokeRepeating("InvokeTimeSec", 0, 0.1f);
	}

	private void InvokeGetMineral()
	{
		if( mInfiniteStandbyFlag)
		{
			CancelInvoke("InvokeGetMineral");
			return;
		}

		// Collects with invokeFlag true, so that retries and stops go through Invoke instead of
		// mMachineAction. Then it chains straight into the next cycle.
		GetCollect(true);
		CancelInvoke("InvokeGetMineral");
		Invoke("InvokeWorkAction", 0);
	}

	public int FindAddAbility()
	{
		UserExploreSpaceMachineData uesmd = MonoSingleton<DataManager>.Instance.FindUserExploreSpaceMachineData(mMachineNo);
		int t_ability = 0;
		// Each level adds 10, except levels 10, 20, 30, 40 and 50, which add 100. For example,
		// level 12 gives 9×10 + 100 + 2×10 = 210. Levels above 50 add 10 each.
		for( int i = 1; i <= uesmd.level; i++)
		{
			switch( i)
			{
				case 10:
				case 20:
				case 30:
				case 40:
				case 50:
				{
					t_ability += 100;
				}
				break;

				default:
				{
					t_ability += 10;
				}
				break;
			}
		}

		return t_ability;
	}

	public void SumCollectCount()
	{
		UserExploreSpaceMachineData uesmd = MonoSingleton<DataManager>.Instance.FindUserExploreSpaceMachineData(mMachineNo);
		GameObject obj = gameObject;

		// The balloon appears only while the machine holds stored entries. With an empty list it
		// is hidden, and mInfiniteStandbyFlag is left as it was.
		if( uesmd.collectList.Count > 0)
		{
			obj.transform.FindChild("balloon").gameObject.SetActive(true);

			// Fill ratio against capacity. A ratio of 1 or more marks the machine full and swaps
			// the balloon to the full sprite.
			double t_per = (double)mCollectCount / (double)MaxCollectCount();
			string t_bgStr = string.Empty;
			if( t_per >= 1)
			{
				mInfiniteStandbyFlag = true;
				t_bgStr = "p03_btn_item_box_full";
			}
			else
			{
				mInfiniteStandbyFlag = false;
				t_bgStr = "p03_btn_item_box";
			}

			obj.transform.FindChild("balloon").GetComponent<UISprite>().spriteName = t_bgStr;
			obj.transform.FindChild("balloon").GetComponent<UIButton>().normalSprite = t_bgStr;
			obj.transform.FindChild("balloon").GetComponent<UISprite>().MakePixelPerfect();

			int t_no = 0;
			string t_iconStr = string.Empty;
			bool t_specialFlag = false;
			// The icon shows the first special (type 2) entry with a shine. If there is none, it
			// shows the most recently added entry. For example, entry number 5 gives "item_2_5".
			for( int i = 0; i < uesmd.collectList.Count; i++)
			{
				if( uesmd.collectList[i].type == 2)
				{
					t_no = uesmd.collectList[i].no;
					t_specialFlag = true;
					break;
				}
			}

			if( t_specialFlag)
			{
				t_iconStr = "special_item";
				obj.transform.FindChild("balloon").FindChild("shine").gameObject.SetActive(true);
			}
			else
			{
				UserExplorerMineralData uemd = uesmd.collectList[uesmd.collectList.Count-1];
				t_no = uemd.no;
				t_iconStr = "item";
				obj.transform.FindChild("balloon").FindChild("shine").gameObject.SetActive(false);
			}

			obj.transform.FindChild("balloon").FindChild("img").GetComponent<UISprite>().spriteName = string.Format("{0}_2_{1}", t_iconStr, t_no);
			obj.transform.FindChild("balloon").FindChild("bar").GetComponent<UISlider>().value = (float)t_per;
		}
		else
		{
			obj.transform.FindChild("balloon").gameObject.SetActive(false);
		}
	}

	private int MaxCollectCount()
	{
		// Base capacity is the table value plus the level bonus from FindAddAbility plus 10 per
		// depository level. The three fractions all apply to that base, not to each other. For
		// example, 50 + 210 + 30 = 290 with 0.1 and 0.2 gives 290 + 29 + 58 = 377.
		int t_min = ed.collectCount + FindAddAbility() + (ud.mineralDepositoryLv * 10);
		double t_su1 = t_min + (t_min * mSkillMaxCollect);
		double t_su2 = t_su1 + (t_min * MonoSingleton<DataManager>.Instance.FindSkillValue(2, 9));
		double t_su3 = t_su2 + (t_min * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(2, 3));

		return (int)t_su3;
	}

	/// <summary>
	/// The threshold here is the same capacity as MaxCollectCount, including the level and
	/// depository terms.
	/// </summary>
	public bool CheckCollectCount()
	{
		// Reaching capacity exactly counts as full. The flag is stored and returned, so callers
		// and later code see the same state.
		if( mCollectCount >= MaxCollectCount())
		{
			mInfiniteStandbyFlag = true;
		}
		else
		{
			mInfiniteStandbyFlag = false;
		}

		return mInfiniteStandbyFlag;
	}

	private bool CheckTreasure()
	{
		if( mFindTreasureFlag)
			return false;

		// The base treasure rate is raised by two fractions of itself, and that total is then
		// scaled by the science-lab fraction. For example, 2 with 0 and 0.5 gives 3, and 0.1 gives
		// 3.3. It is then rolled against 100 minus itself; index 0 means found.
		double t_su1 = MonoSingleton<DataManager>.Instance.mTreasureRate + (MonoSingleton<DataManager>.Instance.mTreasureRate * mSkillTreasure);
		double t_su2 = t_su1 + (MonoSingleton<DataManager>.Instance.mTreasureRate * MonoSingleton<DataManager>.Instance.FindSkillValue(2, 3));
		t_su2 = t_su2 + (t_su2 * MonoSingleton<DataManager>.Instance.FindScienceLabSkillAbility(4));

		float[] _probablity = { (float)t_su2, (float)(100-t_su2)};
		int randFlag = MonoSingleton<DataManager>.Instance.Rand(_probablity);

		if( randFlag == 0)
		{
			MonoSingleton<StartMain>.Instance.PlayEffect("treasure_appear");
			return true;
		}

		return false;
	}

	private bool CheckAlienTrace()
	{
		// Two stages: the weighted roll must pick index 0, and then DataManager must return an
		// available trace. Otherwise nothing happens and the cycle goes on to normal collection.
		int flag = MonoSingleton<DataManager>.Instance.Rand(MonoSingleton<DataManager>.Instance.FindAlienTraceRates());

		if( flag == 0)
		{
			Hashtable t_check = MonoSingleton<DataManager>.Instance.CheckAlienTrace();

			if( t_check != null)
			{
				int groupNo = (int)t_check["groupNo"];
				int tarceNo = (int)t_check["tarceNo"];

				MonoSingleton<DataManager>.Instance.SetUserAlienTraceData(groupNo, tarceNo);
				MonoSingleton<StartMain>.Instance.ShowAlienTrace(t_check);
				return true;
			}
		}

		return false;
	}

	public void SetInfoPopupFlag(bool flag)
	{
		mInfoPopup = flag;
	}

	public void SetFindTreasureFlag()
	{
		mFindTreasureFlag = false;
	}

	public void SetStartPrevVec(Vector3 vec)
	{
		// An all-zero vector means no previous position was given, so the current local position
		// is used instead.
		if( vec.x == 0 && vec.y == 0 && vec.z == 0)
			mStartVec = gameObject.transform.localPosition;
		else
			mStartVec = vec;
	}

	public void SetCollectCount(int count)
	{
		// If the machine was full before this change, Update is made to choose an action again, so
		// a machine emptied by GetMineral leaves its parked state.
		if( mInfiniteStandbyFlag)
			mFirstStart = false;

		mCollectCount += count;
		CheckCollectCount();
	}

	public void GetMineral()
	{
		if( DataManager.mLoadageFlag == false) return;

		UserExploreSpaceMachineData userObj =  MonoSingleton<DataManager>.Instance.FindUserExploreSpaceMachineData(mMachineNo);

		if( userObj.collectList.Count > 0)
		{
			MonoSingleton<StartMain>.Instance.PlayEffect("mineral_get");

			gameObject.transform.FindChild("light").gameObject.SetActive(true);

			// Entries are gathered and removed after the loop, so collectList is not changed while
			// it is being indexed.
			List<UserExplorerMineralData> removeList = new List<UserExplorerMineralData>();
			
			int rareCount = 0;
			for( int i = 0; i < userObj.collectList.Count; i++)
			{
				if( userObj.collectList[i].type == 1)
				{
					rareCount++;

					// Only the first five type-1 entries get a flying icon animation. Every entry
					// is still credited below.
					if( rareCount < 6)
					{
						GameObject getModel = gameObject.transform.parent.parent.gameObject.GetComponent<ExploreFloor>().GetMineralObject();

						string iconStr = string.Empty;
						if( userObj.collectList[i].type == 1)
							iconStr = string.Format("item_2_{0}", userObj.collectList[i].no);
						else if( userObj.collectList[i].type == 2)
							iconStr = string.Format("special_item_2_{0}", userObj.collectList[i].no);

						getModel.transform.FindChild("icon").GetComponent<UISprite>().spriteName = iconStr;
						getModel.transform.FindChild("icon").FindChild("get").GetComponent<UISprite>().spriteName = iconStr;
						getModel.transform.FindChild("icon").FindChild("get").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("+{0}", userObj.collectList[i].count);
						getModel.transform.localPosition = gameObject.transform.localPosition;
						getModel.SetActive(true);

						int randomFlag = iRandom.Range(1, 6);
						getModel.GetComponent<Animation>().Play( string.Format("mineral_get_{0}", randomFlag));
					}
				}
				else if( userObj.collectList[i].type == 2)
				{
					GameObject scienceUpLabel = gameObject.transform.FindChild("get").FindChild("count_Label").gameObject;
					scienceUpLabel.GetComponent<UILabel>().text = string.Format("+{0}", userObj.collectList[i].count);
					gameObject.transform.FindChild("get").gameObject.SetActive(true);
				}

				// Each entry is credited to the user and subtracted from the local count. If
				// loading stops part-way, the loop breaks after the current entry, so only
				// credited entries are removed.
				MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, userObj.collectList[i].no, userObj.collectList[i].type, userObj.collectList[i].count, false, false, false);
				SetCollectCount(-userObj.collectList[i].count);
				
				mInfiniteStandbyFlag = false;
				
				removeList.Add(userObj.collectList[i]);

				if( DataManager.mLoadageFlag == false)
					break;
			}

			MonoSingleton<DataManager>.Instance.SetUserSpaceMachineMineralRemove(mMachineNo, removeList);
			SumCollectCount();
		}
	}

	public void AbsenceTime(double totalSeconds, int charNo)
	{
		// This can run before the component has been bound, so the user data, the machine number
		// and the table data are filled from charNo when missing.
		if( ud == null)	ud = MonoSingleton<DataInfo>.Instance.getUserData();
		if( mMachineNo == 0)	mMachineNo = charNo;
		if( ed == null)	ed = MonoSingleton<DataManager>.Instance.FindExploreSpaceMachineData(charNo);

		double tTime = totalSeconds;

		// Replays mining cycles over the absent time. Each cycle costs one randomized work
		// duration, and the loop stops when time runs out, when storage is full, or when the clamp
		// leaves nothing to add.
		while( tTime > 0)
		{
			if( mInfiniteStandbyFlag)
				break;

			if( CheckCollectCount())
			{
				// Already full at the start of a cycle: the explorer store page is refreshed if it
				// is the one open.
				GameObject storeObj = MonoSingleton<MenuBar>.Instance.GetStoreGameObject();
				if( storeObj != null && storeObj.name.Equals("explore_explorer"))
				{
					storeObj.GetComponent<Explore_Explorer_Event>().RefreshExplorerData();
				}
				
                break;
			}

			if( tTime < 0)
				break;
			
			int sec = iRandom.Range(ed.minCollectSpeed, ed.maxCollectSpeed);
			double t_su1 = sec - (sec * mSkillCollectSpeed);
			double t_su2 = t_su1 - (sec * MonoSingleton<DataManager>.Instance.FindSkillValue(2, 5));
			double t_su3 = t_su2 - (sec * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(2, 4));
			tTime -= t_su3;
			
			if( tTime < 0)
				break;

			int colMineralNo = 0;
			int dbLength = MonoSingleton<DataManager>.Instance.mMineralNoList.Count;
			// The mineral is picked uniformly from DataManager's list, falling back to number 1
			// when the list is empty.
			if( dbLength > 0)
			{
				int randomFlag = iRandom.Range(0,dbLength);
				colMineralNo = MonoSingleton<DataManager>.Instance.mMineralNoList[randomFlag];
			}
			else
			{
				colMineralNo = 1;
			}

			MineralInduceData mid = MonoSingleton<DataManager>.Instance.FindMineralInduceData(ud.mineralInduceLv);
			int collect = iRandom.Range(ed.minCollect+mid.minCollect, ed.maxCollect+mid.maxCollect+1);
			double t_su4 = collect + mSkillMineralCount;
			double t_su5 = t_su4 + MonoSingleton<DataManager>.Instance.FindSkillValue(2, 1);
			double t_su6 = t_su5 + (collect * MonoSingleton<DataManager>.Instance.FindGearSkillAbility(2, 1));
			// Offline yield is 20% of the online type-1 formula, without the double buff or level
			// bonus, then truncated. For example, 8.5 gives 1.7, which becomes 1.
			int value = (int)(t_su6*0.2f);

			mCollectCount += value;
			if( mCollectCount >= MaxCollectCount())
			{
				value = value - (mCollectCount - MaxCollectCount());
				mCollectCount = MaxCollectCount();
				mInfiniteStandbyFlag = true;
			}

			if( mInfiniteStandbyFlag && value <= 0)
				break;
			
			// Totals are accumulated per machine and mineral under a key such as "3_7", so
			// repeated cycles for the same mineral add up.
			string t_key = string.Format("{0}_{1}", mMachineNo, colMineralNo);
			if( MonoSingleton<InGame_Event>.Instance.mAbsenceExploreMachineMineralDic.ContainsKey(t_key))
			{
				int t_addValue = MonoSingleton<InGame_Event>.Instance.mAbsenceExploreMachineMineralDic[t_key];
				MonoSingleton<InGame_Event>.Instance.mAbsenceExploreMachineMineralDic[t_key] = t_addValue + value;
			}
			else
			{
				MonoSingleton<InGame_Event>.Instance.mAbsenceExploreMachineMineralDic.Add(t_key, value);
			}
		}
	}
}
