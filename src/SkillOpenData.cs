/*
 * Holds a rating, skill number and open level as private strings that start as "0". Getters parse
 * them back to int, and setters store int.ToString output.
 */
using UnityEngine;

public class SkillOpenData {

    private string mRating = "0";
    private string mSkillNo = "0";
    private string mOpenLevel = "0";

    public SkillOpenData() {
    
    }

    public int rating {
        get {
            return int.Parse (mRating);
        }
        set {
            mRating = value.ToString ();
        }
    }

    public int skillNo {
        get {
            return int.Parse (mSkillNo);
        }
        set {
            mSkillNo = value.ToString ();
        }
    }

    public int openLevel {
        get {
            // Reads 0 until it is assigned.
            return int.Parse (mOpenLevel);
        }
        set {
            mOpenLevel = value.ToString ();
        }
    }
}
