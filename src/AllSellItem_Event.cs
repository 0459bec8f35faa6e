using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 앨범보기 오브젝트 이벤트 매니저 클래스
/// </summary>
public class AllSellItem_Event : EventManager 
{
	public GameObject mListPanel;
	public UIToggle mCheckAll;
	public GameObject mSellBtn;
	public GameObject mAllSellItemObject;
	
	private UserData mUserData;

	/// <summary>
	/// 판매된 아이템 리스트
	/// </summary>
	private Dictionary<string, Hashtable> mSellItemList;

	/// <summary>
	/// 아이템 화면 리스트 데이터 ( 생성됨 )
	/// </summary>
	private Dictionary<string, GameObject> mItemDic = new Dictionary<string, GameObject>();
	/// <summary>
	/// 아이템 화면 리스트 데이터
	/// </summary>
	private Dictionary<string, GameObject> mItemListDic = new Dictionary<string, GameObject>();
	private Dictionary<string, Hashtable> mAddGameObjList = new Dictionary<string, Hashtable>();
	/// <summary>
	/// 아이템 체크 관련 데이터
	/// </summary>
	private Dictionary<string, bool> mCheckGameObjList = new Dictionary<string, bool>();

	/// <summary>
	/// 1: 작물, 2:광물
	/// </summary>
	private int mDataType;
	/// <summary>
	/// 판매 금액
	/// </summary>
	private long allSellGold;
	/// <summary>
	/// 아이템 리스트 총 카운트
	/// </summary>
	private int mListTotalCount;
	/// <summary>
	/// 처음실행 여부
	/// </summary>
	private bool mFirstLoad;

	void OnEnable()
	{
		mSellItemList = new Dictionary<string, Hashtable>();
		this.allSellGold = 0;
		mUserData = MonoSingleton<DataInfo>.Instance.getUserData();

		if("CropAllSellItem".Equals(this.gameObject.name))	//작물 판매
		{
			mDataType = (int)ITEM_TYPE.CORP;
			mListTotalCount = MonoSingleton<DataManager>.Instance.GetCropNoList().Count;
		}
		else if("MineralAllSellItem".Equals(this.gameObject.name))	//광석 판매
		{
			mDataType = (int)ITEM_TYPE.MINERAL;
			mListTotalCount =  MonoSingleton<DataManager>.Instance.GetMineralNoList().Count;
		}

		mSellBtn.transform.FindChild("gold").FindChild("Label").GetComponent<UILabel>().text = "0";

		ViewItemList();
	}

	void OnDisable()
	{
		mSellItemList = null;
	}

	/// <summary>
	/// [오버라이드] Click 이벤트 통합
	/// </summary>
	/// <param name="gui">Gui.</param>
	public override void OnClick (GameObject gui)
	{
		DebugMode.log(gui.name);

		if(gui.name.IndexOf("crop_") >= 0 || gui.name.IndexOf("mineral_") >= 0)
		{
			OneCheck(gui);
		}
		else if("check_all".Equals(gui.name))	//전체 선택 Click Event
		{
			if(mAddGameObjList.Count <= 0)
			{
				return;
			}

			ViewAllCheck(mCheckAll.value);
		}
		else if("yes".Equals(gui.name))	//판매 버튼
		{
			StartCoroutine(ViewSellItemCoroutine());
		}
		else if("check".Equals(gui.name))
		{
			gui.SetActive(false);
			mCheckGameObjList[gui.transform.parent.name] = false;
			if(mAddGameObjList.ContainsKey(gui.transform.parent.name))
			{
				Hashtable ght = mAddGameObjList[gui.transform.parent.name];
				this.SumSellItem(false, (long)ght["sellPirce"]);
				mSellItemList.Remove(gui.transform.parent.name);
			}
			mCheckAll.value = false;
			
			ViewSellInfo();
		}
	}


	/// <summary>
	/// 한줄만 선택시
	/// </summary>
	/// <param name="checkObj">Check object.</param>
	private void OneCheck(GameObject checkObj)
	{
		checkObj.transform.FindChild("check").gameObject.SetActive(true);
		mCheckGameObjList[checkObj.name] = true;
		
		if(mAddGameObjList.ContainsKey(checkObj.name))
		{
			Hashtable ght = mAddGameObjList[checkObj.name];
			this.SumSellItem(true, (long)ght["sellPirce"]);

			if(!mSellItemList.ContainsKey(checkObj.name))
			{
				mSellItemList.Add(checkObj.name, ght);
			}
		}
		
		this.CheckAll();
		
		ViewSellInfo();
	}

