/*
 * Moves one piece of garbage down the screen, from y 830 to y -830, each frame in Update. It has
 * no coroutine and no tutorial pause. At the bottom it resets with a new random target x and a
 * random garbage sprite. It reads the sprite array from the SpaceExplore_Event four levels above
 * it and restarts its rotation tween for each pass.
 */
using UnityEngine;

public class PlanetScroller3 : MonoBehaviour {
	private SpaceExplore_Event mSpaceExploreEvent;
	private bool mStartFlag = false;
	private float mMoveFloat;

	private int mMinPosX = -280;
	private int mMaxPosX = 280;

	private Vector3 mStartVec = Vector3.zero;
	private Vector3 mMoveVec = Vector3.zero;

	void Start () {
		int x = iRandom.Range(mMinPosX, mMaxPosX);
		gameObject.transform.localPosition = new Vector3(x, 830, 0);

		mStartVec = gameObject.transform.localPosition;
		mMoveVec = new Vector3(gameObject.transform.localPosition.x, -830 ,0);
		mSpaceExploreEvent = gameObject.transform.parent.parent.parent.parent.GetComponent<SpaceExplore_Event>();
		ChangeImg();
	}

	void Update () {
		// At 0.2 per second a pass takes 5 seconds, half the speed of a planet.
		mMoveFloat += Time.deltaTime * 0.2f;
		gameObject.transform.localPosition = Vector3.Lerp(mStartVec, mMoveVec, mMoveFloat);

		float tempVec = Vector3.Distance(gameObject.transform.localPosition, mMoveVec);
		if(tempVec < 1.0f)
			DefaultObject();
	}

	private void DefaultObject() {
		mMoveFloat = 0;
		gameObject.transform.localPosition = new Vector3(0, 830, 0);

		int x = iRandom.Range(mMinPosX, mMaxPosX);
		mMoveVec = new Vector3(x, -830, 0);
		ChangeImg();
	}

	private void ChangeImg() {
		// The index is drawn from mGarbages, so that array must not be empty.
		int i = iRandom.Range(0, mSpaceExploreEvent.mGarbages.Length);
		gameObject.GetComponent<UI2DSprite>().sprite2D = mSpaceExploreEvent.mGarbages[i];
		gameObject.GetComponent<UI2DSprite>().MakePixelPerfect();

		TweenRotation tRotation = gameObject.GetComponent<TweenRotation>();
		tRotation.ResetToBeginning();
		tRotation.PlayForward();
	}
}
