/*
 * Quits the application when the button named "yes" is clicked; other buttons do nothing.
 */
using UnityEngine;

public class GameCenterLogin_Event : EventManager {

	public override void OnClick (GameObject gui){
		if ("yes".Equals (gui.name)) {
			Application.Quit ();
		}
	}
}
