using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One scene of the BCSceneManager stack. It sits on the scene's root object, which is named after
/// the scene, so name is the scene name. It keeps the layers opened in it, the newest last.
/// </summary>
public class BCScene : EventManager
{
	private List<BCLayer> layers = new List<BCLayer>();

	/// <summary>
	/// The scene's root object; the scene's scripts sit on it or under it. A property rather than an
	/// inspector field, so the root is always this object.
	/// </summary>
	public GameObject scene
	{
		get { return gameObject; }
	}

	public void AddLayer(BCLayer layer)
	{
		layers.Add(layer);
		layer.parentScene = this;
	}

	public void RemoveLayer(BCLayer layer)
	{
		layers.Remove(layer);
	}

	/// <summary>
	/// The newest layer that the back key may end, or null when there is none.
	/// </summary>
	public BCLayer BackKeyLayer()
	{
		for( int i = layers.Count - 1; i >= 0; i-- )
		{
			if( layers[i] != null && layers[i].backKeyEnable )
			{
				return layers[i];
			}
		}
		return null;
	}
}