	/// <summary>
	/// 전체 선택 여부
	/// </summary>
	private void CheckAll()
	{
		if(mSellItemList.Count >= mListTotalCount)
		{
			mCheckAll.value = true;
		}
	}

	
	/// <summary>
	/// 실제 판매 데이터, 차감 처리 메서드
	/// </summary>
	/// <returns>The sell item coroutine.</returns>
	private IEnumerator ViewSellItemCoroutine()
	{		
		long tempSellGold = 0;
		
		foreach(KeyValuePair<string, Hashtable> item in mSellItemList) 
		{
			int itemNo = (int)item.Value["no"];
			int itemCount = (int)item.Value["count"];
			
			tempSellGold += (long)item.Value["sellPirce"];
				
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(mDataType, itemNo, (int)CROP_GRADE.GENERAL, -itemCount);
		}
		
		MonoSingleton<DataManager>.Instance.SetUserGold((ScottGarland.BigInteger)tempSellGold);	//판매 자금 추가

#if !IS_TEST
		if(InGame_Event.isInGameEvent)
		{
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
		}
#endif

		MonoSingleton<DataManager>.Instance.CheckLoadageFlag();		//창고 확인

		yield return new WaitForEndOfFrame();

		MonoSingleton<InGamePopup>.Instance.ClosePopUP(false);
	}

	/// <summary>
	/// 전체 선택 이벤트 메서드
	/// </summary>
	/// <param name="checkFlag">If set to <c>true</c> check flag.</param>
	private void ViewAllCheck(bool checkFlag)
	{
		//전체선택하였을대 초기화는 체크시는 초기화
		if(checkFlag)
		{
			allSellGold = 0;
		}
		
		foreach(KeyValuePair<string, Hashtable> item in mAddGameObjList) 
		{
			GameObject tempObj = item.Value["gameObj"] as GameObject;
			
			tempObj.transform.FindChild("check").gameObject.SetActive(checkFlag);
			mCheckGameObjList[item.Key] = checkFlag;
			
			this.SumSellItem(checkFlag, (long)item.Value["sellPirce"]);

			if(checkFlag)
			{
				if(!mSellItemList.ContainsKey(item.Key))
				{
					mSellItemList.Add(item.Key, item.Value);
				}
			}
			else
			{
				mSellItemList.Remove(item.Key);	
			}
		}
		
		ViewSellInfo();
	}

	/// <summary>
	/// 화면 정보를 그리기전 아이템 그리판 생성
	/// </summary>
	/// <returns>The item object.</returns>
	/// <param name="parentObject">Parent object.</param>
	private GameObject CreateItemObject(GameObject parentObject, string keyStr)
	{
		GameObject itemper = null;
		
		if(!mItemDic.ContainsKey(keyStr))
		{
			itemper = new GameObject("item");
			itemper.layer = 8;
			itemper.name = "item";
			
			itemper.transform.parent = parentObject.transform;
			itemper.transform.localPosition = new Vector3(0, 0, 0);
			itemper.transform.localScale = new Vector3(1, 1, 1);
			
			UIGrid ug = itemper.AddComponent<UIGrid>();
			ug.arrangement = UIGrid.Arrangement.Horizontal;
			ug.cellWidth = 105;
			ug.cellHeight = 130;
			ug.maxPerLine = 5;
			ug.pivot = UIWidget.Pivot.Top;
			
			mItemDic.Add(keyStr, itemper);
		}
		else
		{
			itemper = mItemDic[keyStr];
		}
		
		return itemper;
	}

	/// <summary>
	/// 가용 가능한 아이템(작물/광물 + 등급) 데이터를 리스트에 그린다
	/// </summary>
	private void ViewItemList()
	{
		GameObject itemper = CreateItemObject(mListPanel, "item");

		if(this.mDataType == (int)ITEM_TYPE.CORP)
		{
			BindCropItemListData(MonoSingleton<DataInfo>.Instance.getCropDataList().ConvertAll(data => data.no), itemper);
		}
		else if(this.mDataType == (int)ITEM_TYPE.MINERAL)
		{
			BindCropItemListData(MonoSingleton<DataInfo>.Instance.getMineralDataList().ConvertAll(data => data.no), itemper);
		}
	}

