/*
 * Plays a scripted Spine animation on this object each time it is enabled. OnEnable queues STEP1,
 * Update hands it to AlienAction once, and the STEP1 coroutine plays alien_1 once, then loops
 * alien_2 after one second; STEP2 and STEP3 do nothing.
 */
using UnityEngine;
using System.Collections;

public class AlienInducement : MonoBehaviour
{
    public enum ALIEN_ACTION
    {
        NONE,
        STEP1,
        STEP2,
        STEP3
    };

    public ALIEN_ACTION mAlienAction;

    private string[] aniName = new string[] { "alien_1", "alien_2", "alien_3" };

    // Update is called once per frame
    void Update()
    {
        if (mAlienAction != ALIEN_ACTION.NONE)
        {
            // The request is reset to NONE before dispatch, so each request starts at most one
            // coroutine.
            ALIEN_ACTION _eAction = mAlienAction;
            mAlienAction = ALIEN_ACTION.NONE;
            AlienAction(_eAction);
        }
    }

    void OnEnable()
    {
        mAlienAction = ALIEN_ACTION.STEP1;
    }

    void AlienAction(ALIEN_ACTION action)
    {
        switch (action)
        {
            case ALIEN_ACTION.STEP1:
                StartCoroutine(ActionStep1());
                break;
            case ALIEN_ACTION.STEP2:
                break;
            case ALIEN_ACTION.STEP3:
                break;
        }
    }

    IEnumerator ActionStep1()
    {
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, aniName[0], false);
        yield return new WaitForSeconds(1.0f);

        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, aniName[1], true);
    }
}
