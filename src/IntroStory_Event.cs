using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 인트로 스토리 이벤트 class
/// </summary>
public class IntroStory_Event : EventManager 
{
	public GameObject mArrow;

	void Start () 
	{
		MonoSingleton<StartMain>.Instance.PlayBgm("BGM_intro");

		// The arrow appears one second after start.
		StartCoroutine(DelayOpenArrow());
	}

	/// <summary>
	/// [오버라이드] Click 이벤트 처리
	/// </summary>
	/// <param name="gui">Gui.</param>
	public override void OnClick (GameObject gui)
	{
		if("touchtostart".Equals(gui.name))
		{
			StartCoroutine(GoNextSceneDelay());
		}
	}

	/// <summary>
	/// 다음 Scene으로 이동 : InGame
	/// </summary>
	/// <returns>The next scene delay.</returns>
	IEnumerator GoNextSceneDelay()
	{
		// The loading overlay stays for a fixed three seconds before the scene is replaced,
		// whether or not loading is done.
		MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(true);
		
		yield return new WaitForSeconds(3f);
		
		MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(false);
		
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "scene_ingame");
	}

	IEnumerator DelayOpenArrow()
	{
		yield return new WaitForSeconds(1f);

		this.mArrow.SetActive(true);
	}
}
