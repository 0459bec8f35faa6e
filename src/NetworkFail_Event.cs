/*
 * Quits the application when the "yes" button is clicked; other buttons are ignored.
 */
using UnityEngine;

public class NetworkFail_Event : EventManager {

	public override void OnClick (GameObject gui)
	{
		if ("yes".Equals (gui.name)) {
			Application.Quit ();
		}
	}
}
