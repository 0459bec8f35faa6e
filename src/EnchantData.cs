/*
 * Holds a level, price and ability as private strings. Each getter parses the stored text, and
 * each setter stores ToString output.
 */
using UnityEngine;

public class EnchantData {

    private string mLevel = "0";
    private string mPrice = "0";
    private string mAbility = "0";

    public EnchantData() {

    }

    public int level {
        get {
            // Only the "0" default or an int's ToString text is ever stored here, so this parse
            // reads numeric text, and an unset level reads as zero.
            return int.Parse (mLevel);
        }
        set {
            mLevel = value.ToString ();
        }
    }

    public int price {
        get {
            return int.Parse (mPrice);
        }
        set {
            mPrice = value.ToString ();
        }
    }

    public float ability {
        get {
            return float.Parse (mAbility);
        }
        set {
            mAbility = value.ToString ();
        }
    }
}
