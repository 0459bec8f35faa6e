using UnityEngine;

/// <summary>
/// Debug switches. A debug build loads the tables from DataManager.xmlUrl instead of Resources.
/// </summary>
public static class DebugMode
{
	public static bool IsDebugBuild()
	{
		return Debug.isDebugBuild;
	}

	public static void log(string message)
	{
		Debug.Log(message);
	}
}
