/// <summary>
/// Character kinds of the companion list and book. FARMER_TYPE is also the kind of the catalog
/// characters in UserFarmerData.type / UserExplorerData.type (1; alien workers are 2), and the
/// explorer entries sort after the farmer ones.
/// </summary>
public static class Const
{
	public const int FARMER_TYPE = 1;
	public const int EXPLORER_TYPE = 2;
}
