/*
 * Runs a gear-lab screen that lists farm gears, explore gears and the space machines the user does
 * not own yet, and lets the user level up gears and buy machines. OnEnable loads the user data and
 * builds all three lists. OnClick then picks the action from the clicked object's name, and some
 * actions read numbers back out of names that the bind methods wrote. The tab selection
 * (mGearType) and the picked gear (mGearNo) are shared between the click handler, GearLevelUp and
 * ViewTopInfo. List items are cached in dictionaries keyed by object name, so rebinding updates
 * existing objects; the machine list is torn down and rebuilt after each purchase.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook;

public class GearLab_Event : EventManager {	
	public GameObject mTop;
	public GameObject mMakeBtn;
	public GameObject mFarmGearListPanel;
	public GameObject mExploreGearListPanel;
	public GameObject mSpaceMachineListPanel;
	public GameObject mWorkerMachine;
	
	public GameObject mGearLabItem;
	public GameObject mRareItem;
	
	/// <summary>
	/// Cached user data; OnEnable must set it before croplList, mineralList and ViewMachineData
	/// read from it.
	/// </summary>
	private UserData				 ud;		
	private List<GearInfoData>  farmGearInfoDataList;
	private List<GearInfoData>  exploreGearInfoDataList;
	/// <summary>
	/// Point at the user's crop and mineral lists; FindKeepUserItemCount scans them directly.
	/// </summary>
	private IList<UserCropMineralData> croplList;
	private IList<UserCropMineralData> mineralList;
		
	/// <summary>
	/// Gear number taken from the last clicked gear item; GearLevelUp and ViewTopInfo use it
	/// together with mGearType.
	/// </summary>
	private int mGearNo;
	/// <summary>
	/// 1 means the farm tab and 2 the explore tab; it picks which gear table the lookups and
	/// RefreshGearData use, and Tab3 leaves it unchanged.
	/// </summary>
	private int mGearType 				= 1;
	
	/// <summary>
	/// One grid container per list, keyed "FarmGear", "ExploreGear" or "Machine"; removing a key
	/// makes CreateItemObject build a fresh grid.
	/// </summary>
	private Dictionary<string, GameObject> mItemDic		    = new Dictionary<string, GameObject>();
	/// <summary>
	/// Item objects keyed by their own names, so rebinding reuses them instead of instantiating
	/// duplicates.
	/// </summary>
	private Dictionary<string, GameObject> mFarmGearDic 	= new Dictionary<string, GameObject>();
	private Dictionary<string, GameObject> mExploreGearDic 	= new Dictionary<string, GameObject>();
	private Dictionary<string, GameObject> mMachineDic 		= new Dictionary<string, GameObject>();
	
	/// <summary>
	/// The gear lists must be fetched before the View calls, because BindViewData iterates them.
	/// The caches persist across re-enables, so the existing objects are refreshed rather than
	/// duplicated.
	/// </summary>
	void OnEnable () {
		ud = MonoSingleton<DataInfo>.Instance.getUserData();
	
		ViewRareCount();
	
		farmGearInfoDataList 		= MonoSingleton<DataInfo>.Instance.getFarmGearInfoDataList();
		exploreGearInfoDataList 	= MonoSingleton<DataInfo>.Instance.getExploreGearInfoDataList();
		croplList					= ud.cropList;
		mineralList 				= ud.mineralList;
		
		mTop.SetActive(false);
		ViewFarmGearData();
		ViewExploreGearData();
		ViewMachineData();
	}
	
	public override void OnClick( GameObject gui )
	{
		DebugMode.log(gui.name);
		// A tab only hides the detail panel when it actually changes the gear type, so a stale
		// panel from the other type is never left showing. Tab3 always hides it.
		if ( "Tab1".Equals(gui.name) || "Tab2".Equals(gui.name) || "Tab3".Equals(gui.name) ) {
				
			if ( "Tab1".Equals(gui.name) ) {
	            if ( mGearType != 1 ) {
					mTop.SetActive(false);
				}
				mGearType = 1;
	        }
	        else if ( "Tab2".Equals(gui.name) ) {
	            if ( mGearType != 2 ) {
					mTop.SetActive(false);
				}
				mGearType = 2;
	        }
			else if ( "Tab3".Equals(gui.name) ) {
				mTop.SetActive(false);
			}
			
	    }
	    else if ( "close".Equals(gui.name) ) {	        
	        MonoSingleton<MenuBar>.Instance.CloseStore();	        
		}
		else if ( gui.name.IndexOf("gear_lab_item_") >= 0) {
			// Names come from BindViewData as "gear_lab_item_{type}_{no}". For example,
			// "gear_lab_item_1_7" splits into gear, lab, item, 1, 7, so index 4 gives gear 7. The
			// type in index 3 is ignored in favour of the current tab.
			string[] arrName 	= gui.name.Split('_');
			mGearNo 			= int.Parse(arrName[4]);
			ViewTopInfo(mGearNo);	
		}
		else if ( "make".Equals(gui.name) ) {
			GearLevelUp();
		}
		else if ( "shortage".Equals(gui.name) ) {
			MonoSingleton<InGamePopup>.Instance.OpenPopUP("ShortageMaterial", null, null, null, false);			
		}	
		else if ( "buy_material".Equals(gui.name) ) {	
			// The button's parent is named "machine_{workeType}_{no}" by BindMachineData. For
			// example, "machine_2_5" gives type 2 and number 5, and note that BuyMechine takes the
			// number before the type.
			int machineType = int.Parse(gui.transform.parent.name.Split('_')[1]);
			int machineNo = int.Parse(gui.transform.parent.name.Split('_')[2]);
			BuyMechine(1, machineNo, machineType);			
		}
		else if ( "buy_cash".Equals(gui.name) ) {	
			int machineType = int.Parse(gui.transform.parent.name.Split('_')[1]);
			int machineNo = int.Parse(gui.transform.parent.name.Split('_')[2]);
			BuyMechine(2, machineNo, machineType);			
		}
	}
	
	/// <summary>
	/// Shows the user's held count of item 1 from the crop (1) and mineral (2) tables in mRareItem.
	/// A missing record shows 0, and N0 adds group separators, so 12345 shows as "12,345" in an
	/// English culture.
	/// </summary>
	private void ViewRareCount () {
		UserCropMineralData crop 			= MonoSingleton<DataManager>.Instance.FindUserCropMineralData(1, 1, 2);
		UserCropMineralData mineral 		= MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, 1, 2);
		
		int cropCount = 0;
		if ( crop != null ) {
			cropCount = crop.count;
		}
		
		int mineralCount = 0;
		if ( mineral != null ) {
			mineralCount = mineral.count;
		}
		
  		mRareItem.transform.FindChild("crop").FindChild("count_Label").GetComponent<UILabel>().text = cropCount.ToString("N0");			
		mRareItem.transform.FindChild("mineral").FindChild("count_Label").GetComponent<UILabel>().text = mineralCount.ToString("N0");			
	}
	
	/// <summary>
	/// Levels up the selected gear by one, or creates it at level 1 if the user does not own it.
	/// When no data exists for the target level, nothing happens and no material is taken.
	/// </summary>
	private void GearLevelUp () {
		UserGearLevelData gearData = MonoSingleton<DataManager>.Instance.FindUserGearData(mGearType, mGearNo);		
		int gearLevel = 1;
		if ( gearData != null ) {
			 gearLevel = gearData.level + 1;
		}
		GearData gearLevelData = MonoSingleton<DataManager>.Instance.FindGearData(mGearType, mGearNo, gearLevel);
				
		if ( gearLevelData != null ) {
			UserCropMineralData  dataCropMineral = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(mGearType, gearLevelData.materialNo, 2);
			int keepCount = 0;
			if ( dataCropMineral != null ){
				keepCount = dataCropMineral.count;
			}
		
			// The cost is the level's material count passed through SumStudyMineralBySkill. The
			// same call is repeated for the deduction, so the check and the charge use the same
			// figure.
			if ( keepCount < MonoSingleton<DataManager>.Instance.SumStudyMineralBySkill(gearLevelData.materialCount) ) {
				MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
				return;
			}
			
			// Deducting first, then recording the level, then refreshing keeps the labels
			// consistent. ViewTopInfo now shows the following level's cost, or hides the panel
			// when there is none.
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(mGearType, gearLevelData.materialNo, 2, -(int)MonoSingleton<DataManager>.Instance.SumStudyMineralBySkill(gearLevelData.materialCount), false, false, false);
			ViewRareCount();
					
			MonoSingleton<DataManager>.Instance.SetUserGearLevelUp(mGearType, mGearNo);			
			ViewTopInfo(mGearNo);	
			RefreshGearData();
		}	
	}
	
	/// <summary>
	/// buyType 1 pays with the machine's crop or mineral material and buyType 2 pays with cash. In
	/// either case, a shortfall plays the failure effect and returns before anything is charged or
	/// granted.
	/// </summary>
	private void BuyMechine ( int buyType, int machineNo, int machineType ) {
		SpaceMachineData spaceMachineData = MonoSingleton<DataManager>.Instance.FindSpaceMachineData(machineNo, machineType);
		if ( buyType == 1 ) {
			UserCropMineralData  mineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(spaceMachineData.materialType, spaceMachineData.materialNo, 2);
			int keepCount = 0;
			if ( mineralData != null ){
				keepCount = mineralData.count;	
			}		
			
			if ( keepCount < spaceMachineData.materialCount ) {
				MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
				return;
			}
					
			// The amount is passed as a negative delta. For example, holding 120 with a cost of 50
			// leaves 70.
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(spaceMachineData.materialType, spaceMachineData.materialNo, 2, -spaceMachineData.materialCount, false, false, false);
			ViewRareCount();	
		}
		else if ( buyType == 2 ) {
			if ( ud.userCash < spaceMachineData.cashPrice ) {
				MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
				return;
			}
			
			MonoSingleton<DataManager>.Instance.SetUserCash(-spaceMachineData.cashPrice);	
			
			// The menu bar's gold and cash display is refreshed only while
			// InGame_Event.isInGameEvent is set.
			if ( InGame_Event.isInGameEvent ) {
				MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
			}
		}
		
		// The machine is added to the farm or explore owned list according to its workeType. The
		// rebuild then filters it out of the shop list through ViewMachineData.
		if ( spaceMachineData.workeType == 1 ) {			
			MonoSingleton<DataManager>.Instance.SetUserSpaceMachineData(1, machineNo);			
		}
		else if ( spaceMachineData.workeType == 2 ) {
			MonoSingleton<DataManager>.Instance.SetUserSpaceMachineData(2, machineNo);			
		}
		
		StartCoroutine(RefreshMachineData());
	}
	
	/// <summary>
	/// Rebinds only the list of the current tab, which is the only one a level-up on that tab can
	/// change.
	/// </summary>
	private void RefreshGearData (  ) {
		if ( mGearType == 1 ) {
			ViewFarmGearData();
		}
		else if ( mGearType == 2 ) {
			ViewExploreGearData();
		}
	}
	
	/// <summary>
	/// Destroying the grid and clearing both cache entries forces CreateItemObject and
	/// BindMachineData to build everything anew, so bought machines do not linger. Destroy takes
	/// effect later in the frame, so the rebuild waits until the frame ends.
	/// </summary>
	private IEnumerator RefreshMachineData (  ) {		
		Destroy(mSpaceMachineListPanel.transform.FindChild("item").gameObject);
		mItemDic.Remove("Machine");
		mMachineDic.Clear();		
		
		yield return new WaitForEndOfFrame();
		
		ViewMachineData();
	}
	
	/// <summary>
	/// Fills the top panel with the cost of taking the gear to its next level, or level 1 if it is
	/// not owned. The button text also switches between the two localized strings depending on
	/// ownership.
	/// </summary>
	private void ViewTopInfo ( int gearNo ) {		
		GearInfoData gearInfo 		= MonoSingleton<DataManager>.Instance.FindGearInfoData(mGearType, gearNo);				
		UserGearLevelData gearData 	= MonoSingleton<DataManager>.Instance.FindUserGearData(mGearType, gearNo);
		int gearLevel 				= 1;
		string btnStr				= Localization.Get("INGAME_SCRIPT_33");
		if ( gearData != null ) {
			gearLevel 	= gearData.level + 1;
			btnStr 		= Localization.Get("INGAME_SCRIPT_34");
		}
		mMakeBtn.transform.FindChild("Label").GetComponent<UILabel>().text = btnStr;
		GearData gearLevelData = MonoSingleton<DataManager>.Instance.FindGearData(mGearType, gearNo, gearLevel);
		
		if ( gearLevelData != null ) {
			RareCropMineralData dataRareCropMineral = MonoSingleton<DataManager>.Instance.FindRareCropMineralData(mGearType, gearLevelData.materialNo);			
			
			mTop.transform.FindChild("title_Label").GetComponent<UILabel>().text 		= string.Format(Localization.Get("INGAME_SCRIPT_35"), Localization.Get(gearInfo.name));
			mTop.transform.FindChild("icon").FindChild("img").GetComponent<UISprite>().spriteName = string.Format("special_item_{0}_{1}", mGearType, gearLevelData.materialNo);
			mTop.transform.FindChild("name_Label").GetComponent<UILabel>().text			= Localization.Get(dataRareCropMineral.name);
						
			// Reads the held count from the cached user lists rather than through DataManager as
			// GearLevelUp does.
			int keepCount = FindKeepUserItemCount(mGearType, gearLevelData.materialNo);		

			string keepColor = string.Empty;
			// The count, the slash and the needed amount share one NGUI colour tag, using one
			// colour when the held count covers the cost and another when it does not. For
			// example, holding 30 against a cost of 50 shows "30/50" in the shortage colour.
			if ( keepCount >= MonoSingleton<DataManager>.Instance.SumStudyMineralBySkill(gearLevelData.materialCount) ) {
				keepColor = "5DAEF2FF";
			} else {
				keepColor = "DF4343FF"; 
			}
			
			mTop.transform.FindChild("value_count_Label").GetComponent<UILabel>().text 	= string.Format("[{0}]{1}[-]", keepColor, keepCount.ToString("N0"));		
			mTop.transform.FindChild("Label").GetComponent<UILabel>().text 				= string.Format("[{0}]/[-]", keepColor);								
			mTop.transform.FindChild("need_count_Label").GetComponent<UILabel>().text 	= string.Format("[{0}]{1}[-]", keepColor, MonoSingleton<DataManager>.Instance.SumStudyMineralBySkill(gearLevelData.materialCount).ToString("N0"));								
			mTop.SetActive(true);
		} else {
			mTop.SetActive(false);
		}		
	}
	
	/// <summary>
	/// Returns the count of the first entry with the given number and type 2 in the crop list
	/// (dataType 1) or the mineral list (dataType 2). It returns 0 when nothing matches or when
	/// dataType is anything else.
	/// </summary>
	private int FindKeepUserItemCount ( int dataType, int itemNo ) {
		int keepCount = 0;
		if ( dataType == 1 ) {
			for ( int i = 0; i < croplList.Count; ++i ) {
				if ( croplList[i].no == itemNo && croplList[i].type == 2 ){
					keepCount = croplList[i].count;
					break;
				}						
			} 			
		}
		else if ( dataType == 2 ) {			
			for ( int i = 0; i < mineralList.Count; ++i ) {
				if ( mineralList[i].no == itemNo && mineralList[i].type == 2 ){
					keepCount = mineralList[i].count;
					break;
				}						
			}			
		}	
		return keepCount;
	}
	
	/// <summary>
	/// Lazily creates a vertical UIGrid 690 wide under the panel, with the given row height, and
	/// caches it. Later calls with the same key return the same object.
	/// </summary>
	private GameObject CreateItemObject ( GameObject parentObject, float cellHeight, string keyStr ) {
		GameObject obj = null;
		
		if ( !mItemDic.ContainsKey(keyStr) ) {
			obj 			= new GameObject("item");			
			obj.name 		= "item";
			obj.transform.parent = parentObject.transform;
			obj.transform.localPosition = new Vector3(0, 0, 0);
			obj.transform.localScale = new Vector3(1, 1, 1);		
			
			UIGrid grid 			= obj.AddComponent<UIGrid>();			
			grid.arrangement 		= UIGrid.Arrangement.Vertical;
			grid.cellWidth 			= 690f;
			grid.cellHeight 		= cellHeight;
			grid.pivot 				= UIWidget.Pivot.Top;
			// The machine grid orders its rows with compare2 instead of by name.
			if ( "Machine".Equals(keyStr) ) {  
				grid.sorting 		= UIGrid.Sorting.Custom;
				grid.onCustomSort 	= (Comparison<Transform>)compare2;
			}			
			
			mItemDic.Add(keyStr, obj);
		}
		else {
			obj = mItemDic[keyStr];
		}
		
		return obj;
	}
	
	private void ViewFarmGearData () {
		// Gear rows are 150 high.
		GameObject parentObj = CreateItemObject(mFarmGearListPanel, 150, "FarmGear");
		BindViewData(farmGearInfoDataList, parentObj, 1);
	}
	
	private void ViewExploreGearData () {
		GameObject parentObj = CreateItemObject(mExploreGearListPanel, 150, "ExploreGear");
		BindViewData(exploreGearInfoDataList, parentObj, 2);
	}
	
	/// <summary>
	/// The key doubles as the object name that OnClick parses back into a gear number, so the two
	/// formats must stay in step.
	/// </summary>
	private void BindViewData ( List<GearInfoData> itemList, GameObject parentObj, int gearType ) {		
		for ( int i = 0; i < itemList.Count; ++i ) {
			string keyStr = string.Format("gear_lab_item_{0}_{1}", gearType, itemList[i].no);
	
			GameObject gearObj = null;
			if ( gearType == 1 ) {			
				if ( !mFarmGearDic.ContainsKey(keyStr) ) {
					gearObj 		= UnityEngine.Object.Instantiate(mGearLabItem) as GameObject;
					gearObj.name 	= keyStr;
					gearObj.transform.parent = parentObj.transform;
					gearObj.transform.localPosition = new Vector3(0, 0, 0);
					gearObj.transform.localScale = new Vector3(1, 1, 1);
					mFarmGearDic.Add(keyStr, gearObj);
				}
				else {
					gearObj = mFarmGearDic[keyStr];
				}			
			}
			else if ( gearType == 2 ) {			
				if ( !mExploreGearDic.ContainsKey(keyStr) ) {
					gearObj 		= UnityEngine.Object.Instantiate(mGearLabItem) as GameObject;			
					gearObj.name 	= keyStr;
					gearObj.transform.parent = parentObj.transform;
					gearObj.transform.localPosition = new Vector3(0, 0, 0);
					gearObj.transform.localScale = new Vector3(1, 1, 1);
					mExploreGearDic.Add(keyStr, gearObj);
				}
				else {
					gearObj = mExploreGearDic[keyStr];
				}	
			}				
			 
			// An unowned gear is shown with its level-1 stats. An owned gear shows its current
			// level and turns on its "have" marker.
			UserGearLevelData userData 	= MonoSingleton<DataManager>.Instance.FindUserGearData(gearType, itemList[i].no);
			int gearLevel 				= 1;
			if ( userData != null ) {
				gearLevel = userData.level;
				gearObj.transform.FindChild("have").gameObject.SetActive(true);
			}					
			
			GearData dataGear 			= MonoSingleton<DataManager>.Instance.FindGearData(gearType, itemList[i].no, gearLevel);
			string abilityValue 		= string.Empty;
			// Ability type 5 is shown as the raw value and every other type is multiplied by 100;
			// for example, 0.15 becomes "15". The Strings tables are indexed from abilityType 1.
			if ( dataGear.abilityType == 5 ) {
				float tmpValue = dataGear.abilityValue;
				abilityValue = tmpValue.ToString();
			} else {
				abilityValue = (dataGear.abilityValue * 100f).ToString();
			}
			string strInfo = string.Empty;
			if ( gearType == 1 ) {
				strInfo = string.Format(Localization.Get(Strings.FARM_GEAR_INFO[dataGear.abilityType - 1]), abilityValue);
			} else if ( gearType == 2 ) {
				strInfo = string.Format(Localization.Get(Strings.EXPLORE_GEAR_INFO[dataGear.abilityType - 1]), abilityValue);
			}
			
			gearObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = string.Format("eq{0}_{1}", gearType, itemList[i].no);
			gearObj.transform.FindChild("name_Label").GetComponent<UILabel>().text = Localization.Get(itemList[i].name);
			gearObj.transform.FindChild("level_Label").GetComponent<UILabel>().text = string.Format("Lv. {0}", gearLevel);
			gearObj.transform.FindChild("info_Label").GetComponent<UILabel>().text =  strInfo;		
			// Routes clicks on the item back to this object's OnClick.
			gearObj.GetComponent<ClickEventReceiver>().Reciver = gameObject;			
		}
	}
	
	private void ViewMachineData () {		
		// Builds the shop list as every space machine minus those already in the user's farm or
		// explore lists, matched on both number and workeType.
		List<SpaceMachineData> tmpList = MonoSingleton<DataInfo>.Instance.getSpaceMachineDataList();	
		List<SpaceMachineData> tmpList2 = new List<SpaceMachineData>();
		
		//판매, 구매중인 아템 제거 준비 						
		for ( int i = 0; i < tmpList.Count; ++i ) {	
			for ( int j = 0; j < ud.farmSpaceMachineList.Count; ++j ) {
				if ( tmpList[i].no == ud.farmSpaceMachineList[j].no  && tmpList[i].workeType == 1 ) {
					tmpList2.Add(tmpList[i]);
				}
			}
			
			for ( int j = 0; j < ud.exploreSpaceMachineList.Count; ++j ) {
				if ( tmpList[i].no == ud.exploreSpaceMachineList[j].no && tmpList[i].workeType == 2 ) {
					tmpList2.Add(tmpList[i]);
				}
			}			
		}
				
		// The array copy is shallow, so the new list holds the same elements as tmpList2. Except
		// can therefore match them, and its result also contains no duplicates.
		SpaceMachineData[] tmpArray = tmpList.ToArray();
		var tmpArray2 = (SpaceMachineData[])tmpArray.Clone();
		List<SpaceMachineData> tmpSpaceMachineList =  ((IEnumerable<SpaceMachineData>)tmpArray2).ToList();
		
		//구매해야 하는 아템만 보여줌
		List<SpaceMachineData> resultList = ((IEnumerable<SpaceMachineData>)tmpSpaceMachineList).Except(tmpList2).ToList();
		// Machine rows are 285 high.
		GameObject parentObj = CreateItemObject(mSpaceMachineListPanel, 285, "Machine");
		BindMachineData(resultList, parentObj);	
	}
	
	private void BindMachineData ( List<SpaceMachineData> itemList, GameObject parentObj ) {		
		for ( int i = 0; i < itemList.Count; ++i ) {
			// This name is what the buy buttons' parent name is parsed from in OnClick.
			string keyStr = string.Format("machine_{0}_{1}", itemList[i].workeType, itemList[i].no);
	
			GameObject mechineObj = null;
			if ( !mMachineDic.ContainsKey(keyStr) ) {
				mechineObj 			= UnityEngine.Object.Instantiate(mWorkerMachine) as GameObject;			
				mechineObj.name 	= keyStr;
				mechineObj.transform.parent = parentObj.transform;
				mechineObj.transform.localPosition = new Vector3(0, 0, 0);
				mechineObj.transform.localScale = new Vector3(1, 1, 1);
				mMachineDic.Add(keyStr, mechineObj);
			}
			else {
				mechineObj = mMachineDic[keyStr];
			}		
							
			mechineObj.transform.FindChild("star").GetComponent<UISprite>().spriteName = "p23_1_icon_star_8"; 
			mechineObj.transform.FindChild("star").GetComponent<UISprite>().MakePixelPerfect(); 
			string filpImg 				= string.Empty;
			string symbolImg 			= string.Empty; 
			if ( itemList[i].workeType == 1 ) {
				// The image tables are indexed from machine number 1.
				filpImg 				= ImgDatas.FARM_SPACE_MACHINE_IMG[itemList[i].no - 1];
				symbolImg 				= "24_4_bg_package_img_icon1";
			}
			else if ( itemList[i].workeType == 2 ) {
				filpImg 				= ImgDatas.EXPLORE_SPACE_MACHINE_IMG[itemList[i].no - 1];
				symbolImg 				= "24_4_bg_package_img_icon2";
			}
			mechineObj.transform.FindChild("character").FindChild("symbol").GetComponent<UISprite>().spriteName = symbolImg;
			mechineObj.transform.FindChild("character").FindChild("icon").GetComponent<UISprite>().spriteName = filpImg;
			mechineObj.transform.FindChild("character").FindChild("icon").GetComponent<UISprite>().MakePixelPerfect(); 
			// MakePixelPerfect resets the icon to its native sprite size, so the 0.6 scale has to
			// come after it.
			mechineObj.transform.FindChild("character").FindChild("icon").transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
			
			mechineObj.transform.FindChild("name_Label").GetComponent<UILabel>().text = Localization.Get(itemList[i].name);
			FarmerData tmpAlienData;
			ExplorerData tmpExplorerData;
			if ( itemList[i].workeType == 1 ) {
				tmpAlienData 	= MonoSingleton<DataManager>.Instance.FindFarmerAlienData(itemList[i].no);		
				mechineObj.transform.FindChild("farmer_info").FindChild("value1_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}", tmpAlienData.minProduce, tmpAlienData.maxProduce);
				mechineObj.transform.FindChild("farmer_info").FindChild("value2_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}{2}", tmpAlienData.minAutoAcquire, tmpAlienData.maxAutoAcquire, Localization.Get("INGAME_SCRIPT_10"));
				// The critical rate is shown as a percentage; for example, 0.05 becomes "5%".
				mechineObj.transform.FindChild("farmer_info").FindChild("value3_Label").GetComponent<UILabel>().text = string.Format("{0}%",(tmpAlienData.critical * 100f));
				mechineObj.transform.FindChild("farmer_info").FindChild("value4_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCRIPT_104"), tmpAlienData.rareRate);
				mechineObj.transform.FindChild("farmer_info").gameObject.SetActive(true);
				mechineObj.transform.FindChild("explorer_info").gameObject.SetActive(false);				
			}
			else if ( itemList[i].workeType == 2 ) {
				tmpExplorerData = MonoSingleton<DataManager>.Instance.FindExplorerAlienData(itemList[i].no);
				mechineObj.transform.FindChild("explorer_info").FindChild("value1_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}", tmpExplorerData.minCollect, tmpExplorerData.maxCollect);
				mechineObj.transform.FindChild("explorer_info").FindChild("value2_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}{2}", tmpExplorerData.minCollectSpeed, tmpExplorerData.maxCollectSpeed, Localization.Get("INGAME_SCRIPT_10"));;
				mechineObj.transform.FindChild("explorer_info").FindChild("value3_Label").GetComponent<UILabel>().text = tmpExplorerData.collectCount.ToString("N0");
				mechineObj.transform.FindChild("explorer_info").FindChild("value4_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCRIPT_105"), tmpExplorerData.rareRate);
				mechineObj.transform.FindChild("farmer_info").gameObject.SetActive(false);
				mechineObj.transform.FindChild("explorer_info").gameObject.SetActive(true);				
			}
			 
			string tmpColor = string.Empty;	
			string btnImg	= string.Empty;
			// The material type picks both the button sprite and the NGUI colour tag wrapped
			// around the cost.
			if ( itemList[i].materialType == 1 ) {
				btnImg = "btn_leaf";
				tmpColor = "[9BFF47]{0}[-]";	
			}
			else if ( itemList[i].materialType == 2 ) {
				btnImg = "btn_v";
				tmpColor = "[BF47FF]{0}[-]";	
			}
			 
			mechineObj.transform.FindChild("buy_material").GetComponent<UISprite>().spriteName = btnImg;
			mechineObj.transform.FindChild("buy_material").FindChild("icon").GetComponent<UISprite>().spriteName = string.Format("special_item_{0}_{1}", itemList[i].materialType, itemList[i].materialNo);
			mechineObj.transform.FindChild("buy_material").FindChild("Label").GetComponent<UILabel>().text = string.Format(tmpColor, itemList[i].materialCount.ToString("N0"));			
			mechineObj.transform.FindChild("buy_material").GetComponent<ClickEventReceiver>().Reciver = gameObject;						
			// The sort key is the material cost, not the cash price, so compare2 orders machines
			// by material count.
			mechineObj.GetComponent<ShopWorker_Sorting_Data>().SetData(itemList[i].workeType, itemList[i].materialCount);
		}
		
		if ( parentObj != null ) {
			// Tells the grid to lay out, and so re-sort, its children on its next update.
			parentObj.GetComponent<UIGrid>().repositionNow = true;		
		}
	}

	/// <summary>
	/// Orders machine rows by ascending mPrice, then by ascending mType. For example, price 10
	/// comes before price 20, and at an equal price of 10, type 1 comes before type 2. A null
	/// transform compares equal to anything.
	/// </summary>
	public int compare2(Transform t1,Transform t2)
	{
		if(t1!=null&&t2!=null)
		{
			ShopWorker_Sorting_Data dt1=t1.GetComponent<ShopWorker_Sorting_Data>();
			ShopWorker_Sorting_Data dt2=t2.GetComponent<ShopWorker_Sorting_Data>();
			if(dt1.mPrice>dt2.mPrice)return 1;
			else if(dt1.mPrice<dt2.mPrice)return -1;
			else if(dt1.mType>dt2.mType)return 1;			
			else if(dt1.mType<dt2.mType)return -1;			
			return 0;
		} else return 0;
	}
}
