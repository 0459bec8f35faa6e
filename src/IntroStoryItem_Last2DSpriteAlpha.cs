/*
 * Fades a panel in from this object's world y: within -2.5 to 1, alpha is min(1, 0.5y+1), so y=-1
 * gives 0.5.
 */
using UnityEngine;

public class IntroStoryItem_Last2DSpriteAlpha : MonoBehaviour
{
	public UIPanel mObjectPanel;

	void Update()
	{
		if(transform.position.y >= -2.5f && transform.position.y <= 1.0f)
		{
			mObjectPanel.alpha = Mathf.Min(1, transform.position.y * 0.5f + 1);
		}
	}
}
