/*
 * Shows the player's letters as rows in a generated grid and grants their rewards. BindLetterData
 * creates or reuses one row per letter, keyed "letter_{no}", and writes "type_count" into a hidden
 * label that OnClick parses later. Claiming one letter or all of them grants through DataManager,
 * logs the grant, and sets the letter's giveFlag to 1 on the server. It then removes both the data
 * entry and its row, and refreshes the intro screen's letter count when that screen is active.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ScottGarland;

public class Letter_Event : EventManager
{
	public GameObject mLetterParent;
	public GameObject mLetter;

	UIGrid mListGrid;

	UserData ud;
	/// <summary>
	/// Container grids keyed by name; only "Letter" is ever requested, so at most one grid exists.
	/// </summary>
	private Dictionary<string, GameObject> mItemDic = new Dictionary<string, GameObject>();
	/// <summary>
	/// Letter rows keyed by their object name "letter_{no}"; rows are reused across rebinds and
	/// destroyed only when claimed.
	/// </summary>
	private Dictionary<string, GameObject> mLetterDataDic = new Dictionary<string, GameObject>();



	void Update ()
	{

	}

	void OnEnable ()
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData ();
		ViewLetterData ();
	}

	public override void OnClick (GameObject gui)
	{
		DebugMode.log (gui.name);
		if ("allGet".Equals (gui.name)) {
			StartCoroutine(AllGetReward());
		}else if ("get".Equals (gui.name)) {
			// The row's name is "letter_{no}", so element 1 after splitting on '_' is the letter
			// number.
			string itemKey = gui.transform.parent.name.Split ('_') [1];
			string rewardToString = gui.transform.parent.FindChild("hidden_Label").GetComponent<UILabel>().text;
			string comment = gui.transform.parent.FindChild ("comment_Label").GetComponent<UILabel> ().text;
			// hidden_Label holds "type_count" as written by BindLetterData, e.g. "2_500" gives
			// type 2 and count 500.
			int type = int.Parse (rewardToString.Split ('_') [0]);
			long count = long.Parse (rewardToString.Split ('_') [1]);
			GetReward (itemKey, type, count, comment);
		}
	}

	void GetReward(string itemKey, int type, long count, string title){
		// Types 1 to 5 grant gold, cash, one of two crop/mineral records, or tickets; any other
		// type grants nothing but is still logged and marked as given.
		switch (type) {
		case 1:
			MonoSingleton<DataManager>.Instance.SetUserGold ((BigInteger)count, false, false);
		break;
		case 2:
			MonoSingleton<DataManager>.Instance.SetUserCash (count);
		break;
		case 3:
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData (1, 1, 2, (int)count, false, false, false);
		break;
		case 4:
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData (2, 1, 2, (int)count, false, false, false);
		break;
		case 5:
			MonoSingleton<DataManager>.Instance.SetTicketData ((int)count);
			break;
		}
		LetterLogData lld = new LetterLogData ();
		lld.userID = ud.userID;
		lld.type = type;
		lld.count = count;
		lld.title = title;
		Singleton<BecomeParseServer>.Instance.SaveLogData (lld);

		// After the server flag is set, the local entry and row are removed and the remaining list
		// is rebound.
		Singleton<BecomeParseServer>.Instance.ChangeData<LetterData>(new LetterData(), itemKey, "giveFlag", 1);
		RemoveItemKey (itemKey);
		ViewLetterData ();
		StartCoroutine (DelayRefreshList ());
	}

	IEnumerator DelayRefreshList(){
		// The intro screen recounts letters half a second later, and only while Intro_Main reports
		// its event as active.
		yield return new WaitForSeconds(0.5f);

		if (Intro_Main.isIntroMainEvent) {
			MonoSingleton<Intro_Main>.Instance.CheckLetterCount ();
		}
	}

	/// <summary>
	/// Claims every listed letter, one per second with the loading overlay shown, so three letters
	/// take about three seconds. Each listed letter must already have a row from BindLetterData, or
	/// the dictionary lookup throws.
	/// </summary>
	IEnumerator AllGetReward(){
		List<LetterData> dataList = MonoSingleton<DataInfo>.Instance.getLetterDataList ();
		for(int i = 0 ; i < dataList.Count ; i++){
			MonoSingleton<StartMain>.Instance.mDataLoad.SetActive (true);
			// Each type is granted as GetReward grants it, then the letter is marked as given and
			// removed.
			if(dataList [i].type == 1) {
				MonoSingleton<DataManager>.Instance.SetUserGold ((BigInteger)dataList [i].count, false, false);
			}else if(dataList [i].type == 2) {
				MonoSingleton<DataManager>.Instance.SetUserCash (dataList [i].count);
			}else if(dataList [i].type == 3) {
				MonoSingleton<DataManager>.Instance.SetUserCropMineralData (1, 1, 2, (int)dataList [i].count, false, false, false);
			}else if(dataList [i].type == 4) {
				MonoSingleton<DataManager>.Instance.SetUserCropMineralData (2, 1, 2, (int)dataList [i].count, false, false, false);
			}else if(dataList [i].type == 5) {
				MonoSingleton<DataManager>.Instance.SetTicketData ((int)dataList [i].count);
			}
			LetterLogData lld = new LetterLogData ();
			lld.userID = ud.userID;
			lld.type = dataList [i].type;
			lld.count = dataList [i].count;
			lld.title = dataList [i].comment;
			Singleton<BecomeParseServer>.Instance.SaveLogData (lld);

			Singleton<BecomeParseServer>.Instance.ChangeData<LetterData>(new LetterData(), dataList[i].no, "giveFlag", 1);

			string objectName = string.Format ("letter_{0}", dataList [i].no);
			GameObject tempDicObj = mLetterDataDic [objectName];
			GameObject.Destroy (tempDicObj);
			mLetterDataDic.Remove (objectName);
			// mListGrid was cached by the first BindLetterData call; repositioning closes the gap
			// left by the destroyed row.
			mListGrid.repositionNow = true;
			yield return new WaitForSeconds (1.0f);
		}
		// The stored list is replaced with an empty one, so the rebind after the frame ends
		// creates no rows.
		dataList = new List<LetterData> ();
		MonoSingleton<DataInfo>.Instance.setLetterDataList(dataList);
		yield return new WaitForEndOfFrame();
		ViewLetterData ();
		MonoSingleton<StartMain>.Instance.mDataLoad.SetActive (false);

		if (Intro_Main.isIntroMainEvent) {
			MonoSingleton<Intro_Main>.Instance.CheckLetterCount ();
		}
	}

	void RemoveItemKey(string itemKey){
		// Letters whose no differs from itemKey are copied to a new list, which replaces the
		// stored one. Matches are also removed from the original list, and i-- revisits the index
		// the removal shifted.
		List<LetterData> itemDataList = MonoSingleton<DataInfo>.Instance.getLetterDataList ();
		List<LetterData> tempDatas = new List<LetterData> ();
		for (int i = 0; i < itemDataList.Count; i++) {
			if (itemKey.Equals (itemDataList [i].no)) {
				itemDataList.Remove (itemDataList [i]);
				i--;
			} else {
				tempDatas.Add (itemDataList [i]);
			}
		}
		MonoSingleton<DataInfo>.Instance.setLetterDataList (tempDatas);



		// The row must be in mLetterDataDic; the indexer throws KeyNotFoundException otherwise.
		string objectName = string.Format ("letter_{0}", itemKey);
		GameObject tempDicObj = mLetterDataDic [objectName];
		GameObject.Destroy (tempDicObj);
		mLetterDataDic.Remove (objectName);
	}

	/// <summary>
	/// Returns the grid for keyStr, creating it only once: a vertical UIGrid with 550 by 145 cells,
	/// top pivot and alphabetic sorting, so rows order by their "letter_{no}" names as strings.
	/// </summary>
	private GameObject CreateItemObject (GameObject parentObject, string keyStr)
	{
		GameObject item = null;
		if (!mItemDic.ContainsKey (keyStr)) {
			item = new GameObject ("item");
			item.name = "item";
			item.transform.parent = parentObject.transform;
			item.transform.localPosition = new Vector3 (0, 0, 0);
			item.transform.localScale = new Vector3 (1, 1, 1);
			UIGrid grid = item.AddComponent<UIGrid> ();
			grid.arrangement = UIGrid.Arrangement.Vertical;
			grid.cellWidth = 550;
			grid.cellHeight = 145;
			grid.pivot = UIWidget.Pivot.Top;
			grid.sorting = UIGrid.Sorting.Alphabetic;
			mItemDic.Add (keyStr, item);
		} else {
			item = mItemDic [keyStr];
		}
		return item;
	}

	private void ViewLetterData ()
	{
		GameObject item = CreateItemObject (mLetterParent, "Letter");
		BindLetterData (MonoSingleton<DataInfo>.Instance.getLetterDataList(), item);
	}

	private void BindLetterData (List<LetterData> itemList, GameObject parentObj)
	{
		for (int i = 0; i < itemList.Count; i++) {

			string itemKey = string.Format ("letter_{0}", itemList[i].no);
			GameObject letter = null;
			// Only letters without a row get a new one; existing rows are relabeled, so repeated
			// binds never duplicate rows.
			if (!mLetterDataDic.ContainsKey (itemKey)) {
				letter = (GameObject)Instantiate (mLetter);
				letter.name = itemKey;
				letter.transform.parent = parentObj.transform;
				letter.transform.localPosition = new Vector3 (0, 0, 0);
				letter.transform.localScale = new Vector3 (1, 1, 1);
				mLetterDataDic.Add (itemKey, letter);
			} else {
				letter = mLetterDataDic [itemKey];
			}
			letter.transform.FindChild ("hidden_Label").GetComponent<UILabel> ().text = string.Format ("{0}_{1}", itemList [i].type, itemList [i].count);

			string resultSpriteName = string.Empty;
			string resultComment = string.Empty;
			// Each known type picks an icon and a color-tagged localized title; an unknown type
			// leaves both empty.
			switch (itemList [i].type) {
			case 1:
				resultSpriteName = "p23_item_icon_5";
				resultComment = string.Format ("[FFFE8AFF]{0}[-]", Localization.Get ("INGAME_SCRIPT_69"));
				break;
			case 2:
				resultSpriteName = "p22_gem4";
				resultComment = string.Format ("[80E6FFFF]{0}[-]", Localization.Get ("INGAME_SCENE_51"));
				break;
			case 3:
				resultSpriteName = "item_4_1";
				resultComment = string.Format ("[64F112FF]{0}[-]", Localization.Get("INGAME_SCRIPT_109"));
				break;
			case 4:
				resultSpriteName = "item_3_1";
				resultComment = string.Format ("[C06BFFFF]{0}[-]", Localization.Get("INGAME_SCRIPT_110"));
				break;
			case 5:
				resultSpriteName = "p03_icon_ticket";
				resultComment = string.Format ("[8DE5F3FF]{0}[-]", Localization.Get("INGAME_SCRIPT_111"));
				break;
			}
			letter.transform.FindChild ("icon").FindChild ("img").GetComponent<UISprite> ().spriteName = resultSpriteName;
			letter.transform.FindChild ("icon").FindChild ("img").GetComponent<UISprite> ().MakePixelPerfect ();
			// The colored localized text is used as a format string with the count as its
			// argument.
			letter.transform.FindChild ("title_Label").GetComponent<UILabel>().text = string.Format (resultComment, itemList [i].count);
			letter.transform.FindChild ("comment_Label").GetComponent<UILabel> ().text = itemList [i].comment;
			// expireDate must be parseable by DateTime.Parse; it is shown as yyyy.MM.dd after a
			// localized label.
			letter.transform.FindChild ("date_Label").GetComponent<UILabel> ().text = string.Format ("{0} : ~{1}", Localization.Get ("INGAME_SCENE_56"), DateTime.Parse (itemList [i].expireDate).ToString ("yyyy.MM.dd"));
			// Routes clicks on the row's "get" button to this component's OnClick.
			letter.transform.FindChild ("get").GetComponent<ClickEventReceiver> ().Reciver = gameObject;
		}
		// The grid is laid out again after binding, and the first bound grid is kept as mListGrid
		// for AllGetReward.
		if (parentObj != null) {
			parentObj.GetComponent<UIGrid>().repositionNow = true;
		}
		if (mListGrid == null) {
			mListGrid = parentObj.GetComponent<UIGrid> ();
		}

	}


}
