/*
 * On a click of the object named "yes", resets four static flags, hides the data-load object,
 * restores back-key handling and closes the main popup.
 */
using UnityEngine;

public class ReStart_Event : EventManager {

	public override void OnClick(GameObject gui) {
		if ("yes".Equals(gui.name))
		{
			GoMain();
		}
	}

	private void GoMain() {
		InGame_Event.isAbsenceCheckFlag = false;
		InGame_Event.mGlobalFeverStartFlag = false;
		CharacterInfo_Event.mCharacterMoveFlag = false;
		MenuBar.mClickFlag = false;

		MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(false);
		BCSceneManager.Instance.SetBackKeyAction();
		MonoSingleton<MainPopup>.Instance.ClosePopUP();
	}
}
