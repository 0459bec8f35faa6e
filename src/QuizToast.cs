/*
 * Handles the quiz toast's buttons. CloseToast only runs the close coroutine. GoMenu works only
 * during an in-game event and outside fever auto-repeat, where it also closes the in-game popup
 * and opens the menu store on the coupon-quiz tab.
 */
using UnityEngine;

public class QuizToast : MonoBehaviour {

	public void GoMenu () {
		if ( InGame_Event.isInGameEvent == true ) {
			// 자동 반복 수행 체크
			if ( InGame_Event.mGlobalFeverStartFlag == true ) {
				return;
			}

			StartCoroutine(MonoSingleton<StartMain>.Instance.CloseQuizToast());
			MonoSingleton<InGamePopup>.Instance.ClosePopUP(false);

			Menu_Event.mTabTitle = Menu_Event.TAB_TITLE.CUPON_QUIZ; // 쿠폰입력

			// If the menu store object already exists its UI is refreshed in place; otherwise the
			// prefab is added through a coroutine.
			if ( MonoSingleton<MenuBar>.Instance.CheckStoreObject("menu") == true )
			{	
				GameObject storeObj = MonoSingleton<MenuBar>.Instance.GetStoreGameObject();
				storeObj.GetComponent<Menu_Event>().ViewUIFlag();
			} else {
				StartCoroutine(MonoSingleton<MenuBar>.Instance.AddStorePrefab( "menu", 1 ));
			}
		}
	}

	public void CloseToast () {
		StartCoroutine(MonoSingleton<StartMain>.Instance.CloseQuizToast());
	}

}
