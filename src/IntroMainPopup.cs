using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The popups of the intro main scene, opened by name (PopupManager keeps the stack).
/// </summary>
public class IntroMainPopup : PopupManager<IntroMainPopup> {

	public GameObject Coupon;
	public GameObject Letterbox;
	public GameObject LoadData;
	public GameObject LoginInfo;
	public GameObject LoginSupport;
	public GameObject Option;
	public GameObject ReservationReward;

	protected override void SetContents(string objName, string text, object caller, bool twoBtn)
	{
		if( "LoadData".Equals(objName) )
		{
			// The table holds "ud" and "loginType", which the popup's buttons apply.
			checkGameobject.GetComponent<LoadData_Event>().SetTableData(caller as Hashtable);
		}
	}

	/// <summary>
	/// Maps a name to its popup object; null for an unknown name.
	/// </summary>
	public override GameObject checkGameObject(string objName)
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
