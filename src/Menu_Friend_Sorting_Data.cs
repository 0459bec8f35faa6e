/*
 * Holds a type and number for each friend entry, used to sort friend entries.
 */
using UnityEngine;

public class Menu_Friend_Sorting_Data : MonoBehaviour {

	public int mType;
	public int mNo;

	public void SetData(int type,int no)
	{
		mType=type;
		mNo=no;
	}
}
