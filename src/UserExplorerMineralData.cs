using UnityEngine;

/// <summary>
/// One stack of minerals carried by an explorer or an explore machine (an item of their
/// collectList); type is 1 for a normal mineral and 2 for a rare one.
/// </summary>
public class UserExplorerMineralData
{
    private string mNo = "0";
    private string mType = "0";
    private string mCount = "0";

    public int no { get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
    public int type { get { return int.Parse(mType); } set { mType = value.ToString(); } }
    public int count { get { return int.Parse(mCount); } set { mCount = value.ToString(); } }
}
