using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The popups of the in-game scene, opened by name (PopupManager keeps the stack).
/// </summary>
public class InGamePopup : PopupManager<InGamePopup> {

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

	protected override void SetContents(string objName, string text, object caller, bool twoBtn)
	{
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
	}

	/// <summary>
	/// Maps a name to its popup object; null for an unknown name.
	/// </summary>
	public override GameObject checkGameObject(string objName)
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
