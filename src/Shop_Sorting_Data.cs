/*
 * Holds a shop item's group and item numbers, set together through SetData.
 */
using UnityEngine;

public class Shop_Sorting_Data : MonoBehaviour
{
	public int mItemGroup;
	public int mItemNo;

	public void SetData(int groupNo, int itemNo)
	{
		this.mItemGroup = groupNo;
		this.mItemNo = itemNo;
	}
}
