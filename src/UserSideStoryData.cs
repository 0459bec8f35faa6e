using UnityEngine;

/// <summary>
/// One read side story (an item of UserData.sideStoryDataList) and whether its share rewards were
/// taken (1) on Facebook and Twitter.
/// </summary>
public class UserSideStoryData
{
    private string mNo = "0";
    private string mFacebookReward = "0";
    private string mTwitterReward = "0";

    public int no { get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
    public int facebookReward { get { return int.Parse(mFacebookReward); } set { mFacebookReward = value.ToString(); } }
    public int twitterReward { get { return int.Parse(mTwitterReward); } set { mTwitterReward = value.ToString(); } }
}
