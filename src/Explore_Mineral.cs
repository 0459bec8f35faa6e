/*
 * Hides the child "icon" sprite and shows its "get" child one real second after StartGetAni is
 * called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Explore_Mineral : MonoBehaviour {
	void OnDisable(){
		gameObject.SetActive(false);
	}

	public void StartGetAni(){
		StartCoroutine(GetAni());
	}
	IEnumerator GetAni() {
		// A realtime wait ignores Time.timeScale, so the swap still happens while the game is
		// paused.
		yield return new WaitForSecondsRealtime(1);
		gameObject.transform.FindChild("icon").GetComponent<UISprite>().enabled = false;
		gameObject.transform.FindChild("icon").FindChild("get").gameObject.SetActive(true);
	}
}
