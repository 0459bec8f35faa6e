/// <summary>
/// The dataType of DataManager's crop and mineral calls: 1 crop, 2 mineral.
/// </summary>
public enum ITEM_TYPE
{
	CORP = 1,		// crop
	MINERAL = 2
}
