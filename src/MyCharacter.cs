/*
 * Makes the player's character idle on screen. In game (InGame_Event.isInGameEvent), Start
 * restores the saved x position and may turn the character at random. It then walks between x -320
 * and 320 at y -190; elsewhere it uses helmet animations. Update consumes the single-slot
 * mCharacterAction, and each action coroutine sets an animation and optionally starts
 * MoveCharacter. After a random wait it calls ChackRandomAction to queue the next wait or walk.
 * OnDisable stores x for the next Start.
 */
using UnityEngine;
using System.Collections;

public class MyCharacter : MonoBehaviour {

    enum MYCHARACTER_ACTION
    {
        NONE,
        WAIT,
        WALK,
        WAIT_HELMET,
        WALK_HELMET
    }
    private MYCHARACTER_ACTION mCharacterAction;
    private bool mTrunFlag;

    public float mSpeed;
    public float mMoveSpeed;

    private Vector3 mLeftPosVec = Vector3.zero;
    /// <summary>
    /// Outside the game these bounds stay at Vector3.zero, so the helmet walk heads to the local
    /// origin and turns there.
    /// </summary>
    private Vector3 mRightPosVec = Vector3.zero;

    private bool mIngameFlag;
	// Use this for initialization
	void Start () {

        if (InGame_Event.isInGameEvent)
        {
            mIngameFlag = true;
        }

        if (mIngameFlag)
        {
            // Restores the x saved by OnDisable; y is fixed at -190 regardless of the saved value.
            float xPosVec = PlayerPrefsManager.getPrefsFloat("mycharacter_pos");
            gameObject.transform.localPosition = new Vector3(xPosVec, -190f, 0f);

            int returnFlag = iRandom.Range(1, 3);
            // Turns to face right only when the draw returns 1.
            if (returnFlag.Equals(1))
            {
                TrunObject(true);
            }

            mCharacterAction = MYCHARACTER_ACTION.WALK;

            mLeftPosVec = new Vector3(-320f, -190f, 0f);
            mRightPosVec = new Vector3(320f, -190f, 0f);
        }
        else
        {
            mCharacterAction = MYCHARACTER_ACTION.WALK_HELMET;
        }       
	}
    void Update()
    {
        if (!mCharacterAction.Equals(MYCHARACTER_ACTION.NONE))
        {
            MYCHARACTER_ACTION action = mCharacterAction;
            mCharacterAction = MYCHARACTER_ACTION.NONE;
            CharacterAction(action);
        }
    }
    void OnEnable()
    {
        // OnEnable runs before Start, so Start's choice overrides this first walk. Later
        // re-enables restart the walk of the mode Start chose.
        mCharacterAction = mIngameFlag ? MYCHARACTER_ACTION.WALK : MYCHARACTER_ACTION.WALK_HELMET;
    }
    void OnDisable()
    {
        PlayerPrefsManager.setPrefsFloat("mycharacter_pos", gameObject.transform.localPosition.x);
    }
	
    void CharacterAction(MYCHARACTER_ACTION action)
    {
        switch (action)
        {
            case MYCHARACTER_ACTION.WAIT:
                StartCoroutine(ActionWait());
                break;

            case MYCHARACTER_ACTION.WALK:
                StartCoroutine(ActionWalk());
                break;
            case MYCHARACTER_ACTION.WAIT_HELMET:
                StartCoroutine(ActionHelmetWait());
                break;

            case MYCHARACTER_ACTION.WALK_HELMET:
                StartCoroutine(ActionHelmetWalk());
                break;
        }
    }

    void ChackRandomAction()
    {
        int returnFlag = iRandom.Range(1, 3);
        // A draw other than 1 or 2 queues nothing, leaving the current animation running with no
        // further action.
        switch (returnFlag)
        {
            case 1:
                if (mIngameFlag)
                {
                    mCharacterAction = MYCHARACTER_ACTION.WAIT;
                }
                else
                {
                    mCharacterAction = MYCHARACTER_ACTION.WAIT_HELMET;
                }
                break;
            case 2:
                if (mIngameFlag)
                {
                    mCharacterAction = MYCHARACTER_ACTION.WALK;
                }
                else
                {
                    mCharacterAction = MYCHARACTER_ACTION.WALK_HELMET;
                }
                break;
        }
    }

