using System;

/// <summary>
/// Conversions of values kept boxed in Hashtables.
/// </summary>
public static class RCP
{
	// Any boxed number (int, long, ...) or numeric text as an int.
	public static int changeInt(object value)
	{
		return Convert.ToInt32(value);
	}
}
