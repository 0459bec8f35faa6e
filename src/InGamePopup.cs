using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows the popups of the in-game scene by name and keeps them in a stack, the way MainPopup does,
/// so the most recently opened popup is the one the next close acts on.
/// </summary>
public class InGamePopup : EventManagerSingleTone<InGamePopup> {

	public GameObject checkGameobject;
	public GameObject CharacterInfo;
	public GameObject AlienInfo;
	public GameObject MachineInfo;
	public GameObject SellItem;
	public GameObject Package;
	public GameObject LevelUp;
	public GameObject CharacterOut;
	public GameObject FarmerExplorerRefresh;
	public GameObject ShortageMaterial;
	public GameObject ReservationReward;
	public GameObject CropAllSellItem;
	public GameObject MineralAllSellItem;
	public GameObject PremiumPackage;
	public GameObject PeriodLimit;
	public GameObject BuyCashReward;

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
	/// contents are set before it is activated, because the popup scripts read them in OnEnable.
	/// </summary>
	public void OpenPopUP(string objName, string text = null, CALLBACK callback = null, object caller = null, bool twoBtn = false)
	{
		checkGameobject = checkGameObject(objName);
		if( checkGameobject == null )
		{
			return;
		}

		if( "LevelUp".Equals(objName) || "CharacterOut".Equals(objName) || "FarmerExplorerRefresh".Equals(objName) || "ShortageMaterial".Equals(objName) )
		{
			// Yes/no questions; the work is done by the caller's callback.
			if( text != null )
			{
				checkGameobject.transform.FindChild("boxGroup").transform.FindChild("comment_Label").GetComponent<UILabel>().text = text;
			}
			checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("one").gameObject.SetActive(!twoBtn);
			checkGameobject.transform.FindChild("boxGroup").FindChild("btnGroup").FindChild("two").gameObject.SetActive(twoBtn);
		}
		else if( "CharacterInfo".Equals(objName) || "AlienInfo".Equals(objName) )
		{
			// caller: "type" 1 farmer or 2 explorer, "no", "charType" and "obj", the tapped worker.
			Hashtable to = caller as Hashtable;
			int type = (int)to["type"];
			int no = (int)to["no"];
			int charType = (int)to["charType"];
			GameObject obj = to["obj"] as GameObject;

			if( "CharacterInfo".Equals(objName) )
			{
				checkGameobject.GetComponent<CharacterInfo_Event>().SetData(type, no, charType, obj);
			}
			else
			{
				checkGameobject.GetComponent<AlienInfo_Event>().SetData(type, no, charType, obj);
			}
		}
		else if( "MachineInfo".Equals(objName) )
		{
			// caller: "type" 1 farm or 2 explore machine and "no"; the popup reads them back from
			// its hidden label as "type_no".
			Hashtable to = caller as Hashtable;
			checkGameobject.transform.FindChild("hidden_Label").GetComponent<UILabel>().text = string.Format("{0}_{1}", (int)to["type"], (int)to["no"]);
		}
		else if( "SellItem".Equals(objName) )
		{
			// caller: "dataType" 1 crop or 2 mineral, "itemType" 1 normal or 2 rare, and "itemNo".
			Hashtable to = caller as Hashtable;
			checkGameobject.GetComponent<SellItem_Event>().SetData((int)to["dataType"], (int)to["itemNo"], (int)to["itemType"]);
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
		if( "CharacterInfo".Equals(objName) )
		{
			return CharacterInfo;
		}
		else if( "AlienInfo".Equals(objName) )
		{
			return AlienInfo;
		}
		else if( "MachineInfo".Equals(objName) )
		{
			return MachineInfo;
		}
		else if( "SellItem".Equals(objName) )
		{
			return SellItem;
		}
		else if( "Package".Equals(objName) )
		{
			return Package;
		}
		else if( "LevelUp".Equals(objName) )
		{
			return LevelUp;
		}
		else if( "CharacterOut".Equals(objName) )
		{
			return CharacterOut;
		}
		else if( "FarmerExplorerRefresh".Equals(objName) )
		{
			return FarmerExplorerRefresh;
		}
		else if( "ShortageMaterial".Equals(objName) )
		{
			return ShortageMaterial;
		}
		else if( "ReservationReward".Equals(objName) )
		{
			return ReservationReward;
		}
		else if( "CropAllSellItem".Equals(objName) )
		{
			return CropAllSellItem;
		}
		else if( "MineralAllSellItem".Equals(objName) )
		{
			return MineralAllSellItem;
		}
		else if( "PremiumPackage".Equals(objName) )
		{
			return PremiumPackage;
		}
		else if( "PeriodLimit".Equals(objName) )
		{
			return PeriodLimit;
		}
		else if( "BuyCashReward".Equals(objName) )
		{
			return BuyCashReward;
		}
		return null;
	}
}
