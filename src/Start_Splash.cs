/*
 * Waits one second, shows mLogo, waits five more seconds, then replaces the current scene with one
 * of two scenes, chosen by the plugin's permission check.
 */
using PelraRa;
using Pancake;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Start_Splash : BCScene
{
    public GameObject mLogo;

    // Use this for initialization
    private void Start()
    {
        StartCoroutine(DelayNextScene());
    }

    private IEnumerator DelayNextScene()
    {
        yield return new WaitForSeconds((float)1);
        mLogo.SetActive(true);
        yield return new WaitForSeconds((float)5);
        // A failed check leads to the permission scene and a passed one to the intro scene; both
        // calls pass null data and 0.5f.
        if (Singleton<PelraRaPlugin>.Instance.checkPermission() == false)
        {
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "scene_check_permission", (Dictionary<string, object>)null, 0.5f);
        }
        else
        {
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "scene_intro_main", (Dictionary<string, object>)null, 0.5f);
        }
    }

}