	/// <summary>
	/// 작물및 광물 그리드에 데이터를 그린다
	/// </summary>
	/// <param name="itemList">Item list.</param>
	/// <param name="parentObj">Parent object.</param>
	private void BindCropItemListData(List<int> itemList, GameObject parentObj)
	{
		string itemName = string.Empty;
		for(int i = 0; i < itemList.Count; i++)
		{
			//아웃랜드에 해당 아이템(작물)이 있는지 확인
			if(this.CheckCropMineralHarvest(this.mDataType, itemList[i]))
			{
				string itemKeyStr = string.Format(this.mDataType == (int)ITEM_TYPE.CORP ? "crop_{0}_{1}" : "mineral_{0}_{1}", itemList[i], (int)CROP_GRADE.GENERAL);
				GameObject itemObj = null;
				
				if(!mItemListDic.ContainsKey(itemKeyStr))
				{
					itemObj = (GameObject)GameObject.Instantiate(mAllSellItemObject);
					itemObj.name = itemKeyStr;
					
					itemObj.transform.parent = parentObj.transform;
					itemObj.transform.localPosition = new Vector3(0, 0, 0);
					itemObj.transform.localScale = new Vector3(1, 1, 1);
					
					itemObj.GetComponent<ClickEventReceiver>().Reciver = this.gameObject;
					
					itemObj.transform.FindChild("check").GetComponent<ClickEventReceiver>().Reciver = this.gameObject;
					
					mItemListDic.Add(itemKeyStr, itemObj);
				}
				else
				{
					itemObj = mItemListDic[itemKeyStr];
				}
				
				long incomeGold = 0;
				int count = 0;

				UserCropMineralData cropUser = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(this.mDataType, itemList[i], (int)CROP_GRADE.GENERAL);
				
				if(cropUser != null)
				{
					count = cropUser.count;
				}
				
				if(this.mDataType == (int)ITEM_TYPE.CORP)
				{
					CropData data = MonoSingleton<DataManager>.Instance.FindCropData(itemList[i]);			//작물 판매 정보
					itemName = Localization.Get(data.name);
					incomeGold = MonoSingleton<SpaceBase_Event>.Instance.CropSellPriceSum(data.price) * count;
				}
				else
				{
					MineralData data = MonoSingleton<DataManager>.Instance.FindMineralData(itemList[i]);	//광물 판매 정보
					itemName = Localization.Get(data.name);
					incomeGold = MonoSingleton<SpaceBase_Event>.Instance.MineralSellPriceSum(data.sellGold) * count;
				}
				
				itemObj.transform.FindChild("img").GetComponent<UISprite>().spriteName = string.Format("item_{0}_{1}", this.mDataType, itemList[i]);				
				itemObj.transform.FindChild("name_Label").GetComponent<UILabel>().text = itemName;
				
				if(!mFirstLoad)
				{					
					Hashtable ght = new Hashtable();
					ght.Add("gameObj", itemObj);
					ght.Add("no", itemList[i]);
					ght.Add("count", count);
					ght.Add("sellPirce", incomeGold);
					
					mAddGameObjList.Add(itemKeyStr, ght);
					
					this.SumSellItem(true, incomeGold);
					
					if(!mSellItemList.ContainsKey(itemKeyStr))
					{
						mSellItemList.Add(itemKeyStr, ght);
						itemObj.transform.FindChild("check").gameObject.SetActive(true);
					}
					
					mCheckGameObjList.Add(itemKeyStr, true);
				}
				else
				{
					bool flag = mCheckGameObjList[itemKeyStr];
					mAddGameObjList[itemKeyStr]["count"] = count;
					mAddGameObjList[itemKeyStr]["sellPirce"] = incomeGold;
					
					if(flag)
					{
						this.SumSellItem(true, incomeGold);
						if(!mSellItemList.ContainsKey(itemKeyStr))
						{
							Hashtable ght = new Hashtable();
							ght.Add("gameObj", itemObj);
							ght.Add("no", itemList[i]);
							ght.Add("count", count);
							ght.Add("sellPirce", incomeGold);
							
							mSellItemList.Add(itemKeyStr, ght);
						}
						itemObj.transform.FindChild("check").gameObject.SetActive(true);
					}
					else
					{
						itemObj.transform.FindChild("check").gameObject.SetActive(false);
					}
				}
			}
		}
		
		if(!mFirstLoad)
		{
			mFirstLoad = true;
		}
		
		this.CheckAll();
		
		ViewSellInfo();
		
		parentObj.GetComponent<UIGrid>().repositionNow = true;
	}
	
	/// <summary>
	/// 작물/광물 확인
	/// </summary>
	/// <returns><c>true</c>, if mineral harvest was checked, <c>false</c> otherwise.</returns>
	/// <param name="type">Type : 1 작물, 2 광물.</param>
	/// <param name="no">No.</param>
	private bool CheckCropMineralHarvest(int type, int no)
	{
		//광물관련
		if (type == (int)ITEM_TYPE.MINERAL)
		{
			return true;
		}
		
		//작물관련
		List<int> list = MonoSingleton<DataManager>.Instance.GetCropNoList();
		
		for(int i = 0; i < list.Count; i++)
		{
			if(list[i] == no)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// 판매금정보
	/// </summary>
	/// <param name="sumFlag">If set to <c>true</c> sum flag.</param>
	/// <param name="price">Price.</param>
	private void SumSellItem(bool sumFlag, long price)
	{
		if(sumFlag)
		{
			allSellGold += price;
		}
		else
		{
			allSellGold -= price;
		}
	}

	/// <summary>
	/// 획득정보
	/// </summary>
	private void ViewSellInfo()
	{
		mSellBtn.transform.FindChild("gold").FindChild("Label").GetComponent<UILabel>().text = NumberSymbolic.parseNumberSymbol(this.allSellGold.ToString());
	}
}
