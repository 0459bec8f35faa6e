/*
 * Holds one explored mineral record, storing every value as a string and exposing typed properties
 * that parse on each read and format on each write.
 */
using UnityEngine;

public class ExploreMineralData
{
    /// <summary>
    /// Every backing string starts as "0" so a fresh object's getters parse without error.
    /// </summary>
    private string	mSeqNo				= "0";
    private string	mExplorerNo		    = "0";
    private string	mExplorerType	    = "0";      // 탐사캐릭터의 작동중인 탐사타입 포인트1, 포인트2, 포인트3의 max값.
    private string	mMineralNo		    = "0";
    private string	mMineralType	    = "0";
    private string	mMineralCount	    = "0";      // Mine을 채광(getResource로 수확)했을 때 가지게 되는 광물의 양.
    private string	mPosX			    = "0";
    private string	mPosY			    = "0";
    private string	mPosZ			    = "0";  

	/// <summary>
	/// int.Parse runs on every read, so a non-numeric backing string throws FormatException and an
	/// out-of-range one OverflowException.
	/// </summary>
	public			int			seqNo		    { get { return int.Parse(mSeqNo); }       set { mSeqNo = value.ToString(); } }
	public			int			explorerNo	    { get { return int.Parse(mExplorerNo); }  set { mExplorerNo = value.ToString(); } }
	public			int			explorerType    { get { return int.Parse(mExplorerType); } set { mExplorerType = value.ToString(); } }
    public          int         mineralNo       { get { return int.Parse(mMineralNo); }   set { mMineralNo = value.ToString(); } }
    public          int         mineralType     { get { return int.Parse(mMineralType); } set { mMineralType = value.ToString(); } }
    public          int         mineralCount    { get { return int.Parse(mMineralCount); } set { mMineralCount = value.ToString(); } }
	/// <summary>
	/// float.Parse and ToString both use the current culture; e.g. 1.5f may be stored as "1,5"
	/// under a comma-decimal culture, which parses back only under a culture with the same
	/// separator.
	/// </summary>
	public			float		posX		    { get { return float.Parse(mPosX); }       set { mPosX = value.ToString(); } }
	public			float		posY		    { get { return float.Parse(mPosY); }       set { mPosY = value.ToString(); } }
	public			float		posZ		    { get { return float.Parse(mPosZ); }       set { mPosZ = value.ToString(); } }
}
