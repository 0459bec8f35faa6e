/*
 * Drives the in-game top and bottom menu bars and the store panels that open over them. Button
 * clicks arrive in OnClick, which filters them by tutorial and event state and then usually starts
 * AddStorePrefab. That coroutine builds or reuses a store instance, fades in a dimmed backdrop,
 * slides a background panel to one of four preset positions and fades the store in. CloseStore and
 * CloseStorePrefab run the same steps in reverse. The static mClickFlag lets only one open or
 * close sequence run at a time, and mStoreObject records which store is currently shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Collections;
using System.Runtime.InteropServices;

public class MenuBar : EventManagerSingleTone<MenuBar> {
	public GameObject mTopMenuBar;
	public GameObject mBottomMenuBar;
	
	public GameObject mPopupBg;
	public GameObject mSlideBg;

	public GameObject mBasementBtn;
	public UILabel mFarmerCount;
	public UILabel mExplorerCount;
	public UISlider mSpaceBaseLoadageBar;
	public UILabel mSpaceBaseLoadage;
	public UILabel mGoldTxt;
	public UILabel mCashTxt;

	/// <summary>
	/// Move button objects, toggled as a group by ViewMoveBtn; the code expects at least three
	/// entries.
	/// </summary>
	public GameObject[] mMoveBtns;
	public GameObject mSpaceBaseNewIcon;
	public GameObject mFarmNewIcon;
	public GameObject mExploreNewIcon;
	public GameObject mMissionNewIcon;

	public GameObject mStoreListPanel;
	public GameObject mCharacter;
	public GameObject[] mStoreObjects;
	public GameObject[] mBuffIcons;
	public GameObject mPackageBtn;
	public GameObject mLoadagePopup;

	private UserData ud;

	/// <summary>
	/// Cache of store instances keyed by name, so each store prefab is instantiated at most once
	/// and later opens reuse the same object.
	/// </summary>
	public Dictionary <string, GameObject> mStoreDic = new Dictionary<string, GameObject>();

	/// <summary>
	/// Target local positions for the sliding background, indexed by the position numbers passed to
	/// slideBgPosition; for example, index 2 moves it to (0, 635, 0).
	/// </summary>
	Vector3 [] slideBgVec = new Vector3[] {
		new Vector3(0f, 1200f, 0f), 
		new Vector3(0f, 1030f, 0f),
		new Vector3(0f, 635f, 0f),
		new Vector3(0f, -5, 0)
	};
	
	/// <summary>
	/// Seconds each fade or slide step waits before the next step runs; it is also the backdrop
	/// fade time used by store transitions.
	/// </summary>
	float mStoreObjectDuration = 0.1f;
	/// <summary>
	/// Starts at -1, which matches no index, so the first slideBgPosition call always tweens.
	/// </summary>
	int mPrevPositionNo = -1;
	/// <summary>
	/// The store currently faded in, or null when none is open; StoreGameobjectFadeInOut sets it
	/// and the close paths clear it.
	/// </summary>
	GameObject mStoreObject;

	/// <summary>
	/// Static lock shared by AddStorePrefab and CloseStorePrefab: while it is set, new open or
	/// close requests return at once, and each exit path of those coroutines clears it.
	/// </summary>
	public static bool mClickFlag = false;

	void Start () {

		// The field keeps this user data object for the other methods of this class, except
		// ViewSpaseBaseData, which fetches it again.
		ud = MonoSingleton<DataInfo>.Instance.getUserData();
		ViewMoveBtn(0);

		// Fades the backdrop out over 0.5 seconds and then deactivates it, so the scene starts
		// with no dimming.
		StartCoroutine(popupBgFadeInOut(false, 0.5f));

		// The basement button is shown only from space base level 4; OnClick applies the same
		// threshold to basement clicks.
		if(ud.spaceBaseLv < 4) {
			MonoSingleton<MenuBar>.Instance.BasementBtnOnOff(false);
		} else {
			MonoSingleton<MenuBar>.Instance.BasementBtnOnOff(true);
		}
		SetTitleBarCharacter();
		ViewGoldCashUI();
		ViewFarmerExplorerCount();
		ViewSpaseBaseData();
		ViewTicketData();
	}
	
	/// <summary>
	/// Button 0 alone is shown for 0, button 1 alone for 1, and buttons 1 and 2 for 2; any other
	/// number leaves the buttons unchanged.
	/// </summary>
	public void ViewMoveBtn(int btnNo) {
		switch(btnNo) {
		case 0: // spacebase
			mMoveBtns[0].SetActive(true);
			mMoveBtns[1].SetActive(false);
			mMoveBtns[2].SetActive(false);
			break;
		case 1:
			mMoveBtns[0].SetActive(false);
			mMoveBtns[1].SetActive(true);
			mMoveBtns[2].SetActive(false);
			break;
		case 2:
			mMoveBtns[0].SetActive(false);
			mMoveBtns[1].SetActive(true);
			mMoveBtns[2].SetActive(true);
			break;
		}
	}

	public void BasementBtnOnOff(bool flag) {
		mBasementBtn.SetActive(flag);
	}

	public void ViewSpaceBaseNewsIcon(bool flag) {
		mSpaceBaseNewIcon.SetActive(flag);
	}
	
	public void ViewFarmNewsIcon(bool flag) {
		mFarmNewIcon.SetActive(flag);
	}
	
	public void ViewExploreNewsIcon(bool flag) {
		mExploreNewIcon.SetActive(flag);
	}
	
	public void ViewMissionNewsIcon(bool flag) {
		mMissionNewIcon.SetActive(flag);
	}
	
	/// <summary>
	/// On the first request it looks up the template in mStoreObjects by exact object name, clones
	/// it under the store list panel with zero local position and unit scale, and caches it; later
	/// requests return the cached clone.
	/// </summary>
	GameObject FindStoreGameObject(string storeName) {
		GameObject inst = null;
		if(!mStoreDic.ContainsKey(storeName)) {
			GameObject store = null;
			for(int i=0;i<mStoreObjects.Length;i++) {
				if(storeName.Equals(mStoreObjects[i].name)) {
					store = mStoreObjects[i];
					break;
				}				
			}
			inst = (GameObject) Instantiate (store);
			inst.name = storeName;
			inst.transform.parent = mStoreListPanel.transform;
			inst.transform.localPosition = new Vector3(0f, 0f, 0f);
			inst.transform.localScale = new Vector3(1f, 1f, 1f);

			mStoreDic.Add(storeName, inst);
		} else {
			inst = (GameObject)mStoreDic[storeName];
		}
		
		return inst;
	}

	/// <summary>
	/// Each awaited step is followed by a check of the global fever flag; if the flag became set,
	/// the branch releases the lock, shows the bottom bar again, fades the backdrop out and slides
	/// the background back to position 0 before returning.
	/// </summary>
	public IEnumerator AddStorePrefab(string storeName, int slidebgPosition) {
		// A second tap while a transition runs is ignored rather than queued.
		if(mClickFlag) {
			yield break;
		} else {
			mClickFlag = true;
		}

		// Asking for the store that is already open changes nothing.
		if(mStoreObject != null && mStoreObject.name.Equals(storeName)) {
			mClickFlag = false;
			yield break;
		}

		GameObject tempObj = FindStoreGameObject(storeName);
		if(tempObj == null) {
			mClickFlag = false;
			yield break;
		}

		if(InGame_Event.mGlobalFeverStartFlag) {
			mClickFlag = false;
			yield break;
		}

		ViewBottomMenuBar(false);
		
		if(InGame_Event.mGlobalFeverStartFlag) {
			mClickFlag = false;
			ViewBottomMenuBar(true);
			yield break;
		}

		// The backdrop fades in only if it is hidden, so switching straight from one store to
		// another keeps it up without flicker.
		if(!mPopupBg.activeSelf) {
			yield return StartCoroutine(popupBgFadeInOut(true, mStoreObjectDuration));
		}
		
		if(InGame_Event.mGlobalFeverStartFlag) {
			mClickFlag = false;
			ViewBottomMenuBar(true);
			yield return StartCoroutine(popupBgFadeInOut(false, mStoreObjectDuration));
			yield break;
		}

		// The previous store fades out before the slide, so two stores are never faded in at once.
		if(mStoreObject != null) {
			yield return StartCoroutine(StoreGameobjectFadeInOut(mStoreObject, false));
		}
		
		if(InGame_Event.mGlobalFeverStartFlag) {
			mClickFlag = false;
			ViewBottomMenuBar(true);
			yield return StartCoroutine(popupBgFadeInOut(false, mStoreObjectDuration));
			yield return StartCoroutine(StoreGameobjectFadeInOut(mStoreObject, true));
			yield break;
		}

		yield return StartCoroutine(slideBgPosition(slidebgPosition));

		if(InGame_Event.mGlobalFeverStartFlag) {
			mClickFlag = false;
			ViewBottomMenuBar(true);
			yield return StartCoroutine(popupBgFadeInOut(false, mStoreObjectDuration));
			yield return StartCoroutine(StoreGameobjectFadeInOut(mStoreObject, true));
			yield return StartCoroutine(slideBgPosition(0));
			yield break;
		}

		// Fading in also makes tempObj the new mStoreObject once the wait ends.
		yield return StartCoroutine(StoreGameobjectFadeInOut(tempObj, true));

		if(InGame_Event.mGlobalFeverStartFlag) {
			mClickFlag = false;
			ViewBottomMenuBar(true);
			yield return StartCoroutine(popupBgFadeInOut(false, mStoreObjectDuration));
			yield return StartCoroutine(StoreGameobjectFadeInOut(mStoreObject, true));
			yield return StartCoroutine(slideBgPosition(0));
			yield return StartCoroutine(StoreGameobjectFadeInOut(tempObj, false));
			mStoreObject = null;
			yield break;
		}

		// After a normal open, move button 1 alone is shown, unless fever started in this last
		// frame, in which case the spacebase layout (button 0) is restored.
		ViewMoveBtn(1);

		if(InGame_Event.mGlobalFeverStartFlag) {
			ViewMoveBtn(0);
		}

		mClickFlag = false;
	}

	/// <summary>
	/// During the tutorial, closing is refused for certain step and sub-step pairs so the player
	/// stays in the store the tutorial is pointing at. For example, the spacebase store stays open
	/// at step 3 sub-step 3, and always at step 8.
	/// </summary>
	public void CloseStore() {
		GameObject storeObj = GetStoreGameObject();
		
		if(MonoSingleton<StartMain>.Instance.isTutorial && storeObj != null) {
			if("spacebase".Equals(storeObj.name)) {
				if(MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 3) {
					if(MonoSingleton<InGame_Tutorial>.Instance.subIndex == 3) {
						return;
					}
				} else if(MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 7) {
					if(MonoSingleton<InGame_Tutorial>.Instance.subIndex == 8 
					   || MonoSingleton<InGame_Tutorial>.Instance.subIndex == 9) {
						return;
					}
				} else if(MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 8) {
					return;
				}
			} else if("farming_farmer".Equals(storeObj.name)) {
				if(MonoSingleton<InGame_Tutorial>.Instance.subIndex == 5 
				   || MonoSingleton<InGame_Tutorial>.Instance.subIndex == 6) {
					return;
				} else if(MonoSingleton<StartMain>.Instance.isTutorial 
				          && MonoSingleton<InGame_Tutorial>.Instance.stepIndex != 4) {
					return;
				}
			} else if("explore_mix_machine".Equals(storeObj.name)) {
				if(MonoSingleton<InGame_Tutorial>.Instance.subIndex == 8) {
					return;
				} else if(MonoSingleton<StartMain>.Instance.isTutorial 
				          && MonoSingleton<InGame_Tutorial>.Instance.stepIndex != 7) {
					return;
				}
			} else if("spaceship".Equals(storeObj.name)) {
				if(MonoSingleton<InGame_Tutorial>.Instance.subIndex == 13) {
					return;
				} else if(MonoSingleton<StartMain>.Instance.isTutorial 
				          && MonoSingleton<InGame_Tutorial>.Instance.stepIndex != 13) {
					return;
				}
			}
		}
		
		// StartCoroutine runs CloseStorePrefab up to its first yield before returning, so the
		// store has begun closing when the tutorial steps below are started.
		StartCoroutine(CloseStorePrefab(0));
		// After the close starts, the tutorial advances to the step that follows the store just
		// closed, for example Step4 after the spacebase store at step 3.
		if(MonoSingleton<StartMain>.Instance.isTutorial && storeObj != null) {
			if("spacebase".Equals(storeObj.name)) {
				if(MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 3) {
					MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
					StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step4());
				} else if(MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 7) {
					MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
					StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step8());
				}
				
				if(MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 9) {
					MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
					StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step9_2());
				}
			} else if("farming_farmer".Equals(storeObj.name)) {
				if(MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 4) {
					MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
					StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step5());
				}
			} else if("explore_mix_machine".Equals(storeObj.name)) {
				if(MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 7) {
					MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
					StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step8());
				}
			}
		}
	}

	/// <summary>
	/// With no next store it fades the store out, slides to slidebgPos, shows the bottom bar, fades
	/// the backdrop and resets the move buttons. With a next store name it hands straight over to
	/// AddStorePrefab, so the backdrop stays up.
	/// </summary>
	public IEnumerator CloseStorePrefab(int slidebgPos, string nextStoreName = null, int nextStoreSliderbgPos = 0) {
		if(mClickFlag) {
			yield break;
		} else {
			mClickFlag = true;
		}

		if(mStoreObject != null) {
			yield return StartCoroutine(StoreGameobjectFadeInOut(mStoreObject, false));
		}

		if(nextStoreName == null) {
			yield return StartCoroutine(slideBgPosition(slidebgPos));
			ViewBottomMenuBar(true);
			yield return StartCoroutine(popupBgFadeInOut(false, mStoreObjectDuration));
			ViewMoveBtn(0);
			mStoreObject = null;
		} else {
			// mClickFlag is released first so the chained AddStorePrefab can take it.
			mStoreObject = null;
			mClickFlag = false;
			yield return StartCoroutine(AddStorePrefab(nextStoreName, nextStoreSliderbgPos));
		}
		// Runs after either branch, so the lock is free even when the chained AddStorePrefab
		// returned early.
		mClickFlag = false;
	}
	
	/// <summary>
	/// Tweens from wherever the panel currently sits, so a slide that interrupts another starts
	/// from the live position. The index must be 0 to 3 to fit slideBgVec.
	/// </summary>
	public IEnumerator slideBgPosition(int nextPositionNo) {
		if(mPrevPositionNo == nextPositionNo) {
			yield break;
		}
		TweenPosition slidebgTweenPosition = mSlideBg.GetComponent<TweenPosition>();
		slidebgTweenPosition.from = mSlideBg.transform.localPosition;
		slidebgTweenPosition.to = slideBgVec[nextPositionNo];
		
		slidebgTweenPosition.ResetToBeginning();
		slidebgTweenPosition.PlayForward();
		// The position is recorded as soon as the tween starts, so a repeat request for the same
		// index returns at once even if the tween is still running.
		mPrevPositionNo = nextPositionNo;

		yield return new WaitForSeconds(mStoreObjectDuration);
	}
	
	/// <summary>
	/// Dispatches on the clicked object's name. Clicks are dropped while an event, global fever or
	/// character move is active, or while the tutorial holds its own click lock.
	/// </summary>
	public override void OnClick(GameObject gui) {
		DebugMode.log(gui.name);

		if(InGame_Event.mEventStartFlag) return;
		if(InGame_Event.mGlobalFeverStartFlag) return;
		if(CharacterInfo_Event.mCharacterMoveFlag) return;

		if(MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.mClickFlag) return;

		if("home".Equals(gui.name)) {
			
			if(MonoSingleton<StartMain>.Instance.isTutorial) return;

			string msg = Localization.Get("INGAME_SCRIPT_2");//"Are you sure move to the MAIN?";
			MonoSingleton<MainPopup>.Instance.OpenPopUP("GoMain", msg, backCallBack, null, true);
		} else if("close".Equals(gui.name)) {
			
			CloseStore();
		} else if("back".Equals(gui.name)) {
			
			if(MonoSingleton<StartMain>.Instance.isTutorial) return;

			BackBtnAction();
		} else if("spacebase".Equals(gui.name)) {
			
			// In the tutorial, the spacebase button works only at steps 2/2, 7/7 and 8/11, each of
			// which advances the tutorial before the store opens.
			if(MonoSingleton<StartMain>.Instance.isTutorial) {
				if(MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 2 && MonoSingleton<InGame_Tutorial>.Instance.subIndex == 2) {
					MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
					StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step3());
				} else if(MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 7 && MonoSingleton<InGame_Tutorial>.Instance.subIndex == 7) {
					MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
					StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step7_2());
				} else if(MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 8 && MonoSingleton<InGame_Tutorial>.Instance.subIndex == 11) {
					MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
					StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step8_2());
				} else {
					return;
				}
			}

			LoadagePopupOnOff(false);
			StartCoroutine(AddStorePrefab("spacebase",2));
		} else if("farming".Equals(gui.name)) {
			
			// The farm store opens in the tutorial only at sub-step 4; at step 4 it also advances
			// the tutorial.
			if(MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.subIndex != 4) {
				return;
			}
			if(MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 4) {
				MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
				StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step4_2());
			}
			
			StartCoroutine(AddStorePrefab("farming_farmer",2));
		} else if("explore".Equals(gui.name)) {
			
			if(MonoSingleton<StartMain>.Instance.isTutorial) return;
			
			StartCoroutine(AddStorePrefab("explore_explorer",2));
		} else if("gold".Equals(gui.name)) {
			
			if(MonoSingleton<StartMain>.Instance.isTutorial) return;

			// Gold and cash clicks open the shop only when isInGameEvent is set; they differ only
			// in which shop tab is chosen first.
			if(InGame_Event.isInGameEvent) {
				Shop_Event.mTabTitle = Shop_Event.TAB_TITLE.ITEM;
				StartCoroutine(MonoSingleton<MenuBar>.Instance.GetComponent<MenuBar>().AddStorePrefab("shop", 1));
			}
		} else if("cash".Equals(gui.name)) {
			
			if(MonoSingleton<StartMain>.Instance.isTutorial) return;

			if(InGame_Event.isInGameEvent) {
				Shop_Event.mTabTitle = Shop_Event.TAB_TITLE.JEWEL;
				StartCoroutine(MonoSingleton<MenuBar>.Instance.GetComponent<MenuBar>().AddStorePrefab("shop", 1));
			}
		} else if("mission".Equals(gui.name)) {
			
			if(MonoSingleton<StartMain>.Instance.isTutorial) return;

			StartCoroutine(AddStorePrefab("mission",1));
		} else if("menu".Equals(gui.name)) {
			
			if(MonoSingleton<StartMain>.Instance.isTutorial) return;

			Menu_Event.mTabTitle = Menu_Event.TAB_TITLE.MY_INFO;
			StartCoroutine(AddStorePrefab("menu",1));
		} else if("shop".Equals(gui.name)) {
			
			if(MonoSingleton<StartMain>.Instance.isTutorial) return;

			StartCoroutine(AddStorePrefab("shop",1));
		} else if("sience".Equals(gui.name)) {
			
			if(MonoSingleton<StartMain>.Instance.isTutorial) return;

			StartCoroutine(AddStorePrefab("science_lab",3));
		} else if("equipment".Equals(gui.name)) {
			
			if(MonoSingleton<StartMain>.Instance.isTutorial) return;

			StartCoroutine(AddStorePrefab("gear_lab",2));
		} else if("basement".Equals(gui.name)) {
			// Repeats the level 4 threshold from Start, so a click on the button while it is
			// hidden or deactivated still does nothing below that level.
			if(ud.spaceBaseLv < 4) {
				return;
			}

			if(MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.mClickFlag) {
				return;
			}

			if(MonoSingleton<StartMain>.Instance.isTutorial 
			   && MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 14) {
				MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
			}

			GoBasementExplore();
		} else if("go_farm".Equals(gui.name)) {
			
			if(MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.stepIndex != 9) {
				return;
			}
			if(MonoSingleton<StartMain>.Instance.isTutorial 
			   && MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 9) {
				MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
				StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step9_3());
			}
			GoFarm();
		} else if("go_explore".Equals(gui.name)) {
			
			if(MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.stepIndex != 5) {
				return;
			}
			if(MonoSingleton<StartMain>.Instance.isTutorial 
			   && MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 5) {
				MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
				StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step6());
			}
			// Same scene switch as GoFarm, but toward the explore view; the tutorial allows it
			// only at step 5.
			MonoSingleton<InGame_Event>.Instance.mSceneFlag = InGame_Event.IN_GAME_SCENE.EXPLORE;
			ChangeFarmExploreBtn();
			StartCoroutine(MonoSingleton<InGame_Event>.Instance.ViewChanage());
		} else if("AlienTrace".Equals(gui.name)) {
		} else if(gui.name.IndexOf("buff_") >= 0) {
			
			if(MonoSingleton<StartMain>.Instance.isTutorial) return;

			// The number comes from the text between the first and second underscores, so "buff_4"
			// gives 4 and opens the video ad prompt. int.Parse throws if that text is not an
			// integer.
			int buffNo = int.Parse(gui.name.Split('_')[1]);
			if(buffNo == 4) {
				string msg = Localization.Get("INGAME_SCENE_172");
				MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", msg, VideoAdPopupCallBack, null, true);
			} else {
				OpenBuffTime(gui);
			}
		} else if("LoadagePopup".Equals(gui.name)) {
			if(MonoSingleton<StartMain>.Instance.isTutorial) return;
			LoadagePopupOnOff(false);
			StartCoroutine(AddStorePrefab("spacebase",2));
		} else if("LoadagePopupClose".Equals(gui.name)) {
			if(MonoSingleton<StartMain>.Instance.isTutorial) return;
			LoadagePopupOnOff(false);
		} else if("package".Equals(gui.name)) {
			if(MonoSingleton<StartMain>.Instance.isTutorial) return;
			MonoSingleton<InGamePopup>.Instance.OpenPopUP("Package", null, null, false, false);
		}
	}
	
	/// <summary>
	/// On confirmation it records the game speed ad type and raises the event check and absence
	/// flags before the video starts.
	/// </summary>
	void VideoAdPopupCallBack(bool bOK, object caller) {
		if(bOK) {
			MonoSingleton<StartMain>.Instance.mVideoAd = StartMain.VIDEO_AD.GAME_SPEED;
			InGame_Event.mCheckEventFlag = true;
			InGame_Event.isAbsenceCheckFlag = true;
			BecomeVideoAds.Instance.ShowVideo();
		}
    }

	/// <summary>
	/// Ignored during the tutorial and global fever. Showing plays the show animation only if the
	/// popup was inactive. Hiding plays the close animation only if it was active, and this method
	/// does not deactivate the object itself.
	/// </summary>
	public void LoadagePopupOnOff(bool flag) {

		if(MonoSingleton<StartMain>.Instance.isTutorial) return;
		if(InGame_Event.mGlobalFeverStartFlag) return;

		if(flag) {
			if(!mLoadagePopup.activeSelf) {
				mLoadagePopup.SetActive(flag);
				mLoadagePopup.GetComponent<Animation>().Play("loadage_popup_show");
			}
		} else {
			if(mLoadagePopup.activeSelf) {
				mLoadagePopup.GetComponent<Animation>().Play("loadage_popup_close");
			}
		}
	}
	
    /// <summary>
    /// Opens the shop at background position 1 only when the popup was confirmed.
    /// </summary>
    private void BuyCashRewardPopupCallback(bool bOK, object caller) {
		if(bOK) {
			StartCoroutine(AddStorePrefab("shop", 1));
		}
	}
    
	/// <summary>
	/// Sets the scene flag before ChangeFarmExploreBtn, so the bottom bar shows the button for the
	/// other scene (explore) before ViewChanage starts.
	/// </summary>
	public void GoFarm() {
		MonoSingleton<InGame_Event>.Instance.mSceneFlag = InGame_Event.IN_GAME_SCENE.FARM;
		ChangeFarmExploreBtn();
		StartCoroutine(MonoSingleton<InGame_Event>.Instance.ViewChanage());
	}

	/// <summary>
	/// Only the first three buff icons take part: the icon whose name equals the clicked button's
	/// name shows its "text" child, and the other two hide it.
	/// </summary>
	void OpenBuffTime(GameObject btn) {
		for(int i=0;i<mBuffIcons.Length;i++) {
			if(i < 3) {
				if(mBuffIcons[i].name.Equals(btn.name)) {
					mBuffIcons[i].transform.FindChild("text").gameObject.SetActive(true);
				} else {
					mBuffIcons[i].transform.FindChild("text").gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Only the spacebase store reacts to the back button; other stores are ignored.
	/// </summary>
	void BackBtnAction() {
		GameObject storeObj = GetStoreGameObject();
		if(storeObj != null) {
			if("spacebase".Equals(storeObj.name)) {
				storeObj.GetComponent<SpaceBase_Event>().BackBtnAction();
			} else if("explore_mix_machine".Equals(storeObj.name)) {
			}
		}
	}

	
	/// <summary>
	/// Outside the tutorial, entering costs one ticket: with zero or fewer tickets the click does
	/// nothing, otherwise one is spent and the label refreshed.
	/// </summary>
	void GoBasementExplore() {

		if(!MonoSingleton<StartMain>.Instance.isTutorial) {
			if(ud.ticketCount <= 0) {
				return;
			}
			MonoSingleton<DataManager>.Instance.SetTicketData(-1);
			ViewTicketData();
		}
		// These flags are static, so they keep their values into the next scene; they are reset
		// here before the scene replace so the basement scene does not inherit a running fever,
		// character move or transition lock.
		InGame_Event.isAbsenceCheckFlag = true;
		InGame_Event.mGlobalFeverStartFlag = false;
		CharacterInfo_Event.mCharacterMoveFlag = false;
		mClickFlag = false;
		MonoSingleton<StartMain>.Instance.CloseToast();
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "scene_basement_explore", null, 0.5f);
	}
	
	/// <summary>
	/// On confirmation the current server time is saved under "absence_time" and the absence check
	/// is turned off before the back key action runs.
	/// </summary>
	public void backCallBack(bool bOK, object caller) {
		if(bOK) {
			InGame_Event.isAbsenceCheckFlag = false;
			PlayerPrefsManager.setPrefsString("absence_time", StartMain.serverTime);
			BCSceneManager.Instance.SetBackKeyAction();
		}
    }
	
	/// <summary>
	/// Shows "used/total" with NGUI colour tags; for example, 3 of 5 farmers is displayed as 3 in
	/// the first colour and "/5" in the second.
	/// </summary>
	public void ViewFarmerExplorerCount() {
		mFarmerCount.text = string.Format("[a9f0ff]{0}[-][5297a6]/{1}[-]", MonoSingleton<DataManager>.Instance.FindUserFarmerExplorerCount(1), ud.userFarmerCount);
		mExplorerCount.text = string.Format("[a9f0ff]{0}[-][5297a6]/{1}[-]", MonoSingleton<DataManager>.Instance.FindUserFarmerExplorerCount(2), ud.userExplorerCount);
	}
	
	/// <summary>
	/// Loadage is the combined farm and explore total divided by the capacity for the current space
	/// base level. For example, 30 + 20 = 50 of 200 gives a bar value of 0.25 and "25%". 210 of 200
	/// gives 1.05, which is shown as "105%" in red and opens the loadage popup.
	/// </summary>
	public void ViewSpaseBaseData() {
		UserData ud = MonoSingleton<DataInfo>.Instance.getUserData();
		SpaceBaseData sbd = MonoSingleton<DataManager>.Instance.FindSpaceBaseData(ud.spaceBaseLv);

		int farmCount = MonoSingleton<DataManager>.Instance.FindUserCropMineralTotalCount(1);
		int exploreCount = MonoSingleton<DataManager>.Instance.FindUserCropMineralTotalCount(2);

		double sum = (double)farmCount + (double)exploreCount;
		double loadage = sum / sbd.loadage;
		double loadagePercent = System.Math.Round(loadage * 100, 2);

		mSpaceBaseLoadageBar.value = (float)loadage;
		string txt = "{0}%";
		if(loadagePercent >= 100) {
			txt = "[eb4f51]{0}%[-]";
			LoadagePopupOnOff(true);
		} else {
			LoadagePopupOnOff(false);
		}
		// Rounding to two decimals and then formatting with 0.## drops trailing zeros, so 25.0
		// shows as "25" and 33.333 as "33.33".
		mSpaceBaseLoadage.text = string.Format(txt, string.Format("{0:0.##}", loadagePercent));
	}
	
	public void ViewTicketData() {
		// Looks the label up by child path on each call: basement, then count, then Label.
		mBottomMenuBar.transform.FindChild("basement").FindChild("count").FindChild("Label").GetComponent<UILabel>().text = ud.ticketCount.ToString();
	}

	public void ViewGoldCashUI() {
		// Gold goes through NumberSymbolic for a shortened display, while cash is shown as the
		// full integer.
		mGoldTxt.text = NumberSymbolic.parseNumberSymbol(ud.userGold);
		mCashTxt.text = ud.userCash.ToString();
	}

	public void ViewTopMenuBar(bool flag) {
		mTopMenuBar.SetActive(flag);
	}

	/// <summary>
	/// Updates the farm and explore buttons first, so the bar appears with the one that fits the
	/// current scene.
	/// </summary>
	public void ViewBottomMenuBar(bool flag) {
		ChangeFarmExploreBtn();
		mBottomMenuBar.SetActive(flag);
	}

	/// <summary>
	/// Shows only the button that leads to the other scene; a scene flag other than FARM or EXPLORE
	/// leaves both buttons as they are.
	/// </summary>
	void ChangeFarmExploreBtn() {
		if(MonoSingleton<InGame_Event>.Instance.mSceneFlag == InGame_Event.IN_GAME_SCENE.FARM) {
			mBottomMenuBar.transform.FindChild("go_farm").gameObject.SetActive(false);
			mBottomMenuBar.transform.FindChild("go_explore").gameObject.SetActive(true);
		} else if(MonoSingleton<InGame_Event>.Instance.mSceneFlag == InGame_Event.IN_GAME_SCENE.EXPLORE) {
			mBottomMenuBar.transform.FindChild("go_farm").gameObject.SetActive(true);
			mBottomMenuBar.transform.FindChild("go_explore").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fading in sets mStoreObject only after the wait, so during the fade it still points at the
	/// previous store. Fading out deactivates the object but leaves mStoreObject as it is, and
	/// callers clear it.
	/// </summary>
	public IEnumerator StoreGameobjectFadeInOut(GameObject storeObj, bool fadeFlag) {
		if(fadeFlag) {
			storeObj.SetActive(true);
			storeObj.GetComponent<Animation>().Play("storeFadeIn");
			yield return new WaitForSeconds(mStoreObjectDuration);
			mStoreObject = storeObj;
		} else {
			storeObj.GetComponent<Animation>().Play("storeFadeOut");
			yield return new WaitForSeconds(mStoreObjectDuration);
			storeObj.SetActive(false);
		}
	}

	/// <summary>
	/// Fading in activates the backdrop before tweening its alpha to 0.85. Fading out tweens to 0
	/// and deactivates it only after the full duration.
	/// </summary>
	public IEnumerator popupBgFadeInOut(bool fadeFlag, float duration = 0.5f) {
		if(fadeFlag) {
			mPopupBg.SetActive(true);
			TweenAlpha.Begin(mPopupBg, duration, 0.85f, 0f);
			yield return new WaitForSeconds(duration);
		} else {
			TweenAlpha.Begin(mPopupBg, duration, 0f, 0f);
			yield return new WaitForSeconds(duration);
			mPopupBg.SetActive(false);
		}
	}

	public void SetTitleBarCharacter() {
		mCharacter.transform.FindChild("name_Label").GetComponent<UILabel>().text = ud.userName;
		// The sprite name is built from the character number, so character 2 uses
		// "p03_profile_box_c2".
		mCharacter.transform.FindChild("profile").FindChild("img").GetComponent<UISprite>().spriteName = string.Format("p03_profile_box_c{0}", ud.userCharacter);
	}

	/// <summary>
	/// Returns true only when a store is open and its name matches exactly.
	/// </summary>
	public bool CheckStoreObject(string storeName) {
		if(mStoreObject == null) {
			return false;
		} else {
			if(storeName.Equals(mStoreObject.name)) {
				return true;
			} else {
				return false;
			}
		}
	}

	public bool CheckNullStoreObject() {
		if(mStoreObject == null) {
			return true;
		} else {
			return false;
		}
	}

	public GameObject GetStoreGameObject() {
		return mStoreObject;
	}

	/// <summary>
	/// Sets the menu tab title to BOOKS before opening the menu store, the same way the menu button
	/// sets MY_INFO.
	/// </summary>
	public void GoBooks() {
		Menu_Event.mTabTitle = Menu_Event.TAB_TITLE.BOOKS;
		StartCoroutine(MonoSingleton<MenuBar>.Instance.AddStorePrefab("menu", 1));
	}
}
