using UnityEngine;
using System.Collections;

/// <summary>
/// Asset-bundle download. Here the asset bundles are not used: art comes from Resources through
/// ResourceManager, so a download has nothing to fetch and ends at once. Intro_Main.checkNextScene
/// waits on it before pushing the next scene.
/// </summary>
public class LoadAssetBundle : MonoSingleton<LoadAssetBundle>
{
	public IEnumerator StartDownLoad(bool flag)
	{
		yield break;
	}
}
