/*
 * Runs a scripted tutorial as a series of coroutines. Each step records its progress in stepIndex
 * and/or subIndex, may wait, shows a localized toast through StartMain chosen by stepIndex, then
 * moves a pointer object to a fixed local position and shows it. mClickFlag is raised at the start
 * of each step and lowered once the step's message and pointer are in place. Step9_3 through
 * Step12 start each other in sequence; no other step is started from within this class. Step12
 * closes the tutorial by resetting this state, creating scout data and recording the tutorial flag
 * in DataManager, and Step13 and Step14 turn tutorial mode back on for single prompts.
 */
using UnityEngine;
using System.Collections;

public class InGame_Tutorial : MonoSingleton<InGame_Tutorial>
{
    /// <summary>
    /// Pointer that every step moves by localPosition, so all the coordinates are relative to its
    /// parent.
    /// </summary>
    public GameObject mFingerObject;
    /// <summary>
    /// True from the start of a step until its toast and pointer are in place, false otherwise;
    /// Step12 also clears it during teardown.
    /// </summary>
    public bool mClickFlag;
    /// <summary>
    /// Index into Strings.TUTORIAL_1_TALK for the next toast; -1 means no step is active, and
    /// Step12 restores that value.
    /// </summary>
    public int stepIndex = -1;
    /// <summary>
    /// Secondary marker set by some steps and sub-steps, for example 5 in Step4_2 and 9 in Step7_3;
    /// a sub-step that doesn't assign it keeps the previous value.
    /// </summary>
    public int subIndex = 0;


    /// <summary>
    /// Turns on tutorial mode in StartMain and hides the pointer, so nothing shows until a step
    /// places it.
    /// </summary>
    public void TutorialStart()
    {
        MonoSingleton<StartMain>.Instance.isTutorial = true;
        HideFinger();
    }

