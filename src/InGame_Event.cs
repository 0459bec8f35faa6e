using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 인게임 씬(scene_ingame) 컨트롤러.
/// 농장 화면과 탐사 화면의 층, 일꾼(Farmer / Explorer), 우주 기계, 시설(O2, H2O, 우주선, 우주기지,
/// 레이더, 인듀서, 디폿)을 만들고, 버프 / 피버 / UFO 습격 / 외계인 방문 / 일일 미션 초기화 /
/// 부재중 보상 같은 인게임 이벤트를 돌린다.
/// Character dictionaries are keyed "no_type" (for example "13_1"), and the character objects are
/// named "farmer_type_no" / "explorer_type_no", the form Farmer and Explorer parse in Start.
/// </summary>
public class InGame_Event : EventManagerSingleTone<InGame_Event>
{
	/// <summary>
	/// 피버 상태. NONE must be 0: DataManager compares mFeverTime with the literal 0.
	/// CLEAR is the same value as NONE: Explorer accepts taps only when the state is CLEAR, while
	/// Farmer, FarmSpaceMachine and ExploreSpaceMachine treat NONE as "no fever".
	/// </summary>
	public enum FEVER_TIME
	{
		NONE = 0,		// 피버 없음
		FEVER = 1,		// 피버 : 일하는 속도 증가, 수확량 x3
		DANCE = 2,		// 댄스 : 춤추며 수확, 수확량 x2
		CLEAR = 0,		// 피버 종료 (= NONE)
	}

	public enum IN_GAME_SCENE
	{
		FARM = 0,		// 농장 화면
		EXPLORE = 1,	// 탐사 화면
	}

	#region static flag
	public static bool isInGameEvent = false;			// 인게임 씬 실행중
	public static bool isAbsenceCheckFlag = false;		// true 이면 이번 일시정지는 부재중 시간으로 치지 않는다 (광고, 결제, 씬 이동)
	public static bool mBuffDoubleCrop = false;			// 작물 2배 버프
	public static bool mBuffDoubleMineral = false;		// 광물 2배 버프
	public static bool mCheckEventFlag = false;			// 동영상 광고 보는 중
	public static bool mEventStartFlag = false;			// 스카웃 갱신등 이벤트 진행중 (일꾼 터치 막기)
	public static bool mGlobalFeverStartFlag = false;	// 피버 / 출격 진행중 (메뉴 막기)
	public static double mSellItemPercent = 1.0;		// 판매 가격 배율
	#endregion

	#region prefab
	public GameObject mFarmFloorObject;			// 농장 층
	public GameObject mExploreFloorObject;		// 탐사 층 (ExploreFloor)
	public GameObject mFarmerObject;			// Farmer
	public GameObject mExplorerObject;			// Explorer
	public GameObject mFarmMachineObject;		// FarmSpaceMachine
	public GameObject mExploreMachineObject;	// ExploreSpaceMachine
	public GameObject mFarmAlienObject;			// FarmAlien
	public GameObject mExploreAlienObject;		// ExploreAlien
	public GameObject[] mFarmMachineObjects;	// o2_1 ~ o2_4, h2o_1 ~ h2o_4 (Farming_Machine_Event 도 사용)
	#endregion

	#region scene object
	public GameObject mFarmView;				// 농장 화면
	public GameObject mExploreView;				// 탐사 화면
	public GameObject mFarmList;				// 농장 층 리스트 (UIPanel, UIScrollView)
	public GameObject mExploreList;				// 탐사 층 리스트
	public GameObject mH2OObject;				// H2O 제네레이터 (farm name tag 1)
	public GameObject mO2Object;				// O2 디펙터 (farm name tag 2)
	public GameObject mSpaceShipObject;			// 우주선 (farm name tag 3)
	public GameObject mSpaceBaseObject;			// 우주기지 (explore name tag 1)
	public GameObject mDepositoryObject;		// 미네랄 디폿 (explore name tag 2)
	public GameObject mRadarObject;				// 미네랄 레이더 (explore name tag 3)
	public GameObject mInduceObject;			// 미네랄 인듀서 (explore name tag 4)
	public GameObject mMyCharacter;				// MyCharacter
	public GameObject mEngineer;				// Engineer
	public GameObject mCamera;					// CameraShake
	public GameObject mMoveToast;				// 캐릭터 이동 토스트
	public GameObject mNetWorkFailPopup;		// 네트워크 끊김 표시
	public GameObject mInducementPopup;			// 유도 팝업 (FarmerInducement)
	#endregion

	public FEVER_TIME mFeverTime = FEVER_TIME.NONE;
	public IN_GAME_SCENE mSceneFlag = IN_GAME_SCENE.FARM;

	public bool mTutorialFeverFlag = false;			// 튜토리얼 이후 첫 수확 (Farmer 가 켠다)
	public bool mTutorialFeverStartFlag = false;	// 인게임 이벤트 시작됨
	public bool mTutorialPremiumFlag = false;		// 튜토리얼 종료 -> 프리미엄 패키지 팝업

	// 부재중 보상 (Farmer / Explorer / 기계의 AbsenceTime 이 채운다)
	public int mAbsenceCropTotalCount = 0;
	public Dictionary<string, int> mAbsenceExplorerMineralDic = new Dictionary<string, int>();			// "explorerNo_type_mineralNo"
	public Dictionary<string, int> mAbsenceExploreMachineMineralDic = new Dictionary<string, int>();	// "machineNo_mineralNo"

	// key : "no_type"
	public Dictionary<string, GameObject> mFarmerDic = new Dictionary<string, GameObject>();
	public Dictionary<string, GameObject> mExplorerDic = new Dictionary<string, GameObject>();
	public Dictionary<string, GameObject> mUFOFarmerDic = new Dictionary<string, GameObject>();			// 습격에서 풀려난 일꾼
	public Dictionary<string, GameObject> mUFOExplorerDic = new Dictionary<string, GameObject>();
	public Dictionary<string, GameObject> mUFOImpedeFarmerDic = new Dictionary<string, GameObject>();	// 습격 당하는 중인 일꾼
	public Dictionary<string, GameObject> mUFOImpedeExplorerDic = new Dictionary<string, GameObject>();
	public Dictionary<string, GameObject> mCheckUFOFarmerDic = new Dictionary<string, GameObject>();		// 이번 회차에 이미 습격 당한 일꾼
	public Dictionary<string, GameObject> mCheckUFOExplorerDic = new Dictionary<string, GameObject>();

	// key : 층 번호 (1 ~ )
	public Dictionary<int, GameObject> mFarmFloorDic = new Dictionary<int, GameObject>();
	public Dictionary<int, GameObject> mExploreFloorDic = new Dictionary<int, GameObject>();

	// key : 기계 번호
	public Dictionary<int, GameObject> mFarmMachineDic = new Dictionary<int, GameObject>();
	public Dictionary<int, GameObject> mExploreMachineDic = new Dictionary<int, GameObject>();

	private const int FLOOR_CHARACTER_COUNT = 5;	// 한 층의 일꾼 수 (DataManager 의 기계 층 계산과 같다)
	private const float FLOOR_HEIGHT = 300f;
	private const float CHARACTER_LEFT_X = -240f;
	private const float CHARACTER_GAP_X = 120f;
	private const int BUFF_TIME = 600;				// 버프 시간 (초)
	private const float FEVER_SEC = 10f;
	private const float DANCE_SEC = 10f;
	private const int EVENT_MIN_SEC = 60;			// 인게임 이벤트 간격
	private const int EVENT_MAX_SEC = 121;
	private const int UFO_MAX_COUNT = 3;			// 한번에 습격 당하는 일꾼 수

	private UserData ud;
	private GameObject mO2Machine;
	private GameObject mH2OMachine;
	private int mEventWaitTime = 0;

	void Awake()
	{
		isInGameEvent = true;
		// 이전 씬에서 남은 플래그 정리
		mEventStartFlag = false;
		mGlobalFeverStartFlag = false;
	}

	void Start()
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();
		isAbsenceCheckFlag = false;

		Application.targetFrameRate = 30;
		MonoSingleton<StartMain>.Instance.PlayBgm("BGM_main");

