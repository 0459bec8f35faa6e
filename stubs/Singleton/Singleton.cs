// Stand-in for the global Singleton<T> of the company's shared "Become" plugin package (base of
// BecomeParseServer, CouponManager, the Become plugins and PelraRaPlugin). Instance is the live T
// when one exists, else a new GameObject named after T holding it, kept across scene loads.
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					instance = go.AddComponent<T>();
					DontDestroyOnLoad(go);
				}
			}
			return instance;
		}
	}
}
