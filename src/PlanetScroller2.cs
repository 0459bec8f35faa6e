/*
 * Moves one tappable planet down the screen, from y 830 to y -830, in a loop. At the bottom it
 * resets and picks a new random target x and sprite. Each pass it also re-arms the "select" ring
 * tweens and the collider. The sprite arrays and the tutorial flag are read from the
 * SpaceExplore_Event found above it. In the tutorial it freezes once so the player can be guided
 * to tap it.
 */
using UnityEngine;
using System.Collections;

public class PlanetScroller2 : MonoBehaviour {
	public GameObject mSelect;

	private SpaceExplore_Event mSpaceExploreEvent;
	private bool mStartFlag = false;
	private bool tutorialCheckFlag = false;
	private float mMoveFloat;

	private int mMinPosX = -280;
	private int mMaxPosX = 280;

	private Vector3 mStartVec = Vector3.zero;
	private Vector3 mMoveVec = Vector3.zero;

	void Start() {
		int x = iRandom.Range(mMinPosX, mMaxPosX);
		gameObject.transform.localPosition = new Vector3(x, 830, 0);

		mStartVec = gameObject.transform.localPosition;
		mMoveVec = new Vector3(gameObject.transform.localPosition.x, -830 ,0);
		// SpaceExplore_Event must sit four levels up. It parents planets to mPlanetParent, so that
		// object must be three levels below the event object.
		mSpaceExploreEvent = gameObject.transform.parent.parent.parent.parent.GetComponent<SpaceExplore_Event>();
		ChangeImg();
		StartMove();
	}

	void Update() {
		if(MonoSingleton<StartMain>.Instance.isTutorial) {
			if(mSpaceExploreEvent.mTutorialClick || tutorialCheckFlag)
				return;

			// In the tutorial, before any tap, a ring scale of 1.4 or less freezes the planet,
			// places the finger on it and runs Step1. tutorialCheckFlag keeps this from repeating,
			// and TutorialGetReward later calls StartMove to resume.
			if(mSelect.transform.localScale.x <= 1.4f) {
				tutorialCheckFlag = true;
				StopCoroutine("PlanetMove");
				MonoSingleton<Space_Explore_Tutorial>.Instance.SetFingerPosition(gameObject.transform.localPosition);
				StartCoroutine(MonoSingleton<Space_Explore_Tutorial>.Instance.Step1());
			}
		}
	}

	public void StartMove() {
		// Started by name so that Update's StopCoroutine("PlanetMove") can stop it.
		StartCoroutine("PlanetMove");
	}

	private IEnumerator PlanetMove() {
		while (true) {
			// At 0.4 per second a pass takes 2.5 seconds. Lerp clamps at 1, so the distance test
			// is met when the factor reaches 1 at the latest.
			mMoveFloat += Time.deltaTime * 0.4f;
			gameObject.transform.localPosition = Vector3.Lerp(mStartVec, mMoveVec, mMoveFloat);

			float tempVec = Vector3.Distance(gameObject.transform.localPosition, mMoveVec);
			if(tempVec < 1.0f)
				DefaultObject();

			yield return new WaitForEndOfFrame();
		}
	}

	private void DefaultObject() {
		mMoveFloat = 0;
		gameObject.transform.localPosition = new Vector3(0, 830, 0);

		int x = iRandom.Range(mMinPosX, mMaxPosX);
		mMoveVec = new Vector3(x, -830, 0);
		ChangeImg();
	}

	private void ChangeImg() {
		int i = iRandom.Range(0, mSpaceExploreEvent.mPlanets.Length);
		gameObject.GetComponent<UI2DSprite>().sprite2D = mSpaceExploreEvent.mPlanets[i];
		gameObject.GetComponent<UI2DSprite>().MakePixelPerfect();

		// Turns back on the ring and collider that a tap in GiveReward switched off.
		gameObject.transform.FindChild("select").gameObject.SetActive(true);
		gameObject.GetComponent<BoxCollider2D>().enabled = true;
		TweenScale tScale = gameObject.transform.FindChild("select").GetComponent<TweenScale>();
		tScale.ResetToBeginning();
		tScale.PlayForward();
		TweenColor tColor = gameObject.transform.FindChild("select").GetComponent<TweenColor>();
		tColor.ResetToBeginning();
		tColor.PlayForward();
	}
}
