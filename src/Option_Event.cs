/*
 * A settings panel with one toggle bound to StartMain.mEventFlag, saved under the "total_event"
 * preference on each click.
 */
using System;
using UnityEngine;

public class Option_Event : EventManager {

	public GameObject mCheck;
	void OnEnable(){
		// The toggle shows checked when the flag is false, so it displays the inverse of
		// mEventFlag.
		if (!StartMain.mEventFlag) {
			mCheck.GetComponent<UIToggle> ().value = true;
		} else {
			mCheck.GetComponent<UIToggle> ().value = false;
		}
	}

	public override void OnClick (GameObject gui){
		DebugMode.log (gui.name);
		if ("check".Equals (gui.name)) {
			CheckAllEventFlag (gui);
		}
	}

	void CheckAllEventFlag(GameObject checkBtn){
		// Reads which of the button's "on" and "off" children is visible: "on" clears the flag and
		// "off" sets it. If neither is visible, the flag is unchanged but saved again.
		if (checkBtn.transform.FindChild ("on").gameObject.activeSelf) {
			StartMain.mEventFlag = false;
		} else if (checkBtn.transform.FindChild ("off").gameObject.activeSelf) {
			StartMain.mEventFlag = true;
		}
		PlayerPrefsManager.setPrefsBoolean ("total_event", StartMain.mEventFlag);
		Debug.Log (StartMain.mEventFlag);
	}

}
