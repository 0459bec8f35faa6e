using UnityEngine;

/// <summary>
/// One mailbox letter. The class name is the name of its server table (LetterData); no is the
/// server object id, type the reward kind (1 gold, 2 cash, 3 rare crop, 4 rare mineral, 5 ticket)
/// and count its amount.
/// </summary>
public class LetterData
{
    private string mNo = string.Empty;
    private string mType = "0";
    private string mCount = "0";
    private string mTitle = string.Empty;
    private string mComment = string.Empty;
    private string mExpireDate = string.Empty;

    public string no { get { return mNo; } set { mNo = value.ToString(); } }
    public int type { get { return int.Parse(mType); } set { mType = value.ToString(); } }
    public long count { get { return long.Parse(mCount); } set { mCount = value.ToString(); } }
    public string title { get { return mTitle; } set { mTitle = value.ToString(); } }
    public string comment { get { return mComment; } set { mComment = value.ToString(); } }
    public string expireDate { get { return mExpireDate; } set { mExpireDate = value.ToString(); } }
}
