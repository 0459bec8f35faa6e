using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows a scene's popups by name and keeps them in a stack, the way MainPopup does, so the most
/// recently opened popup is the one the next close acts on. A subclass maps the names to its popup
/// objects and fills a popup's contents before it shows.
/// </summary>
public abstract class PopupManager<T> : EventManagerSingleTone<T> where T : MonoSingleton<T> {

	/// <summary>
	/// The popup opened last: state of the running scene, not set in the scene.
	/// </summary>
	[System.NonSerialized]
	public GameObject checkGameobject;

	/// <summary>
	/// Mirrors the Hashtable stack one for one.
	/// </summary>
	public Stack<GameObject> popupStack = new Stack<GameObject>();

	public delegate void CALLBACK(bool bOK, object caller);

	/// <summary>
	/// Each entry holds "gameObject", "callback" and "caller" for one open popup.
	/// </summary>
	private Stack< Hashtable > stack = new Stack< Hashtable >();

	public override void OnClick(GameObject gui)
	{
		if( gui.name.Equals("yes") )
		{
			ClosePopUP(true);
		}
		else if( gui.name.Equals("cancel") )
		{
			ClosePopUP(false);
		}
		else if( gui.name.Equals("close") )
		{
			// Closes without a result; the stored callback is dropped.
			ClosePopUP();
		}
	}

	/// <summary>
	/// Hides the top popup and discards its callback.
	/// </summary>
	public void ClosePopUP()
	{
		Close();
	}

	/// <summary>
	/// Hides the top popup, then calls its callback with the result and the caller it was opened
	/// with.
	/// </summary>
	public void ClosePopUP(bool bOK)
	{
		Hashtable t = Close();
		CALLBACK callback = t == null ? null : t["callback"] as CALLBACK;
		if( callback != null )
		{
			callback(bOK, t["caller"]);
		}
	}

	private Hashtable Close()
	{
		Hashtable t = null;
		if( stack.Count > 0 )
		{
			t = stack.Pop();
			GameObject go = t["gameObject"] as GameObject;
			go.SetActive(false);
		}

		if( popupStack.Count > 0 )
		{
			popupStack.Pop();
		}
		else
		{
			checkGameobject = null;
		}
		return t;
	}

	/// <summary>
	/// objName must be one of the names in checkGameObject, otherwise nothing opens. The popup's
	/// contents are set before it is activated, because the popup scripts read them in OnEnable.
	/// </summary>
	public void OpenPopUP(string objName, string text = null, CALLBACK callback = null, object caller = null, bool twoBtn = false)
	{
		checkGameobject = checkGameObject(objName);
		if( checkGameobject == null )
		{
			return;
		}

		SetContents(objName, text, caller, twoBtn);

		TweenAlpha ta = checkGameobject.transform.FindChild("bg").GetComponent<TweenAlpha>();
		ta.ResetToBeginning();
		ta.PlayForward();

		TweenScale ts = checkGameobject.transform.FindChild("boxGroup").GetComponent<TweenScale>();
		ts.ResetToBeginning();
		ts.PlayForward();

		Hashtable ht = new Hashtable();
		ht.Add("gameObject", checkGameobject);
		ht.Add("callback", callback);
		ht.Add("caller", caller);
		stack.Push(ht);

		popupStack.Push(checkGameobject);

		checkGameobject.gameObject.SetActive(true);
	}

	/// <summary>
	/// Maps a name to its popup object; null for an unknown name.
	/// </summary>
	public abstract GameObject checkGameObject(string objName);

	/// <summary>
	/// Fills the popup named objName (checkGameobject) from the text and caller it is opened with.
	/// </summary>
	protected abstract void SetContents(string objName, string text, object caller, bool twoBtn);
}
