/*
 * Holds the type and price that GearLab_Event's compare2 sorts machine rows by.
 */
using UnityEngine;

public class ShopWorker_Sorting_Data : MonoBehaviour {

	public int mType;
	public int mPrice;

	public void SetData(int type,int price)
	{
		mType=type;
		mPrice=price;
	}
}