    IEnumerator ActionWait()
    {
        StopCoroutine("MoveCharacter");

        yield return new WaitForEndOfFrame();
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "2waiting", true);
        // Dividing by Time.timeScale keeps the visible animation speed steady; at a time scale of
        // 2 this sets 0.5.
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = 1f * (1f / Time.timeScale);

        // The random wait is in scaled seconds, so it stretches when game time slows.
        float waitTime = iRandom.Range(3, 11);

        yield return new WaitForSeconds(waitTime);

        ChackRandomAction();
    }


    IEnumerator ActionWalk()
    {
        // Works because MoveCharacter is always started by its string name.
        StopCoroutine("MoveCharacter");

        yield return new WaitForEndOfFrame();
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "1walking", true);
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = 1f * (1f / Time.timeScale);

        StartCoroutine("MoveCharacter");

        float waitTime = iRandom.Range(10, 21);

        yield return new WaitForSeconds(waitTime);

        ChackRandomAction();
    }

    IEnumerator ActionHelmetWait()
    {
        StopCoroutine("MoveCharacter");

        yield return new WaitForEndOfFrame();
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "2waiting_helmet", true);
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = 1f * (1f / Time.timeScale);

        float waitTime = iRandom.Range(3, 11);

        yield return new WaitForSeconds(waitTime);

        ChackRandomAction();
    }

    IEnumerator ActionHelmetWalk()
    {
        StopCoroutine("MoveCharacter");

        yield return new WaitForEndOfFrame();
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "1walking_helmet", true);
        gameObject.GetComponent<Spine.Unity.SkeletonAnimation>().timeScale = 1f * (1f / Time.timeScale);

        StartCoroutine("MoveCharacter");

        float waitTime = iRandom.Range(10, 21);

        yield return new WaitForSeconds(waitTime);

        ChackRandomAction();
    }

    void TrunObject(bool flag)
    {
        mTrunFlag = flag;

        Quaternion q = Quaternion.identity;
        if (flag)
        {
            // Any turned rotation reads back a nonzero y, which MoveCharacter tests to know the
            // facing.
            q = new Quaternion(0, 180, 0, 0);
        }

        gameObject.transform.localRotation = q;
    }

    IEnumerator MoveCharacter()
    {
        // 시작 위치값
        Vector3 startVec = gameObject.transform.localPosition;
        Vector3 moveToVec = Vector3.zero;
        // A turned character heads for the right bound, an unturned one for the left.
        if (mTrunFlag)
        {
            moveToVec = mRightPosVec;
        }
        else
        {
            moveToVec = mLeftPosVec;
        }
        while (true)
        {
            // The step uses the last frame's scaled delta, e.g. mMoveSpeed 60 at 0.016 s moves
            // about 0.96 units per iteration, while iterations are mSpeed real seconds apart.
            float step = mMoveSpeed * Time.deltaTime;

            float tempVec = Vector3.Distance(gameObject.transform.localPosition, moveToVec);
            // Within 0.02 units counts as arrival, which flips the facing and swaps the target
            // bound.
            if (tempVec < 0.02f)
            {
                startVec = gameObject.transform.localPosition;

                // 캐릭터가 우향일 때
                if (gameObject.transform.localRotation.y == 0)
                {
                    TrunObject(true);
                    moveToVec = mRightPosVec;
                }
                else // 캐릭터가 좌향일 때
                {
                    TrunObject(false);
                    moveToVec = mLeftPosVec;
                }
            }

            gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, moveToVec, step);
            // An unscaled wait, so iteration spacing ignores Time.timeScale.
            yield return new WaitForSecondsRealtime(mSpeed);
        }
    }
}
