/*
 * Drives a wandering engineer sprite by randomly cycling between waiting, kicking and walking back
 * and forth between two fixed x positions. A pending action stored in mEnginnerAction is consumed
 * once by Update, which starts that action's coroutine; when the coroutine's random timer ends it
 * picks the next pending action through ChackRandomAction. Walking runs a separate MoveCharacter
 * coroutine, which every other action stops. The x position is saved when the object is disabled
 * and restored in Start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

public class Engineer : MonoBehaviour
{
    enum ENGINNER_ACTION
    {
        NONE = 0,
        WAIT,
        KICK,
        WALK
    }    
    /// <summary>
    /// Pending action; NONE means nothing new to start this frame.
    /// </summary>
    private ENGINNER_ACTION mEnginnerAction;
    /// <summary>
    /// True after TrunObject(true); MoveCharacter reads it to pick which edge to head for first.
    /// </summary>
    private bool mTrunFlag;

    private Vector3 mLeftPosVec = new Vector3(-320f, -190f, 0);
    private Vector3 mRightPosVec = new Vector3(320f, -190f, 0);

    public float mSpeed;
    public float mMoveSpeed;

    void Start()
    {
        // A stored value of 0 is treated as no saved position, so the engineer starts at the right
        // edge (x 320).
        float temp = PlayerPrefsManager.getPrefsFloat("engineer_pos");
        if (temp == 0)
        {
            gameObject.transform.localPosition = new Vector3(320f, -190f, 0);
        }
        else
        {
            gameObject.transform.localPosition = new Vector3(temp, -190f, 0);
        }
        mEnginnerAction = ENGINNER_ACTION.WALK;
    } // Start()

    void OnEnable()
    {
        // Re-enabling restarts the cycle with a walk, since disabling the object ends its running
        // coroutines.
        mEnginnerAction = ENGINNER_ACTION.WALK;
    }

    // Update is called once per frame
    void Update()
    {
        if (mEnginnerAction != ENGINNER_ACTION.NONE)
        {
            ENGINNER_ACTION action = mEnginnerAction;
            // Cleared before dispatch so the action starts exactly one coroutine; the coroutine
            // later sets a new value through ChackRandomAction.
            mEnginnerAction = ENGINNER_ACTION.NONE;
            EnginnerAction(action);
        }
    } // Update()

    void OnDisable()
    {
        PlayerPrefsManager.setPrefsFloat("engineer_pos", gameObject.transform.localPosition.x);
    }

    void EnginnerAction(ENGINNER_ACTION action)
    {
        switch(action)
        {
        case ENGINNER_ACTION.WAIT:
            StartCoroutine(ActionWait());
            break;
        case ENGINNER_ACTION.KICK:
            StartCoroutine(ActionKick());
            break;
        case ENGINNER_ACTION.WALK:
            StartCoroutine(ActionWalk());
            break;
        }
    } // EnginnerAction()

    void ChackRandomAction()
    {
        // Only results 1 to 3 are mapped; any other value leaves the pending action at NONE and
        // the cycle stops.
        int random = iRandom.Range(1, 4);
        switch(random)
        {
        case 1:
            mEnginnerAction = ENGINNER_ACTION.WAIT;
            break;
        case 2:
            mEnginnerAction = ENGINNER_ACTION.KICK;
            break;
        case 3:
            mEnginnerAction = ENGINNER_ACTION.WALK;
            break;
        }// switch (random)
    } // ChackRandomAction()

    IEnumerator ActionWait()
    {
        // Stopped by name because MoveCharacter is started by name in ActionWalk; a name-based
        // stop only matches such starts.
        StopCoroutine("MoveCharacter");
        yield return new WaitForEndOfFrame();
        gameObject.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "1waiting", true);
        // Divides by the global time scale so the animation plays at normal speed, e.g.
        // Time.timeScale 2 gives a timeScale of 0.5.
        gameObject.GetComponent<SkeletonAnimation>().timeScale = 1f * (1f / Time.timeScale);

        float waitTime = iRandom.Range(3, 11);

        yield return new WaitForSeconds(waitTime);
        ChackRandomAction();
    } // ActionWait()

    IEnumerator ActionKick()
    {
        StopCoroutine("MoveCharacter");
        yield return new WaitForEndOfFrame();
        gameObject.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "2kick", true);
        gameObject.GetComponent<SkeletonAnimation>().timeScale = 1f * (1f / Time.timeScale);

        float waitTime = iRandom.Range(3, 6);

        yield return new WaitForSeconds(waitTime);
        ChackRandomAction();
    } // ActionKick()

    IEnumerator ActionWalk()
    {
        StopCoroutine("MoveCharacter");
        yield return new WaitForEndOfFrame();
        gameObject.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "3walking", true);
        gameObject.GetComponent<SkeletonAnimation>().timeScale = 1f * (1f / Time.timeScale);
        // Movement runs on its own and keeps going after this coroutine's timer ends, until the
        // next action stops it.
        StartCoroutine("MoveCharacter");

        float waitTime = iRandom.Range(10, 21);

        yield return new WaitForSeconds(waitTime);
        ChackRandomAction();
    } // ActionWalk()

    void TrunObject(bool flag)
    {
        // Recorded so a restarted MoveCharacter knows which way the sprite is facing.
        mTrunFlag = flag;
        Quaternion rot = Quaternion.identity;
        if (flag == true)
        {
            // A turned sprite has a nonzero y component, which MoveCharacter checks to decide the
            // next edge.
            rot = new Quaternion(0f, 180, 0f, 0f);
        }

        gameObject.transform.localRotation = rot;
    }

    IEnumerator MoveCharacter()
    { 
        
        Vector3 startVec = gameObject.transform.localPosition;
        Vector3 moveToVec = Vector3.zero;
        if (mTrunFlag == true)
        {
            // Turned sprites head for the right edge (x 320), unturned ones for the left edge (x
            // -320).
            moveToVec = mRightPosVec;
        }
        else
        {
            moveToVec = mLeftPosVec;
        }
        
        while (true)
        {
            // Uses the last frame's delta even though iterations are spaced by mSpeed real
            // seconds, e.g. mMoveSpeed 100 and deltaTime 0.016 move 1.6 units per iteration.
            float step = mMoveSpeed * Time.deltaTime;

            float tempVec = Vector3.Distance(gameObject.transform.localPosition, moveToVec);
            // On reaching the target, the sprite turns and the target swaps to the opposite edge.
            if (tempVec < 0.02f)
            {
                startVec = gameObject.transform.localPosition;
                if (gameObject.transform.localRotation.y == 0)
                {
                    TrunObject(true);
                    moveToVec = mRightPosVec;
                }
                else
                {
                    TrunObject(false);
                    moveToVec = mLeftPosVec;
                }
            }
            
            gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, moveToVec, step);
            
            yield return new WaitForSecondsRealtime(mSpeed);
        }
    }
}
