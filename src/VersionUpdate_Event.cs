/*
 * A "yes" click opens the game's store listing through a market URL; other clicks are ignored.
 */
using UnityEngine;

public class VersionUpdate_Event : EventManager {

	public override void OnClick(GameObject gui) {
		if ("yes".Equals(gui.name))
		{
			GoStore();
		}
	}

	private void GoStore() {
		Application.OpenURL("market://details?id=com.dalrovan.spacefarmertom");
	}
}
