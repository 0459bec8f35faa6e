/*
 * Holds a level, type and price as private strings. Getters parse the text, setters store ToString
 * output, and unset values read back as zero.
 */
using UnityEngine;

public class LevelUpPriceData {

    private string mLevel = "0";
    private string mType = "0";
    private string mPrice = "0";

    public LevelUpPriceData() {

    }

    public int level {
        get {
            return int.Parse (mLevel);
        }
        set {
            mLevel = value.ToString ();
        }
    }

    public int type {
        get {
            return int.Parse (mType);
        }
        set {
            mType = value.ToString ();
        }
    }

    public long price {
        get {
            // The price is parsed as long rather than int, so it can hold values above
            // int.MaxValue.
            return long.Parse (mPrice);
        }
        set {
            mPrice = value.ToString ();
        }
    }
}
