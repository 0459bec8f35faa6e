/*
 * Fades a sprite in from world y: within -1 to 1, alpha is min(1, 3y+1), so y=-0.2 gives 0.4.
 */
using UnityEngine;

public class IntroStoryItem_SpriteAlpha : MonoBehaviour
{
	public UISprite mObjectSprite;

	void Update()
	{
		if(transform.position.y >= -1.0f && transform.position.y <= 1.0f)
		{
			mObjectSprite.alpha = Mathf.Min(1, transform.position.y * 3.0f + 1);
		}
	}
}
