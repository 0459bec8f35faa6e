using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the stack of open scenes and changes scenes behind a fade. PUSH keeps the current scene
/// (its root is deactivated) under the new one; REPLACE unloads the current scene first. The back
/// key ends the newest back-key layer of the current scene, else returns to the scene below, else
/// raises Exit. Requests made while a change runs wait their turn, in order.
/// </summary>
public class BCSceneManager : MonoSingleton<BCSceneManager>
{
	public enum ACTION
	{
		ACTION_PUSH,
		ACTION_REPLACE
	}

	public delegate IEnumerator FadeHandler(GameObject obj = null, float duration = 0.5f);

	public FadeHandler onFadeIn;
	public FadeHandler onFadeOut;

	public event System.Action Exit;
	public event System.Action<string> SceneChageStart;
	public event System.Action<string> SceneChageEnd;

	/// <summary>
	/// One waiting request: a scene change, or the back key when sceneName is null.
	/// </summary>
	private class Request
	{
		public ACTION action;
		public string sceneName;
		public float duration;
	}

	/// <summary>
	/// The open scenes, the current one last. The first scene (StartMain's) is not on it.
	/// </summary>
	private List<BCScene> sceneStack = new List<BCScene>();
	private Queue<Request> requestQueue = new Queue<Request>();
	private bool isChanging = false;

	void Update()
	{
		if( Input.GetKeyDown(KeyCode.Escape) )
		{
			SetBackKeyAction();
		}
	}

	/// <summary>
	/// The scene on top of the stack, or null before the first scene is loaded.
	/// </summary>
	public BCScene CurrentScene()
	{
		if( sceneStack.Count > 0 )
		{
			return sceneStack[sceneStack.Count - 1];
		}
		return null;
	}

	public void Action(ACTION action, string sceneName, Dictionary<string, object> param = null, float duration = 0.5f)
	{
		Request request = new Request();
		request.action = action;
		request.sceneName = sceneName;
		request.duration = duration;
		AddRequest(request);
	}

	public void SetBackKeyAction()
	{
		AddRequest(new Request());
	}

	private void AddRequest(Request request)
	{
		requestQueue.Enqueue(request);
		if( !isChanging )
		{
			StartCoroutine(RunRequests());
		}
	}

	private IEnumerator RunRequests()
	{
		isChanging = true;
		while( requestQueue.Count > 0 )
		{
			Request request = requestQueue.Dequeue();
			if( request.sceneName == null )
			{
				yield return StartCoroutine(BackKey());
			}
			else
			{
				yield return StartCoroutine(ChangeScene(request.action, request.sceneName, request.duration));
			}
		}
		isChanging = false;
	}

	private IEnumerator ChangeScene(ACTION action, string sceneName, float duration)
	{
		if( SceneChageStart != null ) SceneChageStart(sceneName);
		if( onFadeIn != null ) yield return StartCoroutine(onFadeIn(null, duration));

		BCScene current = CurrentScene();
		if( current != null )
		{
			if( action == ACTION.ACTION_PUSH )
			{
				current.scene.SetActive(false);
			}
			else
			{
				// The old scene stays current while its objects are destroyed.
				SceneManager.UnloadScene(current.name);
				sceneStack.RemoveAt(sceneStack.Count - 1);
			}
		}

		LoadScene(sceneName);

		if( onFadeOut != null ) yield return StartCoroutine(onFadeOut(null, duration));
		if( SceneChageEnd != null ) SceneChageEnd(sceneName);
	}

	private void LoadScene(string sceneName)
	{
		SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);

		// The scene's root is named after the scene and holds its BCScene.
		GameObject root = GameObject.Find(sceneName);
		if( root == null )
		{
			Debug.LogError("BCSceneManager: no scene root " + sceneName);
			return;
		}
		sceneStack.Add(root.GetComponent<BCScene>());
	}

	private IEnumerator BackKey()
	{
		BCScene current = CurrentScene();
		if( current != null )
		{
			BCLayer layer = current.BackKeyLayer();
			if( layer != null )
			{
				// Ending a layer closes the scene's top popup (BCLayer.EndLayer).
				layer.EndLayer();
				yield break;
			}
		}

		if( sceneStack.Count <= 1 )
		{
			if( Exit != null ) Exit();
			yield break;
		}

		BCScene below = sceneStack[sceneStack.Count - 2];
		string belowName = below.name;
		if( SceneChageStart != null ) SceneChageStart(belowName);
		if( onFadeIn != null ) yield return StartCoroutine(onFadeIn(null, 0.5f));

		SceneManager.UnloadScene(current.name);
		sceneStack.RemoveAt(sceneStack.Count - 1);
		below.scene.SetActive(true);

		if( onFadeOut != null ) yield return StartCoroutine(onFadeOut(null, 0.5f));
		if( SceneChageEnd != null ) SceneChageEnd(belowName);
	}
}
