/*
 * Runs the character-creation screen. Clicks are sorted by GameObject name: a "character_" button
 * stores a character number, and the create button first checks that a character and a non-empty
 * name were given. It then runs a coroutine that shows the data-loading popup, builds default user
 * data, makes sure the three Parse objects exist on the server singleton, and loads and saves user
 * data after a real-time wait. Finally it replaces the scene with the intro story. CheckData and
 * DataLoad form a separate loop that repeats a full table load until DataManager reports enough
 * loaded items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Parse;
using Parse.Unity;

public class CharacterCreate_Event : BCScene
{
    public UIInput mUiInput;
    int mCharacterNo;

    public override void OnClick(GameObject gui)
    {
        // Dispatch depends on object names, so renaming the buttons in the scene changes which
        // branch runs.
        if ("create_btn".Equals(gui.name))
        {
            // Zero means no selection, because the field starts at 0 and only a "character_" click
            // sets it.
            if (mCharacterNo.Equals(0))
            {
                string tempStr = Localization.Get("INGAME_SCRIPT_4");

                MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", tempStr);
            }
            else
            {
                // Only an exactly empty string is rejected; a name made only of spaces passes.
                if (string.Empty.Equals(mUiInput.value))
                {
                    string tempStr = Localization.Get("INGAME_SCRIPT_5");

                    MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", tempStr);
                }
                else
                {
                    StartCoroutine(GoNextSceneDelay());
                }
           }
        }
        else if (gui.name.IndexOf("character_") >= 0)
        {
            // "character_3" yields 3; the segment after the first underscore must parse as an
            // integer or int.Parse throws.
            mCharacterNo = int.Parse(gui.name.Split('_')[1]);
        }
    }

    IEnumerator GoNextSceneDelay()
    {
        // 처음 시작 데이터 로딩 팝업 생성
        MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(true);

        // Default data is built from the chosen number and typed name before LoadAndSaveUserData,
        // which then saves it.
        MonoSingleton<DataManager>.Instance.DefaultUserData(mCharacterNo, mUiInput.value);
        // Waits for the whole load-and-save coroutine, at least three real seconds, before hiding
        // the popup and changing scene.
        yield return StartCoroutine(LoadAndSaveUserData());

        // 처음 시작 데이터 로딩 팝업 삭제
        MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(false);

        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "scene_intro_story", null, 0.5f);
    }

    IEnumerator LoadAndSaveUserData()
    {
        // Each Parse object is created only when missing, so an existing one is reused rather than
        // replaced.
        if (Singleton<BecomeParseServer>.Instance.mSaveUserData == null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserData = new ParseObject("UserData");
        }

        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 == null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserListData1 = new ParseObject("UserListData1");
        }

        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData2 == null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserListData2 = new ParseObject("UserListData2");
        }

        MonoSingleton<DataManager>.Instance.LoadUserData();

        // WaitForSecondsRealtime uses unscaled time, so this wait still ends when Time.timeScale
        // is zero.
        yield return new WaitForSecondsRealtime(3f);

        MonoSingleton<DataManager>.Instance.SaveData();

        MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(false);
    }    

    IEnumerator CheckData()
    {
        // The counter is reset before each pass so counts from a failed pass do not add up; the
        // loop ends once one pass reaches 40 or more.
        while (true)
        {
            DataManager.mLoadDataCount = 0;
            yield return StartCoroutine(DataLoad());

            // 오류체크
            if (DataManager.mLoadDataCount >= 40)
            {

                break;
            }
        }        
    }

    IEnumerator DataLoad()
    {
        MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(true);

        MonoSingleton<DataManager>.Instance.InitSpaceBaseData();
        MonoSingleton<DataManager>.Instance.InitCropMineralData();
        MonoSingleton<DataManager>.Instance.InitFarmerData();
        MonoSingleton<DataManager>.Instance.InitGearData();
        MonoSingleton<DataManager>.Instance.InitFarmData();
        MonoSingleton<DataManager>.Instance.InitExplorerData();
        MonoSingleton<DataManager>.Instance.InitExploreData();
        MonoSingleton<DataManager>.Instance.InitMissionData();
        MonoSingleton<DataManager>.Instance.InitQuizData();
        MonoSingleton<DataManager>.Instance.InitShopData();
        MonoSingleton<DataManager>.Instance.InitScienceLabData();
        MonoSingleton<DataManager>.Instance.InitOtherData();

        // These are scaled-time waits, about five seconds in total at normal speed, so they stall
        // while Time.timeScale is zero.
        yield return new WaitForSeconds(1f);

        MonoSingleton<DataManager>.Instance.LoadUserData();

        yield return new WaitForSeconds(3f);

        MonoSingleton<StartMain>.Instance.DataCreateLoad();

        yield return new WaitForSeconds(1f);
    }

    
}
