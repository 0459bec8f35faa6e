/*
 * Fades a sprite in from world y: within -2 to 1, alpha is min(1, 3y+2), so y=-0.5 gives 0.5.
 */
using UnityEngine;

public class IntroStoryItem_LastBtnAlpha : MonoBehaviour
{
	public UISprite mObjectSprite;

	void Update()
	{
		if(transform.position.y >= -2.0f && transform.position.y <= 1.0f)
		{
			mObjectSprite.alpha = Mathf.Min(1, transform.position.y * 3.0f + 2.0f);
		}
	}
}
