/// <summary>
/// Premium package kinds. The number is the last part of the buff keys "buff_open_time_{n}",
/// which DataManager.LoadUserData reads as 1, 2 and 5.
/// </summary>
public class PremiumPackageManager
{
	public enum PackageType
	{
		DOUBLE_CROP = 1,
		PLUS_MINERAL = 2,
		SPACE_ADVENTURE = 5
	}
}
