using UnityEngine;

/// <summary>
/// Base of the scene singletons. Instance is the live T of the loaded scenes; when there is none, a
/// new object named after T is made to hold one and kept across scene loads. No Awake is declared
/// here: subclasses such as StartMain and Intro_Main have their own, and the lookup does not need
/// one.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T mInstance = null;

	public static T Instance
	{
		get
		{
			// A destroyed instance compares equal to null, so a scene change that destroyed the
			// cached one makes the next call look again.
			if( mInstance == null )
			{
				mInstance = FindObjectOfType( typeof( T ) ) as T;

				if( mInstance == null )
				{
					GameObject go = new GameObject( typeof( T ).Name );
					mInstance = go.AddComponent<T>();
					DontDestroyOnLoad( go );
				}
			}
			return mInstance;
		}
	}
}
