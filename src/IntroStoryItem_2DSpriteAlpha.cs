/*
 * Fades a UI2DSprite in as this object rises: within world y -2 to 1, alpha is min(1, 1.2y+1), so
 * y=-0.5 gives 0.4; outside that range the last alpha stays.
 */
using UnityEngine;

public class IntroStoryItem_2DSpriteAlpha : MonoBehaviour
{
	public UI2DSprite mStoryBackgroundSprite;

	void Update()
	{
		if(transform.position.y >= -2.0f && transform.position.y <= 1.0f)
		{
			mStoryBackgroundSprite.alpha = Mathf.Min(1, transform.position.y * 1.2f + 1);
		}
	}
}
