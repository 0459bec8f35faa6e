/*
 * Hands out mineral objects from a fixed, pre-placed set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExploreFloor : MonoBehaviour {
	
	public GameObject[] mMineralObj;
	public Queue<GameObject> mMineralQueue = new Queue<GameObject>();
	
	// Use this for initialization
	void Start () {
	
	}// Start()
	
	/// <summary>
	/// Returns the first inactive entry of mMineralObj, or null when the array is empty or every
	/// entry is active; the caller must activate it to claim it.
	/// </summary>
	public GameObject GetMineralObject()
	{
		for (int i = 0; i < mMineralObj.Length; i++)
		{
			if (mMineralObj[i].activeSelf == false)
			{
				return mMineralObj[i];
			}
		}// for (int i = 0
		return null;
	}// GetMineralObject()
}
