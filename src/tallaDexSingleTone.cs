/*
 * Keeps one static instance of T, destroying later duplicates in Awake and clearing the reference
 * when the instance is disabled or destroyed.
 */
using UnityEngine;

public class tallaDexSingleTone<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T s_instance;
	public static T Instance { get { return s_instance; } }

	protected virtual void Awake()
	{
		// 유니티의 게임 오브젝트 플러그에 있는건 여기 못들어옴
		if( s_instance != null && Instance != this )
		{
			Destroy( gameObject );
			return;
		}
		// Taken from a scene search rather than this, so it may be another active T object.
		s_instance = FindObjectOfType( typeof( T ) ) as T;

		if( s_instance == null )
		{
			Debug.LogError( "an instance of " + typeof( T ) + "is need in the scene, but ther is none.");
		}
	}

	protected virtual void OnDisable()
	{
		if( s_instance == this )
			s_instance = null;
	}

	protected virtual void OnDestroy()
	{
		if( s_instance == this )
			s_instance = null;
	}
}
