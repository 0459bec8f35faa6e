/*
 * Keeps an Android version, an iPhone version and a books limit as integers, storing each as its
 * decimal string and parsing it back on each read.
 */
using UnityEngine;
using UnityEngine.UI;
using Parse;
using UnityEngine.Advertisements;
using Facebook.Unity;


public class VersionData
{
	/// <summary>
	/// Each backing string starts as "0", so every getter returns 0 until its setter runs.
	/// </summary>
	private string mAndroidVersion = "0";
	private string mIphoneVersion = "0";
	private string mBooksLimitNo = "0";
    
	/// <summary>
	/// Setting 12 stores "12", which the getter parses back to 12.
	/// </summary>
	public int androidVersion{ 
        get 
        { 
            return int.Parse(mAndroidVersion); 
        }
        set
        { 
            mAndroidVersion = value.ToString(); 
        }
    }
    public int iphoneVersion
    {
        get
        {
            return int.Parse(mIphoneVersion);
        }
        set
        {
            mIphoneVersion = value.ToString();
        }
    }
    public int booksLimitNo
    {
        get
        {
            return int.Parse(mBooksLimitNo);
        }
        set
        {
            mBooksLimitNo = value.ToString();
        }
    }
}
