/*
 * On enable, shows the stored "user_id" with a prefix naming the current login type: Facebook,
 * Google Play Games or Game Center. Any other login type leaves the label empty.
 */
using UnityEngine;

public class LoginInfo_Event : MonoBehaviour {

	public UILabel mSocialLabel;

	void OnEnable(){
		string userIDStr = PlayerPrefsManager.getPrefsString ("user_id");

		string loginStr = string.Empty;
		switch (MonoSingleton<DataManager>.Instance.mLoginType) {
		case DataManager.LoginType.FACEBOOK:
			loginStr = string.Format ("Facebook : {0}", userIDStr);
			break;
		case DataManager.LoginType.GOOGLE_GAME:
			loginStr = string.Format ("GooglePlayGame : {0}", userIDStr);
			break;
		case DataManager.LoginType.APPLE:
			loginStr = string.Format ("GameCenter : {0}", userIDStr);
			break;
		}
		mSocialLabel.text = loginStr;
	}
}
