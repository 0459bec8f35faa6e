/*
 * Handles a click by testing the in-game event flag, with no action taken.
 */
using UnityEngine;

public class AlienTrace : MonoBehaviour 
{
	void OnClick()
	{
		if(InGame_Event.isInGameEvent)
		{
		}
	}
}
