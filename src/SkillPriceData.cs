/*
 * Holds a rating, skill number and price, each kept as a private string starting at "0". Each
 * getter runs int.Parse on it, and each setter stores value.ToString().
 */
using UnityEngine;

public class SkillPriceData {

    private string mRating = "0";
    private string mSkillNo = "0";
    private string mPrice = "0";

    public SkillPriceData() {
    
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

    public int price {
        get {
            // The setter takes only an int, so the stored text always parses back.
            return int.Parse (mPrice);
        }
        set {
            mPrice = value.ToString ();
        }
    }
}
