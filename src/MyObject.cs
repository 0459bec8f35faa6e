/*
 * Stores gold and cash as strings, converted by int.Parse and ToString on every access. The
 * puzzles setter copies the given list element by element and logs each value.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyObject {

	private List<int> mPuzzles;
	private string mGold = "0";
	private string mCash = "0";
	
	public int gold {
		get {return int.Parse(mGold);}
		set {mGold = value.ToString();}
	}
	public int cash {
		get {return int.Parse(mCash);}
		set {mCash = value.ToString();}
	}
	
	public List<int> puzzles {
		get {return mPuzzles;}
		set {
			// A fresh list is built on each set, so later changes to the caller's list are not
			// seen here.
			mPuzzles = new List<int>();
			for (int i = 0; i < value.Count; i++)
			{
				Debug.Log(value[i].ToString());
				mPuzzles.Add(value[i]);
			}
		}
	}
}
