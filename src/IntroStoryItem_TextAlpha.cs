/*
 * Fades a label in from world y: within -3 to 3, alpha is min(1, 2y+1), so y=-0.25 gives 0.5.
 */
using UnityEngine;

public class IntroStoryItem_TextAlpha : MonoBehaviour
{
	public UILabel mLabelText;

	void Update()
	{
		if(transform.position.y >= -3.0f && transform.position.y <= 3.0f)
		{
			mLabelText.alpha = Mathf.Min(1, transform.position.y * 2.0f + 1);
		}
	}
}
