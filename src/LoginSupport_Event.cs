/*
 * A login panel. On enable it shows the stored "user_id" as a guest name, or localized text when
 * none is stored, and it shows the game-login button while hiding the Apple one. Each login button
 * starts its sign-in and closes the popup right away, without waiting for the result.
 */
using System;
using UnityEngine;

public class LoginSupport_Event : EventManager {

	public UILabel mGuestLabel;
	public GameObject mGameLoginBtn;
	public GameObject mAppleLoginBtn;

	void OnEnable(){
		string userIDStr = PlayerPrefsManager.getPrefsString ("user_id");
		// An empty stored id means no guest account exists, so the localized text replaces the
		// name.
		if (string.Empty.Equals (userIDStr)) {
			mGuestLabel.text = Localization.Get ("INGAME_SCRIPT_57");
		} else {
			mGuestLabel.text = string.Format ("Guest : {0}", userIDStr);
		}
		mGameLoginBtn.SetActive (true);
		mAppleLoginBtn.SetActive (false);
	}

	public override void OnClick (GameObject gui)
	{
		if ("facebook_login".Equals (gui.name)) {
			// The log text is written only for debugging; the sign-in call below it does the work.
			DebugMode.log ("페이스북 로그인");
			MonoSingleton<LoginManager>.Instance.FacebookLogin ();
			MonoSingleton<IntroMainPopup>.Instance.ClosePopUP (false);
		}else if ("game_login".Equals (gui.name)) {
			DebugMode.log ("구글 로그인");
			SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.Connect ();
			MonoSingleton<IntroMainPopup>.Instance.ClosePopUP (false);
		}else if ("apple_login".Equals (gui.name)) {
			DebugMode.log ("애플 로그인");
			MonoSingleton<LoginManager>.Instance.AppleGameCenterLoginIn ();
			MonoSingleton<IntroMainPopup>.Instance.ClosePopUP (false);
		}
	}
}
