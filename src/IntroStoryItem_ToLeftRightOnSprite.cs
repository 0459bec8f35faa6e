/*
 * Each frame while world y is within [-1, 1], slides the left and right objects by y×500 and shows
 * the on-sprite once y is above -0.28.
 */
using UnityEngine;

public class IntroStoryItem_ToLeftRightOnSprite : MonoBehaviour
{
	public GameObject mLeftObj;
	public GameObject mRightObj;
	public GameObject mOnSpriteObj;

	void Update ()
	{
		if(this.transform.position.y < -1 || this.transform.position.y > 1)
		{
			return;
		}

		// Left x never exceeds -185 and right x is never below 145. For example, y=-0.5 gives -250
		// and 250.
		this.mLeftObj.transform.localPosition = new Vector3(Mathf.Min(-185, this.transform.position.y * 500), -30);
		this.mRightObj.transform.localPosition = new Vector3(-Mathf.Min(-145, this.transform.position.y * 500), 27);

		if(this.transform.position.y> -0.28f)
		{
			this.mOnSpriteObj.SetActive(true);
		}
		else
		{
			this.mOnSpriteObj.SetActive(false);
		}
	}
}
