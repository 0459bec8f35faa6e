/// <summary>
/// The itemType of DataManager's crop and mineral calls: 1 normal, 2 rare.
/// </summary>
public enum CROP_GRADE
{
	GENERAL = 1,
	RARE = 2
}
