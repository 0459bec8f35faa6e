using UnityEngine;

/// <summary>
/// One owned farm space machine (an item of UserData.farmSpaceMachineList): its level, the floor it
/// works on and its position there.
/// </summary>
public class UserFarmSpaceMachineData
{
    private string mNo = "0";
    private string mLevel = "0";
    private string mFloor = "0";
    private string mPosX = "0";
    private string mPosY = "0";
    private string mPosZ = "0";

    public int no { get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
    public int level { get { return int.Parse(mLevel); } set { mLevel = value.ToString(); } }
    public int floor { get { return int.Parse(mFloor); } set { mFloor = value.ToString(); } }
    public float posX { get { return float.Parse(mPosX); } set { mPosX = value.ToString(); } }
    public float posY { get { return float.Parse(mPosY); } set { mPosY = value.ToString(); } }
    public float posZ { get { return float.Parse(mPosZ); } set { mPosZ = value.ToString(); } }
}
