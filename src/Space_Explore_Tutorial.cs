/*
 * Runs a four-step exploration tutorial as coroutines. Each step sets stepIndex, which picks the
 * TUTORIAL_2_TALK entry shown as a toast, keeps mClickFlag true while it runs, and shows or hides
 * the finger pointer. Step3 ends the tutorial by clearing StartMain's isTutorial and saving
 * tutorial flag 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Space_Explore_Tutorial : MonoSingleton<Space_Explore_Tutorial>
{
    public GameObject mFingerObject;

    public bool mClickFlag = false;

    public int stepIndex = -1;
    public int subIndex;

    public void TutorialStart() {
        MonoSingleton<StartMain>.Instance.isTutorial = true;
        HideFinger();
    }

    public void SetFingerPosition(Vector3 position) {
        mFingerObject.transform.localPosition = position;

    }

    public void ShowFinger()
    {
        mFingerObject.SetActive(true);
    }

    public void HideFinger()
    {
        mFingerObject.SetActive(false);
    }

    IEnumerator ShowToastMessage() {
        // stepIndex must be a valid TUTORIAL_2_TALK index; at its initial -1 this throws.
        yield return StartCoroutine(MonoSingleton<StartMain>.Instance.ShowTutorialToast(Localization.Get(Strings.TUTORIAL_2_TALK[stepIndex])));
    }


    public IEnumerator Step0() {
        stepIndex = 0;
        subIndex = 1;
        mClickFlag = true;
        yield return new WaitForSeconds(2f);
        yield return StartCoroutine(ShowToastMessage());
        mClickFlag = false;
    }


    public IEnumerator Step1() {
        stepIndex = 1;
        subIndex = 2;
        mClickFlag = true;
        yield return new WaitForEndOfFrame();
        // Started without a yield, so the finger appears and mClickFlag clears while the toast is
        // still running.
        StartCoroutine(ShowToastMessage());
        ShowFinger();
        mClickFlag = false;
    }

    public IEnumerator Step2()
    {
        stepIndex = 2;
        mClickFlag = true;
        HideFinger();
        yield return StartCoroutine(ShowToastMessage());
        mClickFlag = false;
    }

    public IEnumerator Step3() {
        stepIndex = 3;
        subIndex = 0;
        mClickFlag = true;
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(ShowToastMessage());
        mClickFlag = false;
        MonoSingleton<StartMain>.Instance.isTutorial = false;
        MonoSingleton<DataManager>.Instance.SetTutorialFlag(2);
    }
}
