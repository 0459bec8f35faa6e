/*
 * Layer component that detaches itself from its owning scene when it ends or is disabled. It then
 * closes the popup of whichever of the two named scenes is current. StartLayer is an empty hook
 * for subclasses.
 */
using UnityEngine;

public class BCLayer:MonoBehaviour
{
	public int groupId = 0;

	private BCScene _parentScene = null;
	public bool backKeyEnable = true;

	public BCScene parentScene
	{
		get { return _parentScene; }
		set { _parentScene = value; }
	}

	void OnDisable()
	{
		this.EndLayer();
	}

	public virtual void StartLayer()
	{
	}

	public virtual void EndLayer()
	{
		// Clearing parentScene after removal makes a repeated EndLayer call, for example an
		// explicit one followed by OnDisable, do nothing the second time.
		if(parentScene != null)
		{
			parentScene.RemoveLayer(this);
			parentScene = null;

			if ( "scene_intro_main".Equals(BCSceneManager.Instance.CurrentScene().name) == true ) {
				MonoSingleton<IntroMainPopup>.Instance.ClosePopUP(false);
			} else if ( "scene_ingame".Equals(BCSceneManager.Instance.CurrentScene().name) == true ) {
				MonoSingleton<InGamePopup>.Instance.ClosePopUP(false);
			}
		}
	}
}
