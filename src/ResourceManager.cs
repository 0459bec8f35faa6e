using UnityEngine;

/// <summary>
/// Loads art by group and name from the Resources folder "group/name".
/// </summary>
public class ResourceManager : MonoSingleton<ResourceManager>
{
	public Sprite GetSpriteRes(string group, string name)
	{
		return Resources.Load<Sprite>(group + "/" + name);
	}

	public GameObject GetPrefabRes(string group, string name)
	{
		return Resources.Load<GameObject>(group + "/" + name);
	}
}
