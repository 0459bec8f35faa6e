/*
 * While world y is within [-1, 1], sets the right object's x to max(30, -500×y).
 */
using UnityEngine;

public class IntroStoryItem_ToRight : MonoBehaviour
{
	public GameObject mRightObj;

	void Update ()
	{
		if(this.transform.position.y < -1 || this.transform.position.y > 1)
		{
			return;
		}
		
		this.mRightObj.transform.localPosition = new Vector3(-Mathf.Min(-30, this.transform.position.y * 500), 60);
	}
}
