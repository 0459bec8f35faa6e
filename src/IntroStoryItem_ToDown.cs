/*
 * While world y is within -1 to 1, places the target at local (0, min(45, 500y)); y=0.05 gives 25
 * and anything above 0.09 stops at 45.
 */
using UnityEngine;

public class IntroStoryItem_ToDown : MonoBehaviour
{
	public GameObject mDownObj;

	void Update()
	{
		if(transform.position.y >= -1.0f && transform.position.y <= 1.0f)
		{
			mDownObj.transform.localPosition = new Vector3(0, Mathf.Min(45, transform.position.y * 500.0f));
		}
	}
}
