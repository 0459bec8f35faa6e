using UnityEngine;

/// <summary>
/// One owned stack of a crop or a mineral (an item of UserData.cropList / mineralList). type is 1
/// for a normal item and 2 for a rare one; the local key is "user_crop_{no}_{type}" or
/// "user_mineral_{no}_{type}".
/// </summary>
public class UserCropMineralData
{
    private string mNo = "0";
    private string mType = "0";
    private string mCount = "0";

    public int no { get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
    public int type { get { return int.Parse(mType); } set { mType = value.ToString(); } }
    public int count { get { return int.Parse(mCount); } set { mCount = value.ToString(); } }
}
