using UnityEngine;

/// <summary>
/// The level of one gear (an item of UserData.farmGearList / exploreGearList).
/// </summary>
public class UserGearLevelData
{
    private string mNo = "0";
    private string mLevel = "0";

    public int no { get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
    public int level { get { return int.Parse(mLevel); } set { mLevel = value.ToString(); } }
}
