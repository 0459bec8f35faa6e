using UnityEngine;

/// <summary>
/// Typed wrapper over PlayerPrefs for the local save. Keys are passed through unchanged, so a key
/// written here can also be read with PlayerPrefs directly. PlayerPrefs has no long or bool: a long
/// is kept as its decimal text and a bool as the int 1 or 0. A missing key reads as 0, 0f, "" or
/// false.
/// </summary>
public static class PlayerPrefsManager
{
	public static bool CheckPrefsKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static void delatePrefKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public static int getPrefsInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	public static void setPrefsInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static long getPrefsLong(string key)
	{
		string value = PlayerPrefs.GetString(key);
		if( string.IsNullOrEmpty(value) )
		{
			return 0;
		}
		return long.Parse(value);
	}

	public static void setPrefsLong(string key, long value)
	{
		PlayerPrefs.SetString(key, value.ToString());
	}

	public static float getPrefsFloat(string key)
	{
		return PlayerPrefs.GetFloat(key);
	}

	public static void setPrefsFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	public static string getPrefsString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static void setPrefsString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static bool getPrefsBoolean(string key)
	{
		return PlayerPrefs.GetInt(key) == 1;
	}

	public static void setPrefsBoolean(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
