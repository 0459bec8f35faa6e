using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One alien-trace group (an item of UserData.alienTraceList) and the trace numbers found in it.
/// The list starts empty, since SetUserAlienTraceData adds to a new group's list at once.
/// </summary>
public class UserAlienTraceData
{
    private string mNo = "0";
    private List<int> mTraceList = new List<int>();

    public int no { get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
    public List<int> traceList { get { return mTraceList; } set { mTraceList = value; } }
}
