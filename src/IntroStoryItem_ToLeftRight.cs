/*
 * While this object's world y is within -1 to 1, slides two objects apart on x by mirrored offsets
 * of min(0, 300y). At y=-0.5 the left one sits at -150 and the right at 150. From y=0 upward both
 * rest at x 0, and outside the range they keep their last place.
 */
using UnityEngine;

public class IntroStoryItem_ToLeftRight : MonoBehaviour
{
	public GameObject mLeftObj;
	public GameObject mRightObj;

	void Update()
	{
		if(transform.position.y >= -1.0f && transform.position.y <= 1.0f)
		{
			mLeftObj.transform.localPosition = new Vector3(Mathf.Min(0, transform.position.y * 300.0f), 0);
			mRightObj.transform.localPosition = new Vector3(-Mathf.Min(0, transform.position.y * 300.0f), 0);
		}
	}
}
