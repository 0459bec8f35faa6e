/*
 * Holds one explorer's fields as text, turning each into an int only when read, so a default of
 * "0" reads as 0 and any text that is not a whole number makes that getter throw; both lists start
 * empty and their setters replace them outright.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One owned explorer (an item of UserData.explorerList): the same fields as UserFarmerData plus
/// collectList, the minerals the explorer carries.
/// </summary>
public class UserExplorerData
{
    private string mNo = "0";
    private string mType = "0";
    private string mRating = "0";
    private string mLevel = "0";
    private string mEnchant = "0";
    private string mPosition = "0";
    private List<int> mSkillList = new List<int>();
    private List<UserExplorerMineralData> mCollectList = new List<UserExplorerMineralData>();

    public int no { get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
    public int type { get { return int.Parse(mType); } set { mType = value.ToString(); } }
    public int rating { get { return int.Parse(mRating); } set { mRating = value.ToString(); } }
    public int level { get { return int.Parse(mLevel); } set { mLevel = value.ToString(); } }
    public int enchant { get { return int.Parse(mEnchant); } set { mEnchant = value.ToString(); } }
    public int position { get { return int.Parse(mPosition); } set { mPosition = value.ToString(); } }
    /// <summary>
    /// A list set here is stored as the same reference, so later changes made through the caller's
    /// list show up in skillList.
    /// </summary>
    public List<int> skillList { get { return mSkillList; } set { mSkillList = value; } }
    public List<UserExplorerMineralData> collectList { get { return mCollectList; } set { mCollectList = value; } }
}
