/*
 * Holds one skill entry: its number, level, ability, gold price and cash price. Each value is
 * stored as a private string that starts as "0", and the numeric properties are converted on every
 * access.
 */
using UnityEngine;

public class ScienceLabData {

    private string mSkillNo = "0";
    private string mSkillLv = "0";
    private string mSkillAbility = "0";
    private string mGoldPrice = "0";
    private string mCashPrice = "0";

    public ScienceLabData() {

    }

    public int skillNo {
        get {
            return int.Parse (mSkillNo);
        }
        set {
            mSkillNo = value.ToString ();
        }
    }

    public int skillLv {
        get {
            return int.Parse (mSkillLv);
        }
        set {
            mSkillLv = value.ToString ();
        }
    }

    public float skillAbility {
        get {
            return float.Parse (mSkillAbility);
        }
        set {
            mSkillAbility = value.ToString ();
        }
    }

    public string goldPrice {
        get {
            // Unlike the other getters, this one does no parsing and returns the stored text as it
            // is, which is "0" when it was never set.
            return mGoldPrice;
        }
        set {
            mGoldPrice = value.ToString ();
        }
    }

    /// <summary>
    /// The cash price is a parsed int, while the gold price above stays text.
    /// </summary>
    public int cashPrice {
        get {
            return int.Parse (mCashPrice);
        }
        set {
            mCashPrice = value.ToString ();
        }
    }
}