		// 창고 적재량
		MonoSingleton<DataManager>.Instance.CheckLoadageFlag();

		// 농장 / 탐사 화면 생성 (둘 다 켜진 상태로 만들고 조금 뒤에 ViewChanage 로 한쪽을 끈다)
		CreateFarmFloor(false, false);
		RefreshExploreFloor();

		ViewH2OObject();
		ViewO2Obejct();
		ViewSpaceShip();
		ViewSpaceBase();
		ViewExploreMachine();
		ViewFarmNameTagLevelData();
		ViewExploreNameTagLevelData();

		// 버프
		CheckBuffData();

		// 튜토리얼 시작 : Farmer 가 stepIndex 0 을 보고 Step0 을 부른다
		if( ud.tutorial == 0 )
		{
			MonoSingleton<InGame_Tutorial>.Instance.TutorialStart();
			MonoSingleton<InGame_Tutorial>.Instance.stepIndex = 0;
			mFarmList.GetComponent<UIScrollView>().enabled = false;
			mInducementPopup.SetActive(true);
			mInducementPopup.transform.FindChild("farmer_1_13").GetComponent<FarmerInducement>().StartWork();
		}

		StartCheckScoutFarmerInvoke();
		StartCheckScoutExplorerInvoke();

		// 시간 이벤트 보상 : the event server's running timed events are paid once each
		Singleton<CouponManager>.Instance.OnEventReward += TimeEventRewardAction;
		Singleton<CouponManager>.Instance.EventCheck();

