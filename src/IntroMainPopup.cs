using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows the popups of the intro main scene by name and keeps them in a stack, the way MainPopup
/// does, so the most recently opened popup is the one the next close acts on.
/// </summary>
public class IntroMainPopup : EventManagerSingleTone<IntroMainPopup> {

	public GameObject checkGameobject;
	public GameObject Coupon;
	public GameObject Letterbox;
	public GameObject LoadData;
	public GameObject LoginInfo;
	public GameObject LoginSupport;
	public GameObject Option;
	public GameObject ReservationReward;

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
		if( stack.Count > 0 )
		{
			Hashtable t = stack.Pop();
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
	}

	/// <summary>
	/// Hides the top popup, then calls its callback with the result and the caller it was opened
	/// with.
	/// </summary>
	public void ClosePopUP(bool bOK)
	{
		if( stack.Count > 0 )
		{
			Hashtable t = stack.Pop();
			GameObject go = t["gameObject"] as GameObject;
			go.SetActive(false);

			CALLBACK callback = t["callback"] as CALLBACK;
			if( callback != null )
			{
				callback(bOK, t["caller"]);
			}
		}

		if( popupStack.Count > 0 )
		{
			popupStack.Pop();
		}
		else
		{
			checkGameobject = null;
		}
	}

	/// <summary>
	/// objName must be one of the names in checkGameObject, otherwise nothing opens. The popup's
	/// contents are set before it is activated, so its OnEnable sees them.
	/// </summary>
	public void OpenPopUP(string objName, string text = null, CALLBACK callback = null, object caller = null, bool twoBtn = false)
	{
		checkGameobject = checkGameObject(objName);
		if( checkGameobject == null )
		{
			return;
		}

		if( "LoadData".Equals(objName) )
		{
			// The table holds "ud" and "loginType", which the popup's buttons apply.
			checkGameobject.GetComponent<LoadData_Event>().SetTableData(caller as Hashtable);
		}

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
	public GameObject checkGameObject(string objName)
	{
		if( "Coupon".Equals(objName) )
		{
			return Coupon;
		}
		else if( "Letterbox".Equals(objName) )
		{
			return Letterbox;
		}
		else if( "LoadData".Equals(objName) )
		{
			return LoadData;
		}
		else if( "LoginInfo".Equals(objName) )
		{
			return LoginInfo;
		}
		else if( "LoginSupport".Equals(objName) )
		{
			return LoginSupport;
		}
		else if( "Option".Equals(objName) )
		{
			return Option;
		}
		else if( "ReservationReward".Equals(objName) )
		{
			return ReservationReward;
		}
		return null;
	}
}
