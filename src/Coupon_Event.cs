/*
 * Lets the player redeem a typed coupon code. The "coupon" button normalizes the code and passes
 * it to CouponManager. That manager's OnReward and OnFailed events come back to CouponReward and
 * CouponFail, which are subscribed only while the panel is enabled.
 */
using UnityEngine;

public class Coupon_Event : EventManager {

	public UIInput mInputText;

	UserData ud;

	void OnEnable(){
		Singleton<CouponManager>.Instance.OnReward += CouponReward;
		Singleton<CouponManager>.Instance.OnFailed += CouponFail;
		ud = MonoSingleton<DataInfo>.Instance.getUserData ();
		mInputText.value = string.Empty;
		mInputText.RemoveFocus ();
	}

	void OnDisable(){
		Singleton<CouponManager>.Instance.OnReward -= CouponReward;
		Singleton<CouponManager>.Instance.OnFailed -= CouponFail;
	}

	public override void OnClick (GameObject gui){
		if ("coupon".Equals (gui.name)) {
			CheckCoupon ();
		}
	}

	void CheckCoupon(){
		// An empty field sends nothing, and users with the reservation flag set are refused with a
		// toast before any server call.
		if (!string.Empty.Equals (mInputText.value)) {
			if (ud.reservation) {
				MonoSingleton<StartMain>.Instance.ShowNativeToast (string.Empty, Localization.Get("COUPON_FAIL_MESSAGE_2"));
				return;
			}

			// Hyphens are stripped and letters uppercased, then hyphens are put back after the 4th
			// and 8th characters. For example, "ab12-cd34ef56" becomes "AB12-CD34-EF56", and
			// "abcdef" becomes "ABCD-EF".
			string tempUpperStr = mInputText.value.ToUpper ().Replace ("-", string.Empty);
			string resultStr = string.Empty;
			if (tempUpperStr.Length > 8) {
				resultStr = tempUpperStr.Substring (0, 4) + "-" + tempUpperStr.Substring (4, 4) + "-" + tempUpperStr.Substring (8, tempUpperStr.Length - 8);
			} else if (tempUpperStr.Length > 4) {
				resultStr = tempUpperStr.Substring (0, 4) + "-" + tempUpperStr.Substring (4, tempUpperStr.Length - 4);
			} else {
				resultStr = tempUpperStr;
			}
			Singleton<CouponManager>.Instance.CouponCheck (resultStr);
		}
	}

	void CouponReward(CouponServerData.Reward[] rewards){
		// The field is cleared only on success, so a rejected code stays in it.
		mInputText.value = string.Empty;
		mInputText.RemoveFocus ();

		for(int i = 0 ; i < rewards.Length ; i++){
			MonoSingleton<EventRewardManager>.Instance.CouponReward (rewards [i]);
		}
	}

	void CouponFail(string errorCode, string errorMessage){
		// Each known error code picks its own localized message; any other code leaves the text
		// empty, but the popup still opens.
		string popupStr = string.Empty;
		if("NUC".Equals(errorCode)){
			popupStr = Localization.Get ("COUPON_FAIL_MESSAGE_1");
		}else if("CUBU".Equals(errorCode)){
			popupStr = Localization.Get ("COUPON_FAIL_MESSAGE_2");
		}else if("CUA".Equals(errorCode)){
			popupStr = Localization.Get ("COUPON_FAIL_MESSAGE_3");
		}else if("CTBU".Equals(errorCode)){
			popupStr = Localization.Get ("COUPON_FAIL_MESSAGE_4");
		}else if("CEA".Equals(errorCode)){
			popupStr = Localization.Get ("COUPON_FAIL_MESSAGE_5");
		}else if("IC".Equals(errorCode)){
			popupStr = Localization.Get ("COUPON_FAIL_MESSAGE_6");
		}else if("N".Equals(errorCode)){
			popupStr = Localization.Get ("COUPON_FAIL_MESSAGE_7");
		}
		MonoSingleton<MainPopup>.Instance.OpenPopUP ("Message", popupStr, null, null, false);
	}
}