		InvokeRepeating("CheckTimeEvent", 1f, 1f);
		StartCoroutine(MonoSingleton<WWWNetwork>.Instance.NetWorkChecker());
		StartCoroutine(StartDelayAction());
	}

	void TimeEventRewardAction(DataServerEvent.Reward[] rewards)
	{
		for( int i = 0; i < rewards.Length; i++ )
		{
			MonoSingleton<EventRewardManager>.Instance.TimeEventReward(rewards[i]);
		}
	}

	void OnDestroy()
	{
		Singleton<CouponManager>.Instance.OnEventReward -= TimeEventRewardAction;
		isInGameEvent = false;
		Time.timeScale = 1f;
	}

	void OnApplicationPause(bool pause)
	{
		if( pause )
		{
			SaveAbsenceTime();
		}
		else
		{
			StartCoroutine(CheckAbsenceTime());
		}
	}

	void OnApplicationQuit()
	{
		SaveAbsenceTime();
	}

	/// <summary>
	/// 시작 후 처리 : 화면 전환, 뉴 아이콘, 부재중 보상, 시작 팝업.
	/// </summary>
	IEnumerator StartDelayAction()
	{
		// Lets the new characters run Start before the hidden view is switched off.
		yield return new WaitForSeconds(0.1f);
		yield return StartCoroutine(ViewChanage());

		MonoSingleton<DataManager>.Instance.CheckMenuBarNewBtn();
		MonoSingleton<DataManager>.Instance.CheckLevelUpNewIcon();

		yield return StartCoroutine(CheckAbsenceTime());

		if( ud.tutorial == 0 )
		{
			yield break;
		}

		yield return new WaitForSeconds(1f);
		OpenStartPopup();
	}

	#region 화면 전환
	/// <summary>
	/// mSceneFlag 에 맞춰 농장 / 탐사 화면을 켜고 끈다. 꺼진 화면의 일꾼은 Invoke 로 계속 일한다.
	/// </summary>
	public IEnumerator ViewChanage()
	{
		yield return new WaitForEndOfFrame();

		bool farmFlag = (mSceneFlag == IN_GAME_SCENE.FARM);

		mFarmView.SetActive(farmFlag);
		mFarmList.SetActive(farmFlag);
		mExploreView.SetActive(!farmFlag);
		mExploreList.SetActive(!farmFlag);
	}
	#endregion

	#region 층 / 일꾼
	/// <summary>
	/// 농장 층을 다시 맞춘다 : 출격하거나 없어진 일꾼을 지우고, 새 일꾼과 새 우주 기계를 만들고, 위치를
	/// 정리한다. flag is true when called after a data change while the scene runs; a character that
	/// comes back from out (isCharacterOut) gets a new object like a new one.
	/// </summary>
	public void CreateFarmFloor(bool flag, bool isCharacterOut)
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		List<UserFarmerData> farmerList = GetViewFarmerList();

		// 없어진 일꾼 제거
		List<string> keyList = new List<string>();
		for( int i = 0; i < farmerList.Count; i++ )
		{
			keyList.Add(string.Format("{0}_{1}", farmerList[i].no, farmerList[i].type));
		}
		RemoveCharacterObjects(mFarmerDic, keyList);

		CreateFloorObjects(mFarmFloorDic, FindFloorCount(farmerList.Count), mFarmFloorObject, mFarmList);

		// 새 일꾼
		for( int i = 0; i < farmerList.Count; i++ )
		{
			string key = keyList[i];
			if( mFarmerDic.ContainsKey(key) )
			{
				continue;
			}

			string objName = string.Format("farmer_{0}_{1}", farmerList[i].type, farmerList[i].no);
			GameObject farmerObj = CreateObject(mFarmerObject, objName, FindCharacterGroup(mFarmFloorDic, i, "farmers"), FindCharacterPos(i));
			mFarmerDic.Add(key, farmerObj);
		}

		// 새 우주 기계
		for( int i = 0; i < ud.farmSpaceMachineList.Count; i++ )
		{
			UserFarmSpaceMachineData machineData = ud.farmSpaceMachineList[i];
			if( mFarmMachineDic.ContainsKey(machineData.no) )
			{
				continue;
			}

			Transform group = FindMachineGroup(mFarmFloorDic, machineData.floor);
			GameObject machineObj = CreateObject(mFarmMachineObject, string.Format("machine_{0}", machineData.no), group, new Vector3(machineData.posX, 0f, 1f));
			mFarmMachineDic.Add(machineData.no, machineObj);
		}

		ViewFloor();

		if( flag )
		{
			MonoSingleton<MenuBar>.Instance.ViewFarmerExplorerCount();
		}
	}

	/// <summary>
	/// 탐사 층을 다시 맞춘다 (CreateFarmFloor 의 탐사판). Runs one frame later, so the data change that
	/// started it is complete.
	/// </summary>
	public IEnumerator CreateExploreFloor(bool flag, bool isCharacterOut = false)
	{
		yield return new WaitForEndOfFrame();

		RefreshExploreFloor();

		if( flag )
		{
			MonoSingleton<MenuBar>.Instance.ViewFarmerExplorerCount();
		}
	}

	private void RefreshExploreFloor()
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		List<UserExplorerData> explorerList = GetViewExplorerList();

		List<string> keyList = new List<string>();
		for( int i = 0; i < explorerList.Count; i++ )
		{
			keyList.Add(string.Format("{0}_{1}", explorerList[i].no, explorerList[i].type));
		}
		RemoveCharacterObjects(mExplorerDic, keyList);

		CreateFloorObjects(mExploreFloorDic, FindFloorCount(explorerList.Count), mExploreFloorObject, mExploreList);

		for( int i = 0; i < explorerList.Count; i++ )
		{
			string key = keyList[i];
			if( mExplorerDic.ContainsKey(key) )
			{
				continue;
			}

			string objName = string.Format("explorer_{0}_{1}", explorerList[i].type, explorerList[i].no);
			GameObject explorerObj = CreateObject(mExplorerObject, objName, FindCharacterGroup(mExploreFloorDic, i, "explorers"), FindCharacterPos(i));
			mExplorerDic.Add(key, explorerObj);
		}

		for( int i = 0; i < ud.exploreSpaceMachineList.Count; i++ )
		{
			UserExploreSpaceMachineData machineData = ud.exploreSpaceMachineList[i];
			if( mExploreMachineDic.ContainsKey(machineData.no) )
			{
				continue;
			}

			Transform group = FindMachineGroup(mExploreFloorDic, machineData.floor);
			GameObject machineObj = CreateObject(mExploreMachineObject, string.Format("machine_{0}", machineData.no), group, new Vector3(machineData.posX, 0f, 1f));
			mExploreMachineDic.Add(machineData.no, machineObj);
		}

		PlaceExplorers(CharacterInfo_Event.mCharacterMoveFlag);
		RemoveFloorObjects(mExploreFloorDic, FindFloorCount(explorerList.Count));
		PlaceExploreMachines();
	}

	/// <summary>
	/// 농장 층 수를 일꾼 수에 맞추고 일꾼과 기계를 제자리에 둔다.
	/// </summary>
	public void ViewFloor()
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		int floorCount = FindFloorCount(GetViewFarmerList().Count);
		CreateFloorObjects(mFarmFloorDic, floorCount, mFarmFloorObject, mFarmList);
		PlaceFarmers(CharacterInfo_Event.mCharacterMoveFlag);
		RemoveFloorObjects(mFarmFloorDic, floorCount);
		PlaceFarmMachines();
	}

	/// <summary>
	/// 농부를 position 순서대로 층에 배치한다. flag true shows each farmer's "move" mark (move mode).
	/// </summary>
	public void ViewFarmerPos(bool flag)
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();
		PlaceFarmers(flag);
		PlaceFarmMachines();
	}

	private void PlaceFarmers(bool flag)
	{
		List<UserFarmerData> farmerList = GetViewFarmerList();
		for( int i = 0; i < farmerList.Count; i++ )
		{
			string key = string.Format("{0}_{1}", farmerList[i].no, farmerList[i].type);
			if( !mFarmerDic.ContainsKey(key) )
			{
				continue;
			}

			GameObject farmerObj = mFarmerDic[key];
			SetCharacterPosition(farmerObj, FindCharacterGroup(mFarmFloorDic, i, "farmers"), FindCharacterPos(i));
			farmerObj.transform.FindChild("move").gameObject.SetActive(flag);
		}
	}

	// 우주 기계는 저장된 층으로
	private void PlaceFarmMachines()
	{
		for( int i = 0; i < ud.farmSpaceMachineList.Count; i++ )
		{
			UserFarmSpaceMachineData machineData = ud.farmSpaceMachineList[i];
			if( mFarmMachineDic.ContainsKey(machineData.no) )
			{
				SetMachineFloor(mFarmMachineDic[machineData.no], FindMachineGroup(mFarmFloorDic, machineData.floor));
			}
		}
	}

	/// <summary>
	/// 탐사대를 position 순서대로 배치한다 (ViewFarmerPos 의 탐사판).
	/// </summary>
	public IEnumerator ViewExplorerPos(bool flag)
	{
		yield return new WaitForEndOfFrame();

		ud = MonoSingleton<DataInfo>.Instance.getUserData();
		PlaceExplorers(flag);
		PlaceExploreMachines();
	}

	private void PlaceExplorers(bool flag)
	{
		List<UserExplorerData> explorerList = GetViewExplorerList();
		for( int i = 0; i < explorerList.Count; i++ )
		{
			string key = string.Format("{0}_{1}", explorerList[i].no, explorerList[i].type);
			if( !mExplorerDic.ContainsKey(key) )
			{
				continue;
			}

			GameObject explorerObj = mExplorerDic[key];
			SetCharacterPosition(explorerObj, FindCharacterGroup(mExploreFloorDic, i, "explorers"), FindCharacterPos(i));
			explorerObj.transform.FindChild("move").gameObject.SetActive(flag);
		}
	}

	private void PlaceExploreMachines()
	{
		for( int i = 0; i < ud.exploreSpaceMachineList.Count; i++ )
		{
			UserExploreSpaceMachineData machineData = ud.exploreSpaceMachineList[i];
			if( mExploreMachineDic.ContainsKey(machineData.no) )
			{
				SetMachineFloor(mExploreMachineDic[machineData.no], FindMachineGroup(mExploreFloorDic, machineData.floor));
			}
		}
	}

	/// <summary>
	/// 화면에 나오는 농부 : 출격하지 않은 농부와 외계인 일꾼, position 순서.
	/// </summary>
	private List<UserFarmerData> GetViewFarmerList()
	{
		List<UserFarmerData> list = new List<UserFarmerData>();
		for( int i = 0; i < ud.farmerList.Count; i++ )
		{
			UserFarmerData farmerData = ud.farmerList[i];
			if( farmerData.type == 1 && MonoSingleton<DataManager>.Instance.IsCharacterOutData(1, farmerData.no) )
			{
				continue;
			}
			list.Add(farmerData);
		}
		return list.OrderBy(f => f.position).ThenBy(f => f.type).ThenBy(f => f.no).ToList();
	}

	private List<UserExplorerData> GetViewExplorerList()
	{
		List<UserExplorerData> list = new List<UserExplorerData>();
		for( int i = 0; i < ud.explorerList.Count; i++ )
		{
			UserExplorerData explorerData = ud.explorerList[i];
			if( explorerData.type == 1 && MonoSingleton<DataManager>.Instance.IsCharacterOutData(2, explorerData.no) )
			{
				continue;
			}
			list.Add(explorerData);
		}
		return list.OrderBy(f => f.position).ThenBy(f => f.type).ThenBy(f => f.no).ToList();
	}

	// 5명당 1층, 최소 1층
	private int FindFloorCount(int characterCount)
	{
		int floorCount = (characterCount + FLOOR_CHARACTER_COUNT - 1) / FLOOR_CHARACTER_COUNT;
		if( floorCount < 1 )
		{
			floorCount = 1;
		}
		return floorCount;
	}

	private void CreateFloorObjects(Dictionary<int, GameObject> floorDic, int floorCount, GameObject floorPrefab, GameObject listObj)
	{
		for( int i = 1; i <= floorCount; i++ )
		{
			if( floorDic.ContainsKey(i) )
			{
				continue;
			}

			GameObject floorObj = CreateObject(floorPrefab, string.Format("floor_{0}", i), listObj.transform, new Vector3(0f, -(i - 1) * FLOOR_HEIGHT, 0f));
			floorDic.Add(i, floorObj);
		}
	}

	// 일꾼과 기계를 옮긴 뒤에 부른다
	private void RemoveFloorObjects(Dictionary<int, GameObject> floorDic, int floorCount)
	{
		List<int> removeList = floorDic.Keys.Where(k => k > floorCount).ToList();
		for( int i = 0; i < removeList.Count; i++ )
		{
			Destroy(floorDic[removeList[i]]);
			floorDic.Remove(removeList[i]);
		}
	}

	private void RemoveCharacterObjects(Dictionary<string, GameObject> characterDic, List<string> keyList)
	{
		List<string> removeList = characterDic.Keys.Where(k => !keyList.Contains(k)).ToList();
		for( int i = 0; i < removeList.Count; i++ )
		{
			Destroy(characterDic[removeList[i]]);
			characterDic.Remove(removeList[i]);
		}
	}

	// 층 : index / 5 + 1, 자리 : index % 5
	private Transform FindCharacterGroup(Dictionary<int, GameObject> floorDic, int index, string groupName)
	{
		int floorNo = index / FLOOR_CHARACTER_COUNT + 1;
		return floorDic[floorNo].transform.FindChild(groupName);
	}

	private Vector3 FindCharacterPos(int index)
	{
		int slot = index % FLOOR_CHARACTER_COUNT;
		return new Vector3(CHARACTER_LEFT_X + slot * CHARACTER_GAP_X, 0f, 0f);
	}

	// 층이 줄었으면 마지막 층에 둔다
	private Transform FindMachineGroup(Dictionary<int, GameObject> floorDic, int floorNo)
	{
		int no = Math.Max(1, Math.Min(floorNo, floorDic.Count));
		return floorDic[no].transform.FindChild("machines");
	}

	private void SetCharacterPosition(GameObject obj, Transform group, Vector3 pos)
	{
		if( obj.transform.parent != group )
		{
			obj.transform.parent = group;
		}
		obj.transform.localPosition = pos;
	}

	private void SetMachineFloor(GameObject obj, Transform group)
	{
		if( obj.transform.parent != group )
		{
			Vector3 pos = obj.transform.localPosition;
			obj.transform.parent = group;
			obj.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// 프리팹 복사 : the copy is made inactive and woken only after it has its name, because Farmer,
	/// Explorer and the machines read their number from the name (Explorer already in OnEnable).
	/// </summary>
	private GameObject CreateObject(GameObject prefab, string objName, Transform parent, Vector3 pos)
	{
		bool prefabActive = prefab.activeSelf;
		prefab.SetActive(false);
		GameObject obj = Instantiate(prefab) as GameObject;
		prefab.SetActive(prefabActive);

		obj.name = objName;
		obj.transform.parent = parent;
		obj.transform.localPosition = pos;
		obj.transform.localScale = new Vector3(1f, 1f, 1f);
		obj.SetActive(true);
		return obj;
	}
	#endregion

	#region 우주 기계
	/// <summary>
	/// 다른 층으로 떠난 농장 기계 : 지우고 저장된 새 층에 다시 만든다.
	/// </summary>
	public void DestroyFarmSpaceMachine(int machineNo)
	{
		if( mFarmMachineDic.ContainsKey(machineNo) )
		{
			Destroy(mFarmMachineDic[machineNo]);
			mFarmMachineDic.Remove(machineNo);
		}
		CreateFarmFloor(false, false);
	}

	public void DestroyExploreSpaceMachine(int machineNo)
	{
		if( mExploreMachineDic.ContainsKey(machineNo) )
		{
			Destroy(mExploreMachineDic[machineNo]);
			mExploreMachineDic.Remove(machineNo);
		}
		RefreshExploreFloor();
	}
	#endregion

	#region 시설
	public void ViewO2Obejct()
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		// 5 레벨마다 모양이 바뀐다 (Farming_Machine_Event 와 같은 계산). Lv 7 : o2_2, bg_o22_body2
		int border = ud.o2DefecatorLv / 5;
		int frame = ud.o2DefecatorLv % 5;
		if( frame == 0 )
		{
			border--;
			frame = 5;
		}

		string postfix = string.Empty;
		if( border > 0 )
		{
			postfix = (border + 1).ToString();
		}

		mO2Machine = ChangeMachineObject(mO2Machine, mO2Object, string.Format("o2_{0}", border + 1));
		Sprite bodySprite = MonoSingleton<ResourceManager>.Instance.GetSpriteRes(string.Format("o2/{0}", border + 1), string.Format("bg_o2{0}_body{1}", postfix, frame));
		mO2Machine.transform.FindChild("body").GetComponent<UI2DSprite>().sprite2D = bodySprite;

		ViewFarmNameTagLevelData();
	}

	public void ViewH2OObject()
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		int border = ud.h2OGeneratorLv / 5;
		int frame = ud.h2OGeneratorLv % 5;
		if( frame == 0 )
		{
			border--;
			frame = 5;
		}

		string postfix = string.Empty;
		if( border > 0 )
		{
			postfix = (border + 1).ToString();
		}

		string path = string.Format("h2o/{0}", border + 1);
		mH2OMachine = ChangeMachineObject(mH2OMachine, mH2OObject, string.Format("h2o_{0}", border + 1));
		mH2OMachine.transform.FindChild("body").GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes(path, string.Format("bg_h2o{0}_body{1}", postfix, frame));

		// Lv 10 은 유리도 바뀐다
		if( border == 1 && frame == 5 )
		{
			mH2OMachine.transform.FindChild("glass").GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes(path, "bg_h2o2_body_2");
		}

		ViewFarmNameTagLevelData();
	}

	/// <summary>
	/// 시설 모양 교체 : the art is a copy of the mFarmMachineObjects entry with that name; its body
	/// sends taps here.
	/// </summary>
	private GameObject ChangeMachineObject(GameObject oldObj, GameObject parentObj, string objName)
	{
		if( oldObj != null && oldObj.name.Equals(objName) )
		{
			return oldObj;
		}
		if( oldObj != null )
		{
			Destroy(oldObj);
		}

		GameObject prefab = null;
		if( mFarmMachineObjects != null )
		{
			for( int i = 0; i < mFarmMachineObjects.Length; i++ )
			{
				if( objName.Equals(mFarmMachineObjects[i].name) )
				{
					prefab = mFarmMachineObjects[i];
					break;
				}
			}
		}

		GameObject machineObj = null;
		if( prefab != null )
		{
			machineObj = CreateObject(prefab, objName, parentObj.transform, Vector3.zero);
		}
		else
		{
			machineObj = new GameObject(objName);
			machineObj.transform.parent = parentObj.transform;
			machineObj.transform.localPosition = Vector3.zero;
		}
		machineObj.transform.FindChild("body").GetComponent<ClickEventReceiver>().Reciver = gameObject;
		return machineObj;
	}

	public void ViewSpaceShip()
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();
		mSpaceShipObject.transform.FindChild("img").GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("SpaceShip", string.Format("spaceship_top_{0}", ud.spaceShipLv));
		ViewFarmNameTagLevelData();
	}

	/// <summary>
	/// 우주선은 우주기지 Lv 3 부터 보인다.
	/// </summary>
	public void SpaceShipOnOff(bool on)
	{
		mSpaceShipObject.SetActive(on);
	}

	/// <summary>
	/// 우주기지 : 모양, 우주선 (Lv 3 이상), 지하 탐사 버튼 (Lv 4 이상).
	/// </summary>
	public void ViewSpaceBase()
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();
		mSpaceBaseObject.transform.FindChild("img").GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("SpaceBase", string.Format("spaceport_mini_{0}", ud.spaceBaseLv));
		SpaceShipOnOff(ud.spaceBaseLv >= 3);
		MonoSingleton<MenuBar>.Instance.BasementBtnOnOff(ud.spaceBaseLv >= 4);
	}

	public void ViewExploreMachine()
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();
		mRadarObject.transform.FindChild("img").GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("ExploreMachine", string.Format("find_radar{0}", ud.mineralRadarLv));
		mInduceObject.transform.FindChild("img").GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("ExploreMachine", string.Format("find_leader{0}", ud.mineralInduceLv));
		mDepositoryObject.transform.FindChild("img").GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("ExploreMachine", string.Format("find_mix{0}", ud.mineralDepositoryLv));
	}
	#endregion

	#region 이름표
	// farm slot : 1 H2O, 2 O2, 3 우주선
	private GameObject FindFarmNameTag(int slot)
	{
		GameObject obj = null;
		switch( slot )
		{
			case 1: obj = mH2OObject; break;
			case 2: obj = mO2Object; break;
			case 3: obj = mSpaceShipObject; break;
		}
		return obj.transform.FindChild("nameTag").gameObject;
	}

	// explore slot : 1 우주기지, 2 디폿, 3 레이더, 4 인듀서
	private GameObject FindExploreNameTag(int slot)
	{
		GameObject obj = null;
		switch( slot )
		{
			case 1: obj = mSpaceBaseObject; break;
			case 2: obj = mDepositoryObject; break;
			case 3: obj = mRadarObject; break;
			case 4: obj = mInduceObject; break;
		}
		return obj.transform.FindChild("nameTag").gameObject;
	}

	// 업그레이드 가능 표시
	public void ViewFarmNameTagRightOn(int slot)
	{
		FindFarmNameTag(slot).transform.FindChild("right").gameObject.SetActive(true);
	}

	public void ViewFarmNameTagRightOff(int slot)
	{
		FindFarmNameTag(slot).transform.FindChild("right").gameObject.SetActive(false);
	}

	public void ViewExploreNameTagRightOn(int slot)
	{
		FindExploreNameTag(slot).transform.FindChild("right").gameObject.SetActive(true);
	}

	public void ViewExploreNameTagRightOff(int slot)
	{
		FindExploreNameTag(slot).transform.FindChild("right").gameObject.SetActive(false);
	}

	public void ViewFarmNameTagLevelData()
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();
		SetNameTagLevel(FindFarmNameTag(1), ud.h2OGeneratorLv);
		SetNameTagLevel(FindFarmNameTag(2), ud.o2DefecatorLv);
		SetNameTagLevel(FindFarmNameTag(3), ud.spaceShipLv);
	}

	public void ViewExploreNameTagLevelData()
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();
		SetNameTagLevel(FindExploreNameTag(1), ud.spaceBaseLv);
		SetNameTagLevel(FindExploreNameTag(2), ud.mineralDepositoryLv);
		SetNameTagLevel(FindExploreNameTag(3), ud.mineralRadarLv);
		SetNameTagLevel(FindExploreNameTag(4), ud.mineralInduceLv);
	}

	private void SetNameTagLevel(GameObject nameTag, int level)
	{
		nameTag.transform.FindChild("level_Label").GetComponent<UILabel>().text = string.Format("Lv.{0}", level);
	}
	#endregion

	#region 터치
	/// <summary>
	/// 시설 터치 : opens the store of the touched facility through MenuBar.
	/// </summary>
	public override void OnClick(GameObject gui)
	{
		if( mEventStartFlag ) return;
		if( mGlobalFeverStartFlag ) return;
		if( CharacterInfo_Event.mCharacterMoveFlag ) return;

		// 튜토리얼에서는 Step13 의 우주선만
		if( MonoSingleton<StartMain>.Instance.isTutorial )
		{
			if( IsTouchObject(gui, mSpaceShipObject)
			   && MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 13
			   && !MonoSingleton<InGame_Tutorial>.Instance.mClickFlag )
			{
				MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
				StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step13_2());
				StartCoroutine(MonoSingleton<MenuBar>.Instance.AddStorePrefab("spaceship", 2));
			}
			return;
		}

		if( IsTouchObject(gui, mO2Object) )
		{
			Farming_Machine_Event.mMachineNo = Farming_Machine_Event.MACHINE_NUMBER.O2;
			StartCoroutine(MonoSingleton<MenuBar>.Instance.AddStorePrefab("farming_machine", 2));
		}
		else if( IsTouchObject(gui, mH2OObject) )
		{
			Farming_Machine_Event.mMachineNo = Farming_Machine_Event.MACHINE_NUMBER.H2O;
			StartCoroutine(MonoSingleton<MenuBar>.Instance.AddStorePrefab("farming_machine", 2));
		}
		else if( IsTouchObject(gui, mSpaceShipObject) )
		{
			StartCoroutine(MonoSingleton<MenuBar>.Instance.AddStorePrefab("spaceship", 2));
		}
		else if( IsTouchObject(gui, mSpaceBaseObject) )
		{
			MonoSingleton<MenuBar>.Instance.LoadagePopupOnOff(false);
			StartCoroutine(MonoSingleton<MenuBar>.Instance.AddStorePrefab("spacebase", 2));
		}
		else if( IsTouchObject(gui, mRadarObject) )
		{
			Explore_Machine_Event.mMachineNo = Explore_Machine_Event.MACHINE_NUMBER.RADAR;
			StartCoroutine(MonoSingleton<MenuBar>.Instance.AddStorePrefab("explore_machine", 2));
		}
		else if( IsTouchObject(gui, mInduceObject) )
		{
			Explore_Machine_Event.mMachineNo = Explore_Machine_Event.MACHINE_NUMBER.INDUCE;
			StartCoroutine(MonoSingleton<MenuBar>.Instance.AddStorePrefab("explore_machine", 2));
		}
		else if( IsTouchObject(gui, mDepositoryObject) )
		{
			Explore_Machine_Event.mMachineNo = Explore_Machine_Event.MACHINE_NUMBER.DEPOSITORY;
			StartCoroutine(MonoSingleton<MenuBar>.Instance.AddStorePrefab("explore_machine", 2));
		}
	}

	// gui 가 target 이거나 그 자식인지
	private bool IsTouchObject(GameObject gui, GameObject target)
	{
		Transform t = gui.transform;
		while( t != null )
		{
			if( t == target.transform )
			{
				return true;
			}
			t = t.parent;
		}
		return false;
	}
	#endregion

	#region 캐릭터 이동 / 출격
	/// <summary>
	/// 이동 모드 : the next tap on a character of the same kind swaps the two positions (Farmer /
	/// Explorer do the swap and call HideMoveToast).
	/// </summary>
	public void ShowMoveToast(int dataType, int no, int type)
	{
		string nameKey = string.Empty;
		if( dataType == 1 )
		{
			FarmerData fd = (type == 1) ? MonoSingleton<DataManager>.Instance.FindFarmerData(no) : MonoSingleton<DataManager>.Instance.FindFarmerAlienData(no);
			nameKey = fd.name;
			ViewFarmerPos(true);
		}
		else if( dataType == 2 )
		{
			ExplorerData ed = (type == 1) ? MonoSingleton<DataManager>.Instance.FindExplorerData(no) : MonoSingleton<DataManager>.Instance.FindExplorerAlienData(no);
			nameKey = ed.name;
			StartCoroutine(ViewExplorerPos(true));
		}

		mMoveToast.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get(nameKey);
		mMoveToast.SetActive(true);
	}

	public void HideMoveToast()
	{
		mMoveToast.SetActive(false);
		CharacterInfo_Event.mCharacterMoveFlag = false;
	}

	/// <summary>
	/// 출격 : CharacterInfo_Event raised mGlobalFeverStartFlag and the loading cover before this.
	/// </summary>
	public void CharacterOutAction(int dataType, int charNo)
	{
		StartCoroutine(CharacterOutCoroutine(dataType, charNo));
	}

	IEnumerator CharacterOutCoroutine(int dataType, int charNo)
	{
		yield return new WaitForEndOfFrame();

		// 캐릭터 정보창 닫기
		MonoSingleton<InGamePopup>.Instance.ClosePopUP(false);

		MonoSingleton<DataManager>.Instance.SetCharacterOutListData(dataType, charNo);
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		// 남은 캐릭터의 자리를 1 부터 다시 매긴다 (새 캐릭터는 남은 수 + 1 자리에 들어온다)
		if( dataType == 1 )
		{
			List<UserFarmerData> farmerList = GetViewFarmerList();
			for( int i = 0; i < farmerList.Count; i++ )
			{
				if( farmerList[i].position != i + 1 )
				{
					MonoSingleton<DataManager>.Instance.SetUserFarmerPosionData(farmerList[i].no, farmerList[i].type, i + 1);
				}
			}
			CreateFarmFloor(true, false);
		}
		else if( dataType == 2 )
		{
			List<UserExplorerData> explorerList = GetViewExplorerList();
			for( int i = 0; i < explorerList.Count; i++ )
			{
				if( explorerList[i].position != i + 1 )
				{
					MonoSingleton<DataManager>.Instance.SetUserExplorerPosData(explorerList[i].no, explorerList[i].type, i + 1);
				}
			}
			yield return StartCoroutine(CreateExploreFloor(true, false));
		}

		MonoSingleton<DataManager>.Instance.CheckMenuBarNewBtn();
		MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(false);
		mGlobalFeverStartFlag = false;
	}
	#endregion

	#region 버프
	/// <summary>
	/// 게임 스피드 버프 : 1 = 동영상 광고, 2 = 상점 아이템. Adds BUFF_TIME seconds of double speed and
	/// locks that buff button for the same time.
	/// </summary>
	public void StartGameSpeedBuff(int type)
	{
		MonoSingleton<DataManager>.Instance.SetGameSpeedBuffData(type, BUFF_TIME);
		StopCoroutine("GameSpeedBuffCoroutine");
		StartCoroutine("GameSpeedBuffCoroutine");
	}

	public void StartDoubleCropBuff()
	{
		MonoSingleton<DataManager>.Instance.SetBuffData(3, BUFF_TIME);
		mBuffDoubleCrop = true;
		StopCoroutine("DoubleCropBuffCoroutine");
		StartCoroutine("DoubleCropBuffCoroutine");
	}

	public void StartDoubleMineralBuff()
	{
		MonoSingleton<DataManager>.Instance.SetBuffData(4, BUFF_TIME);
		mBuffDoubleMineral = true;
		StopCoroutine("DoubleMineralBuffCoroutine");
		StartCoroutine("DoubleMineralBuffCoroutine");
	}

	/// <summary>
	/// 골드 광고 버튼 잠금 시간 (buff5OpenTime, set by StartMain with SetBuffData(5, ...)).
	/// </summary>
	public void Buff5CoroutineStart()
	{
		StopCoroutine("Buff5Coroutine");
		StartCoroutine("Buff5Coroutine");
	}

	// 씬 시작시 남은 버프 이어서
	private void CheckBuffData()
	{
		Time.timeScale = 1f;
		mBuffDoubleCrop = ud.buffDoubleCrop > 0;
		mBuffDoubleMineral = ud.buffDoubleMineral > 0;

		if( ud.buffGameSpeed > 0 || ud.buff1OpenTime > 0 || ud.buff2OpenTime > 0 )
		{
			StartCoroutine("GameSpeedBuffCoroutine");
		}
		if( mBuffDoubleCrop )
		{
			StartCoroutine("DoubleCropBuffCoroutine");
		}
		if( mBuffDoubleMineral )
		{
			StartCoroutine("DoubleMineralBuffCoroutine");
		}
		if( ud.buff5OpenTime > 0 )
		{
			Buff5CoroutineStart();
		}
	}

	// Buff times count real seconds, so the double speed does not shorten them.
	IEnumerator GameSpeedBuffCoroutine()
	{
		while( true )
		{
			ud = MonoSingleton<DataInfo>.Instance.getUserData();
			Time.timeScale = (ud.buffGameSpeed > 0) ? 2f : 1f;
			ViewBuffIcon("buff_1", ud.buffGameSpeed);

			if( ud.buffGameSpeed <= 0 && ud.buff1OpenTime <= 0 && ud.buff2OpenTime <= 0 )
			{
				yield break;
			}

			yield return new WaitForSecondsRealtime(1f);

			if( ud.buffGameSpeed > 0 )
			{
				MonoSingleton<DataManager>.Instance.SetGameSpeedBuffTime(ud.buffGameSpeed - 1);
			}
			if( ud.buff1OpenTime > 0 )
			{
				MonoSingleton<DataManager>.Instance.SetBuffBtnOpenTime(1, ud.buff1OpenTime - 1);
				if( ud.buff1OpenTime == 0 ) RefreshShopBuff();
			}
			if( ud.buff2OpenTime > 0 )
			{
				MonoSingleton<DataManager>.Instance.SetBuffBtnOpenTime(2, ud.buff2OpenTime - 1);
				if( ud.buff2OpenTime == 0 ) RefreshShopBuff();
			}
		}
	}

	IEnumerator DoubleCropBuffCoroutine()
	{
		while( true )
		{
			ud = MonoSingleton<DataInfo>.Instance.getUserData();
			ViewBuffIcon("buff_2", ud.buffDoubleCrop);

			if( ud.buffDoubleCrop <= 0 )
			{
				mBuffDoubleCrop = false;
				RefreshShopBuff();
				yield break;
			}

			yield return new WaitForSecondsRealtime(1f);
			MonoSingleton<DataManager>.Instance.SetBuffData(3, ud.buffDoubleCrop - 1);
		}
	}

	IEnumerator DoubleMineralBuffCoroutine()
	{
		while( true )
		{
			ud = MonoSingleton<DataInfo>.Instance.getUserData();
			ViewBuffIcon("buff_3", ud.buffDoubleMineral);

			if( ud.buffDoubleMineral <= 0 )
			{
				mBuffDoubleMineral = false;
				RefreshShopBuff();
				yield break;
			}

			yield return new WaitForSecondsRealtime(1f);
			MonoSingleton<DataManager>.Instance.SetBuffData(4, ud.buffDoubleMineral - 1);
		}
	}

	IEnumerator Buff5Coroutine()
	{
		while( true )
		{
			ud = MonoSingleton<DataInfo>.Instance.getUserData();
			if( ud.buff5OpenTime <= 0 )
			{
				RefreshShopBuff();
				yield break;
			}

			yield return new WaitForSecondsRealtime(1f);
			MonoSingleton<DataManager>.Instance.SetBuffBtnOpenTime(5, ud.buff5OpenTime - 1);
		}
	}

	// 메뉴바 버프 아이콘 (buff_1 속도, buff_2 작물, buff_3 광물) : 버프 중에만 보이고 남은 시간 표시
	private void ViewBuffIcon(string iconName, int sec)
	{
		GameObject[] buffIcons = MonoSingleton<MenuBar>.Instance.mBuffIcons;
		if( buffIcons == null )
		{
			return;
		}

		for( int i = 0; i < buffIcons.Length; i++ )
		{
			if( iconName.Equals(buffIcons[i].name) )
			{
				buffIcons[i].SetActive(sec > 0);
				buffIcons[i].transform.FindChild("text").GetComponent<UILabel>().text = string.Format("{0}:{1:00}", sec / 60, sec % 60);
				break;
			}
		}
	}

	// 상점이 열려 있으면 버프 버튼 잠금 갱신
	private void RefreshShopBuff()
	{
		if( MonoSingleton<MenuBar>.Instance.CheckStoreObject("shop") )
		{
			MonoSingleton<MenuBar>.Instance.GetStoreGameObject().GetComponent<Shop_Event>().CheckBuff();
		}
	}
	#endregion

	#region 피버
	/// <summary>
	/// 피버 타임 시작 : FEVER 다음 DANCE, 그 다음 NONE. Menus stay locked meanwhile, an open store
	/// closes and the view goes to the farm.
	/// </summary>
	public void NowStartFeverTime()
	{
		if( mFeverTime != FEVER_TIME.NONE )
		{
			return;
		}
		StartCoroutine("FeverTimeCoroutine");
	}

	IEnumerator FeverTimeCoroutine()
	{
		mGlobalFeverStartFlag = true;

		if( !MonoSingleton<MenuBar>.Instance.CheckNullStoreObject() )
		{
			StartCoroutine(MonoSingleton<MenuBar>.Instance.CloseStorePrefab(0));
		}
		if( mSceneFlag == IN_GAME_SCENE.EXPLORE )
		{
			MonoSingleton<MenuBar>.Instance.GoFarm();
		}

		mFeverTime = FEVER_TIME.FEVER;
		yield return new WaitForSeconds(FEVER_SEC);

		mFeverTime = FEVER_TIME.DANCE;
		yield return new WaitForSeconds(DANCE_SEC);

		mFeverTime = FEVER_TIME.NONE;
		mGlobalFeverStartFlag = false;
	}
	#endregion

	#region 시간 이벤트
	/// <summary>
	/// 1초마다 : 일일 미션 초기화, 우주선 충전 시간, 튜토리얼 후 패키지 팝업, 인게임 이벤트.
	/// </summary>
	void CheckTimeEvent()
	{
		if( string.IsNullOrEmpty(StartMain.serverTime) )
		{
			return;
		}
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		CheckDailyMission();
		CheckSpaceShipTime();

		if( mTutorialPremiumFlag && !MonoSingleton<StartMain>.Instance.isTutorial )
		{
			mTutorialPremiumFlag = false;
			MonoSingleton<InGamePopup>.Instance.OpenPopUP("PremiumPackage");
		}

		CheckInGameEvent();
	}

	/// <summary>
	/// 일일 미션 초기화 : dailyMissionTime holds the next reset time (the coming midnight).
	/// </summary>
	private void CheckDailyMission()
	{
		DateTime serverTime = DateTime.Parse(StartMain.serverTime);
		string nextTime = DateTime.Parse(serverTime.AddDays(1).ToString("yyyy-MM-dd")).ToString("yyyy-MM-dd HH:mm:ss");

		if( string.IsNullOrEmpty(ud.dailyMissionTime) )
		{
			MonoSingleton<DataManager>.Instance.SetDailyMissionTime(nextTime);
			return;
		}

		if( serverTime < DateTime.Parse(ud.dailyMissionTime) )
		{
			return;
		}

		// 받지 않은 보상 수만큼 미션 뉴 카운트를 뺀다
		int rewardCount = 0;
		for( int i = 0; i < ud.dayMissionList.Count; i++ )
		{
			if( ud.dayMissionList[i].clear == 1 )
			{
				rewardCount++;
			}
		}

		MonoSingleton<DataManager>.Instance.SetRemoveDayMissionData();
		if( rewardCount > 0 )
		{
			MonoSingleton<DataManager>.Instance.SetMissionRewardCount(-rewardCount);
		}
		MonoSingleton<DataManager>.Instance.SetDailyMissionTime(nextTime);
		MonoSingleton<DataManager>.Instance.CheckMenuBarNewBtn();
	}

	// 우주선 상점이 열려 있으면 충전 시간 갱신
	private void CheckSpaceShipTime()
	{
		if( !MonoSingleton<MenuBar>.Instance.CheckStoreObject("spaceship") || string.IsNullOrEmpty(ud.spaceAdventureTime) )
		{
			return;
		}

		SpaceShip_Event spaceShip = MonoSingleton<MenuBar>.Instance.GetStoreGameObject().GetComponent<SpaceShip_Event>();
		if( DateTime.Parse(StartMain.serverTime) >= DateTime.Parse(ud.spaceAdventureTime) )
		{
			spaceShip.OpenStartBtn();
		}
		else
		{
			spaceShip.SetRefreshChargeTime();
		}
	}

	/// <summary>
	/// 스카웃 갱신 시간 체크 : when scoutFarmerRenewTime has passed, the free refresh opens.
	/// </summary>
	public void StartCheckScoutFarmerInvoke()
	{
		CancelInvoke("CheckScoutFarmer");
		InvokeRepeating("CheckScoutFarmer", 0f, 1f);
	}

	public void StartCheckScoutExplorerInvoke()
	{
		CancelInvoke("CheckScoutExplorer");
		InvokeRepeating("CheckScoutExplorer", 0f, 1f);
	}

	void CheckScoutFarmer()
	{
		if( string.IsNullOrEmpty(StartMain.serverTime) )
		{
			return;
		}
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		if( string.IsNullOrEmpty(ud.scoutFarmerRenewTime) || DateTime.Parse(StartMain.serverTime) >= DateTime.Parse(ud.scoutFarmerRenewTime) )
		{
			Farming_Farmer_Event.mRefreshFlag = true;
			MonoSingleton<MenuBar>.Instance.ViewFarmNewsIcon(true);
			CancelInvoke("CheckScoutFarmer");
			return;
		}

		if( MonoSingleton<MenuBar>.Instance.CheckStoreObject("farming_farmer") )
		{
			MonoSingleton<MenuBar>.Instance.GetStoreGameObject().GetComponent<Farming_Farmer_Event>().SetRefreshTime();
		}
	}

	void CheckScoutExplorer()
	{
		if( string.IsNullOrEmpty(StartMain.serverTime) )
		{
			return;
		}
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		if( string.IsNullOrEmpty(ud.scoutExplorerRenewTime) || DateTime.Parse(StartMain.serverTime) >= DateTime.Parse(ud.scoutExplorerRenewTime) )
		{
			Explore_Explorer_Event.mRefreshFlag = true;
			MonoSingleton<MenuBar>.Instance.ViewExploreNewsIcon(true);
			CancelInvoke("CheckScoutExplorer");
			return;
		}

		if( MonoSingleton<MenuBar>.Instance.CheckStoreObject("explore_explorer") )
		{
			MonoSingleton<MenuBar>.Instance.GetStoreGameObject().GetComponent<Explore_Explorer_Event>().SetRefreshTime();
		}
	}
	#endregion

	#region 인게임 이벤트 (피버, UFO, 외계인 방문, 퀴즈)
	/// <summary>
	/// Events start after the first harvest outside the tutorial (mTutorialFeverFlag, set by Farmer)
	/// and then come every EVENT_MIN_SEC to EVENT_MAX_SEC seconds while nothing else is going on.
	/// StartMain.mEventFlag (option "total_event") turns them off.
	/// </summary>
	private void CheckInGameEvent()
	{
		if( !mTutorialFeverStartFlag )
		{
			if( mTutorialFeverFlag )
			{
				mTutorialFeverStartFlag = true;
				mEventWaitTime = iRandom.Range(EVENT_MIN_SEC, EVENT_MAX_SEC);
			}
			return;
		}

		if( !CheckEventEnable() )
		{
			return;
		}

		mEventWaitTime--;
		if( mEventWaitTime > 0 )
		{
			return;
		}
		mEventWaitTime = iRandom.Range(EVENT_MIN_SEC, EVENT_MAX_SEC);

		// 0 피버, 1 UFO, 2 외계인 방문, 3 퀴즈
		bool quizFlag = MonoSingleton<DataInfo>.Instance.getQuizDataList().Count > ud.quizClearList.Count;
		float[] rates = { 30f, 40f, 15f, quizFlag ? 15f : 0f };
		switch( MonoSingleton<DataManager>.Instance.Rand(rates) )
		{
			case 0:
				NowStartFeverTime();
				break;
			case 1:
				if( mSceneFlag == IN_GAME_SCENE.FARM )
				{
					StartFarmUFO();
				}
				else
				{
					StartExploreUFO();
				}
				break;
			case 2:
				GoAlienEvent();
				break;
			case 3:
				MonoSingleton<StartMain>.Instance.ShowQuizToast();
				break;
		}
	}

	private bool CheckEventEnable()
	{
		if( MonoSingleton<StartMain>.Instance.isTutorial ) return false;
		if( StartMain.mEventFlag ) return false;
		if( mGlobalFeverStartFlag || mEventStartFlag || mCheckEventFlag ) return false;
		if( CharacterInfo_Event.mCharacterMoveFlag ) return false;
		if( mFeverTime != FEVER_TIME.NONE ) return false;
		if( mUFOImpedeFarmerDic.Count > 0 || mUFOImpedeExplorerDic.Count > 0 ) return false;
		if( !MonoSingleton<MenuBar>.Instance.CheckNullStoreObject() ) return false;

		GameObject popup = MonoSingleton<InGamePopup>.Instance.checkGameobject;
		if( popup != null && popup.activeSelf ) return false;

		return true;
	}

	/// <summary>
	/// UFO 습격 (농장) : up to UFO_MAX_COUNT farmers not yet raided this round are taken; a FarmAlien
	/// named "farm_alien_no_type" appears over each. Tapping it (FarmAlien) frees the farmer.
	/// </summary>
	public void StartFarmUFO()
	{
		List<string> keyList = PickUFOTargets(mFarmerDic, mCheckUFOFarmerDic);
		if( keyList.Count == 0 )
		{
			return;
		}

		mUFOFarmerDic.Clear();
		for( int i = 0; i < keyList.Count; i++ )
		{
			GameObject farmerObj = mFarmerDic[keyList[i]];
			mUFOImpedeFarmerDic.Add(keyList[i], farmerObj);
			farmerObj.GetComponent<Farmer>().mFarmerAction = Farmer.FARMER_ACTION.ALIEN;

			Vector3 pos = farmerObj.transform.localPosition + new Vector3(0f, 120f, 0f);
			GameObject alienObj = CreateObject(mFarmAlienObject, string.Format("farm_alien_{0}", keyList[i]), farmerObj.transform.parent, pos);
		}

		mCamera.GetComponent<CameraShake>().PlayCameraShake();
	}

	public void StartExploreUFO()
	{
		List<string> keyList = PickUFOTargets(mExplorerDic, mCheckUFOExplorerDic);
		if( keyList.Count == 0 )
		{
			return;
		}

		mUFOExplorerDic.Clear();
		for( int i = 0; i < keyList.Count; i++ )
		{
			GameObject explorerObj = mExplorerDic[keyList[i]];
			mUFOImpedeExplorerDic.Add(keyList[i], explorerObj);
			explorerObj.GetComponent<Explorer>().mExplorerAction = Explorer.EXPLORER_ACTION.ALIEN;

			Vector3 pos = explorerObj.transform.localPosition + new Vector3(0f, 120f, 0f);
			GameObject alienObj = CreateObject(mExploreAlienObject, string.Format("explore_alien_{0}", keyList[i]), explorerObj.transform.parent, pos);
		}

		mCamera.GetComponent<CameraShake>().PlayCameraShake();
	}

	// 이번 회차에 아직 습격 당하지 않은 캐릭터 중에서 고른다. 모두 당했으면 새 회차.
	private List<string> PickUFOTargets(Dictionary<string, GameObject> characterDic, Dictionary<string, GameObject> checkDic)
	{
		List<string> candidates = characterDic.Keys.Where(k => !checkDic.ContainsKey(k)).ToList();
		if( candidates.Count == 0 )
		{
			checkDic.Clear();
			candidates = characterDic.Keys.ToList();
		}

		List<string> result = new List<string>();
		int count = iRandom.Range(1, Math.Min(UFO_MAX_COUNT, candidates.Count) + 1);
		for( int i = 0; i < count && candidates.Count > 0; i++ )
		{
			int index = iRandom.Range(0, candidates.Count);
			result.Add(candidates[index]);
			candidates.RemoveAt(index);
		}
		return result;
	}

	/// <summary>
	/// 외계인 방문 : 외계인 이벤트 씬으로 (Alien_Event replaces back to scene_ingame).
	/// </summary>
	public void GoAlienEvent()
	{
		isAbsenceCheckFlag = true;
		mGlobalFeverStartFlag = false;
		CharacterInfo_Event.mCharacterMoveFlag = false;
		MenuBar.mClickFlag = false;
		MonoSingleton<StartMain>.Instance.CloseToast();
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "scene_alien_event", null, 0.5f);
	}
	#endregion

	#region 부재중 보상
	// 앱을 내리거나 끌 때 시간 저장 (광고, 결제, 씬 이동 중이면 저장하지 않는다)
	private void SaveAbsenceTime()
	{
		if( isAbsenceCheckFlag || string.IsNullOrEmpty(StartMain.serverTime) )
		{
			return;
		}
		PlayerPrefsManager.setPrefsString("absence_time", StartMain.serverTime);
	}

	/// <summary>
	/// "absence_time" (saved on pause / quit, or by MenuBar when going home) 부터 지금까지의 시간만큼
	/// 일꾼과 기계의 AbsenceTime 으로 수확량을 구해 지급한다.
	/// </summary>
	IEnumerator CheckAbsenceTime()
	{
		yield return new WaitForEndOfFrame();

		// 재개 후 서버 시간을 다시 받을 때까지
		while( !StartMain.isBindServerTime || string.IsNullOrEmpty(StartMain.serverTime) )
		{
			yield return null;
		}

		if( !PlayerPrefsManager.CheckPrefsKey("absence_time") )
		{
			yield break;
		}

		string absenceTime = PlayerPrefsManager.getPrefsString("absence_time");
		PlayerPrefsManager.delatePrefKey("absence_time");
		if( string.IsNullOrEmpty(absenceTime) )
		{
			yield break;
		}

		double totalSeconds = (DateTime.Parse(StartMain.serverTime) - DateTime.Parse(absenceTime)).TotalSeconds;
		if( totalSeconds > 0 )
		{
			AbsenceAction(totalSeconds);
		}
	}

	private void AbsenceAction(double totalSeconds)
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		mAbsenceCropTotalCount = 0;
		mAbsenceExplorerMineralDic.Clear();
		mAbsenceExploreMachineMineralDic.Clear();

		foreach( KeyValuePair<string, GameObject> pair in mFarmerDic )
		{
			string[] key = pair.Key.Split('_');
			pair.Value.GetComponent<Farmer>().AbsenceTime(totalSeconds, int.Parse(key[0]), int.Parse(key[1]));
		}
		foreach( KeyValuePair<int, GameObject> pair in mFarmMachineDic )
		{
			pair.Value.GetComponent<FarmSpaceMachine>().AbsenceTime(totalSeconds, pair.Key);
		}
		foreach( KeyValuePair<string, GameObject> pair in mExplorerDic )
		{
			string[] key = pair.Key.Split('_');
			pair.Value.GetComponent<Explorer>().AbsenceTime(totalSeconds, int.Parse(key[0]), int.Parse(key[1]));
		}
		foreach( KeyValuePair<int, GameObject> pair in mExploreMachineDic )
		{
			pair.Value.GetComponent<ExploreSpaceMachine>().AbsenceTime(totalSeconds, pair.Key);
		}

		// 작물 : O2 디펙터가 만드는 작물에 나눠 준다 (창고가 가득 차 있으면 주지 않는다)
		MonoSingleton<DataManager>.Instance.CheckLoadageFlag();
		List<int> cropNoList = MonoSingleton<DataManager>.Instance.GetCropNoList();
		if( DataManager.mLoadageFlag && mAbsenceCropTotalCount > 0 && cropNoList != null && cropNoList.Count > 0 )
		{
			int share = mAbsenceCropTotalCount / cropNoList.Count;
			int rest = mAbsenceCropTotalCount % cropNoList.Count;
			for( int i = 0; i < cropNoList.Count; i++ )
			{
				int count = share + ((i == 0) ? rest : 0);
				if( count > 0 )
				{
					MonoSingleton<DataManager>.Instance.SetUserCropMineralData(1, cropNoList[i], 1, count);
				}
			}
		}

		// 탐사대 광물 : "explorerNo_type_mineralNo"
		foreach( KeyValuePair<string, int> pair in mAbsenceExplorerMineralDic )
		{
			string[] key = pair.Key.Split('_');
			MonoSingleton<DataManager>.Instance.SetUserExplorerMineralCount(int.Parse(key[0]), int.Parse(key[1]), int.Parse(key[2]), 1, pair.Value);
		}
		foreach( KeyValuePair<string, GameObject> pair in mExplorerDic )
		{
			pair.Value.GetComponent<Explorer>().AbsenceRefresh();
		}

		// 탐사 기계 광물 : "machineNo_mineralNo"
		foreach( KeyValuePair<string, int> pair in mAbsenceExploreMachineMineralDic )
		{
			string[] key = pair.Key.Split('_');
			MonoSingleton<DataManager>.Instance.SetUserSpaceMachineMineralCount(int.Parse(key[0]), int.Parse(key[1]), 1, pair.Value);
		}

		MonoSingleton<MenuBar>.Instance.ViewSpaseBaseData();
	}
	#endregion

	#region 팝업
	// 씬 시작 팝업 : 기간 한정 판매 (기간 중), 패키지 (오늘 하루 보지 않기가 지났으면)
	private void OpenStartPopup()
	{
		if( string.IsNullOrEmpty(StartMain.serverTime) )
		{
			return;
		}
		DateTime serverTime = DateTime.Parse(StartMain.serverTime);

		if( StartMain.mPeriodLimitFlag )
		{
			PeriodLimitData periodLimitData = MonoSingleton<DataInfo>.Instance.getPeriodLimitData();
			if( serverTime >= periodLimitData.startDate && serverTime <= periodLimitData.endDate )
			{
				MonoSingleton<InGamePopup>.Instance.OpenPopUP("PeriodLimit");
			}
		}

		string openTime = PlayerPrefsManager.getPrefsString("package_popup_open_time");
		if( string.IsNullOrEmpty(openTime) || serverTime >= DateTime.Parse(openTime) )
		{
			MonoSingleton<InGamePopup>.Instance.OpenPopUP("Package", null, null, false, false);
		}
	}

	/// <summary>
	/// 우주기지 Lv 5 : 상점이 닫힌 뒤 리뷰 팝업.
	/// </summary>
	public void DelayReviewPopup()
	{
		StartCoroutine(DelayReviewPopupCoroutine());
	}

	IEnumerator DelayReviewPopupCoroutine()
	{
		yield return new WaitForSeconds(1f);
		MonoSingleton<MainPopup>.Instance.OpenPopUP("Review", null, null, null, true);
	}

	/// <summary>
	/// 네트워크 상태 표시 (WWWNetwork.NetWorkChecker 가 1초마다 부른다).
	/// </summary>
	public void NetWorkFailPopup(bool flag)
	{
		if( mNetWorkFailPopup.activeSelf != flag )
		{
			mNetWorkFailPopup.SetActive(flag);
		}
	}

	/// <summary>
	/// 유도 팝업 닫기 (FarmerInducement 가 수확을 보여준 뒤 부른다).
	/// </summary>
	public void InducementPopupCloseAction()
	{
		mInducementPopup.SetActive(false);
	}
	#endregion
}
