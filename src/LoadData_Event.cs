/*
 * Resolves a choice between two copies of the player's data. SetTableData must first supply a
 * Hashtable holding "ud" (a UserData) and "loginType". "toclient" applies the table's user data on
 * the intro scene. "toserver" loads data for the table's user id, stores the login type, saves and
 * closes the popup.
 */
using UnityEngine;
using System.Collections;

public class LoadData_Event : EventManager {

	private Hashtable mLoadDataTable;

	public override void OnClick (GameObject gui)
	{
		DebugMode.log (gui.name);
		if ("toclient".Equals (gui.name)) {
			StartCoroutine (ToClient ());
		} else if ("toserver".Equals (gui.name)) {
			StartCoroutine (ToServer ());
		}
	}

	IEnumerator ToClient(){
		MonoSingleton<StartMain>.Instance.mDataLoad.SetActive (true);
		UserData ud = mLoadDataTable ["ud"] as UserData;
		string loginType = (string)mLoadDataTable ["loginType"];
		// A real-time wait, unaffected by Time.timeScale; the loading overlay stays on when
		// SetAllUserData starts as a new coroutine.
		yield return new WaitForSecondsRealtime(3f);
		StartCoroutine (BCSceneManager.Instance.CurrentScene().scene.GetComponent<Intro_Main>().SetAllUserData (ud, loginType, true));
	}

	/// <summary>
	/// Takes the signed-in account's user id, loads the stored user data, saves the login type on
	/// the intro scene, then saves and closes the popup.
	/// </summary>
	IEnumerator ToServer(){
		MonoSingleton<StartMain>.Instance.mDataLoad.SetActive (true);

		MonoSingleton<DataManager>.Instance.SetUserId ((mLoadDataTable ["ud"] as UserData).userID);
		MonoSingleton<DataManager>.Instance.LoadUserData ();
		yield return new WaitForSecondsRealtime(3f);
		string loginType = (string)mLoadDataTable ["loginType"];

		// The login type is saved only when the current scene is the intro scene.
		if ("scene_intro_main".Equals (BCSceneManager.Instance.CurrentScene ().name)) {
			BCSceneManager.Instance.CurrentScene ().scene.GetComponent<Intro_Main>().saveLoginData (loginType);
		}
		yield return new WaitForSecondsRealtime(1f);
		MonoSingleton<DataManager>.Instance.SaveData ();
		MonoSingleton<StartMain>.Instance.mDataLoad.SetActive (false);
		MonoSingleton<IntroMainPopup>.Instance.ClosePopUP (false);
	}


	public void SetTableData(Hashtable table){
		mLoadDataTable = table;
	}
}
