/*
 * Singleton that drives the basement exploration tutorial. TutorialStart raises the global
 * tutorial flag. Step0 and Step1 each wait one second and show the toast for their stepIndex, with
 * mClickFlag true meanwhile. Step1 then clears the tutorial flag and stores tutorial stage 3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Basement_Explore_Tutorial : MonoSingleton<Basement_Explore_Tutorial>
{
    public int stepIndex = -1;
    public bool mClickFlag = false;
    public int subIndex = 0;

    public void TutorialStart()
    {
        StartMain.Instance.isTutorial = true;
    }

    IEnumerator ShowToastMessage()
    {
        // stepIndex selects the line in TUTORIAL_3_TALK.
        yield return StartCoroutine(StartMain.Instance.ShowTutorialToast(Localization.Get(Strings.TUTORIAL_3_TALK[stepIndex])));
    }

    public IEnumerator Step0()
    {
        stepIndex = 0;
        mClickFlag = true;
        yield return new WaitForSeconds(1.0f);

        yield return StartCoroutine(ShowToastMessage());

        mClickFlag = false;
    }

    public IEnumerator Step1()
    {
        stepIndex = 1;
        mClickFlag = true;
        yield return new WaitForSeconds(1.0f);

        yield return StartCoroutine(ShowToastMessage());

        mClickFlag = false;

        StartMain.Instance.isTutorial = false;
        DataManager.Instance.SetTutorialFlag(3);
    }
}