    public void SetFingerPosition(Vector3 position)
    {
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

    /// <summary>
    /// Reads stepIndex when it runs, so the caller must already have set it to a valid index.
    /// Yielding on the nested coroutine makes the step wait until StartMain's toast coroutine
    /// finishes.
    /// </summary>
    IEnumerator ShowToastMessage()
    {
        yield return StartCoroutine(MonoSingleton<StartMain>.Instance.ShowTutorialToast(Localization.Get(Strings.TUTORIAL_1_TALK[stepIndex])));
    }

    public IEnumerator Step0()
    {
        stepIndex = 0;
        mClickFlag = true;
        yield return StartCoroutine(ShowToastMessage());
        // The pointer is moved and shown only after the toast coroutine has finished.
        SetFingerPosition(new Vector3(-182, -343));
        ShowFinger();
        mClickFlag = false;
    }

    /// <summary>
    /// Shows a message only and leaves the pointer as Step0 left it.
    /// </summary>
    public IEnumerator Step1()
    {
        stepIndex = 1;
        mClickFlag = true;
        yield return StartCoroutine(ShowToastMessage());
        mClickFlag = false;
    }

    public IEnumerator Step2()
    {
        stepIndex = 2;
        mClickFlag = true;
        yield return StartCoroutine(ShowToastMessage());
        subIndex = 2;
        SetFingerPosition(new Vector3(-267, 383));
        ShowFinger();
        mClickFlag = false;
    }

    public IEnumerator Step3()
    {
        stepIndex = 3;
        mClickFlag = true;
        // One-second pause before the toast; Step4, Step6 (1.5 s) and Step10 follow the same
        // pattern.
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(ShowToastMessage());
        subIndex = 3;
        SetFingerPosition(new Vector3(306, 15));
        ShowFinger();
        mClickFlag = false;
    }

    public IEnumerator Step4()
    {
        stepIndex = 4;
        mClickFlag = true;
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(ShowToastMessage());
        subIndex = 4;
        SetFingerPosition(new Vector3(-222, 562));
        ShowFinger();
        mClickFlag = false;
    }

    /// <summary>
    /// Sub-step of step 4 with no toast, so stepIndex stays 4; it only repositions the pointer
    /// after half a second.
    /// </summary>
    public IEnumerator Step4_2()
    {
        subIndex = 5;
        mClickFlag = true;
        yield return new WaitForSeconds(0.5f);
        SetFingerPosition(new Vector3(282, -141));
        ShowFinger();
        mClickFlag = false;
    }

    public IEnumerator Step5()
    {
        stepIndex = 5;
        mClickFlag = true;
        yield return StartCoroutine(ShowToastMessage());
        SetFingerPosition(new Vector3(251, -626));
        ShowFinger();
        mClickFlag = false;
    }

    public IEnumerator Step6()
    {
        stepIndex = 6;
        mClickFlag = true;
        yield return new WaitForSeconds(1.5f);
        yield return StartCoroutine(ShowToastMessage());
        subIndex = 6;
        SetFingerPosition(new Vector3(-157, -144));
        ShowFinger();
        mClickFlag = false;
    }

    public IEnumerator Step7()
    {
        stepIndex = 7;
        mClickFlag = true;
        yield return StartCoroutine(ShowToastMessage());
        subIndex = 7;
        SetFingerPosition(new Vector3(-269, 387));
        ShowFinger();
        mClickFlag = false;
    }

    /// <summary>
    /// Step7_2 and Step7_3 follow Step7 without changing stepIndex and set subIndex to 8 and 9.
    /// </summary>
    public IEnumerator Step7_2()
    {
        mClickFlag = true;
        yield return new WaitForSeconds(0.5f);
        subIndex = 8;
        SetFingerPosition(new Vector3(-43, -5));
        ShowFinger();
        mClickFlag = false;
    }

    public IEnumerator Step7_3()
    {
        mClickFlag = true;
        yield return new WaitForSeconds(0.5f);
        subIndex = 9;
        SetFingerPosition(new Vector3(312, -111));
        ShowFinger();
        mClickFlag = false;
    }

    public IEnumerator Step8()
    {
        stepIndex = 8;
        mClickFlag = true;
        yield return StartCoroutine(ShowToastMessage());
        subIndex = 11;
        SetFingerPosition(new Vector3(-269, 387));
        ShowFinger();
        mClickFlag = false;
    }

    /// <summary>
    /// Leaves subIndex at 11, the value Step8 set.
    /// </summary>
    public IEnumerator Step8_2()
    {
        mClickFlag = true;
        yield return new WaitForSeconds(0.5f);
        SetFingerPosition(new Vector3(221, 235));
        ShowFinger();
        mClickFlag = false;
    }

    public IEnumerator Step8_3()
    {
        mClickFlag = true;
        yield return new WaitForSeconds(0.5f);
        SetFingerPosition(new Vector3(280, -202));
        ShowFinger();
        mClickFlag = false;
    }

    /// <summary>
    /// subIndex is set before the half-second wait. The pointer is hidden while the toast runs,
    /// then shown at a new position.
    /// </summary>
    public IEnumerator Step9()
    {
        stepIndex = 9;
        subIndex = 12;
        mClickFlag = true;
        yield return new WaitForSeconds(0.5f);
        HideFinger();
        yield return StartCoroutine(ShowToastMessage());
        SetFingerPosition(new Vector3(358, 467));
        ShowFinger();
        mClickFlag = false;
    }
     
    public IEnumerator Step9_2()
    {
        mClickFlag = true;
        yield return new WaitForSeconds(0.5f);
        SetFingerPosition(new Vector3(251, -626));
        ShowFinger();
        mClickFlag = false;
    }

    public IEnumerator Step9_3()
    {
        mClickFlag = true;
        yield return new WaitForSeconds(1.5f);
        SetFingerPosition(new Vector3(49, -117));
        ShowFinger();
        mClickFlag = false;
        // Starts Step10 without waiting on it, which begins the automatic chain Step10, then
        // Step10_2, then Step11, then Step12.
        StartCoroutine(Step10());
    }

    public IEnumerator Step10()
    {
        stepIndex = 10;
        mClickFlag = true;
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(ShowToastMessage());
        HideFinger();
        mClickFlag = false;
        StartCoroutine(Step10_2());
    }

    public IEnumerator Step10_2()
    {
        mClickFlag = true;
        yield return new WaitForSeconds(0.5f);
        SetFingerPosition(new Vector3(-216, -102));
        ShowFinger();
        mClickFlag = false;
        StartCoroutine(Step11());
    }

    /// <summary>
    /// Shows a message only; the pointer placed by Step10_2 stays visible until Step12 hides it.
    /// </summary>
    public IEnumerator Step11()
    {
        stepIndex = 11;
        mClickFlag = true;
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(ShowToastMessage());
        mClickFlag = false;
        StartCoroutine(Step12());
    }

    public IEnumerator Step12()
    {
        stepIndex = 12;
        mClickFlag = true;
        yield return new WaitForSeconds(0.5f);
        HideFinger();
        yield return StartCoroutine(ShowToastMessage());

        mClickFlag = false;
        // Waits one more frame after the toast before tearing down the tutorial state.
        yield return new WaitForEndOfFrame();
        // Teardown creates the scout farmer and explorer data and leaves tutorial mode. It also
        // sets the end flags on InGame_Event and SpaceBase_Event and resets stepIndex, mClickFlag
        // and subIndex to their initial values.
        MonoSingleton<DataManager>.Instance.CreateScoutFarmerData();
        MonoSingleton<DataManager>.Instance.CreateScoutExplorerData();
        MonoSingleton<StartMain>.Instance.isTutorial = false;
        MonoSingleton<InGame_Event>.Instance.mTutorialPremiumFlag = true;
        stepIndex = -1;
        mClickFlag = false;
        subIndex = 0;
        SpaceBase_Event.mTutorialEndFlag = true;
        // Re-enables the UIScrollView on InGame_Event's farm list, then records tutorial flag 1 in
        // DataManager.
        MonoSingleton<InGame_Event>.Instance.mFarmList.GetComponent<UIScrollView>().enabled = true;
        MonoSingleton<DataManager>.Instance.SetTutorialFlag(1);

    }

    /// <summary>
    /// Plain method wrapper that lets a caller without a coroutine context start Step13_1 on this
    /// MonoBehaviour.
    /// </summary>
    public void Step13()
    {
        StartCoroutine(Step13_1());
    }

    /// <summary>
    /// Turns tutorial mode back on because Step12 turned it off. Unlike Step12, it resets nothing
    /// when done, so stepIndex stays 13.
    /// </summary>
    public IEnumerator Step13_1()
    {
        MonoSingleton<StartMain>.Instance.isTutorial = true;
        stepIndex = 13;
        mClickFlag = true;
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(ShowToastMessage());
        SetFingerPosition(new Vector3(65, -40));
        ShowFinger();
        mClickFlag = false;
    }

    /// <summary>
    /// Follow-up to Step13_1 that keeps stepIndex at 13 and only moves the pointer.
    /// </summary>
    public IEnumerator Step13_2()
    {
        subIndex = 13;
        mClickFlag = true;
        yield return new WaitForSeconds(0.5f);
        SetFingerPosition(new Vector3(231, 242));
        ShowFinger();
        mClickFlag = false;
    }

    /// <summary>
    /// Same wrapper pattern as Step13, here for Step14_1, which shows toast 14 and points at one
    /// position.
    /// </summary>
    public void Step14()
    {
        StartCoroutine(Step14_1());
    }

    public IEnumerator Step14_1()
    {
        MonoSingleton<StartMain>.Instance.isTutorial = true;
        stepIndex = 14;
        mClickFlag = true;
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(ShowToastMessage());
        SetFingerPosition(new Vector3(67, -624));
        ShowFinger();
        mClickFlag = false;
    }
}
