using System;
using System.Collections.Generic;

/// <summary>
/// Small helpers shared by the scripts.
/// </summary>
public static class Util
{
	// Seconds between ClickEventReceiver's tries to find its receiver.
	public static float yieldTime = 0.1f;

	/// <summary>
	/// A new list with the same items in random order; the list passed in is left as it was.
	/// </summary>
	public static List<T> ShuffleList<T>(List<T> list)
	{
		List<T> result = new List<T>(list);
		for( int i = result.Count - 1; i > 0; i-- )
		{
			int j = iRandom.Range(0, i + 1);
			T temp = result[i];
			result[i] = result[j];
			result[j] = temp;
		}
		return result;
	}

	/// <summary>
	/// A key no other call returns, used for guest ids ("Guest_" + key).
	/// </summary>
	public static string GetUniqueKey()
	{
		return Guid.NewGuid().ToString("N");
	}
}
