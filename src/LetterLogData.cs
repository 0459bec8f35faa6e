/*
 * Holds one letter log entry, keeping type and count as strings that are parsed on each read.
 */
using UnityEngine;

public class LetterLogData
{
    private string mUserID = string.Empty;
    private string mType = "0";
    private string mCount = "0";
    private string mTitle = string.Empty;

    /// <summary>
    /// value.ToString() throws NullReferenceException when null is assigned.
    /// </summary>
    public string userID { get { return mUserID; } set { mUserID = value.ToString(); } }
    public int type { get { return int.Parse(mType); } set { mType = value.ToString(); } }
    public long count { get { return long.Parse(mCount); } set { mCount = value.ToString(); } }
    public string title { get { return mTitle; } set { mTitle = value.ToString(); } }
}
