/*
 * Shortens a string of decimal digits to its leading digits, one decimal place and one letter per
 * group of three digits dropped (A for thousands, B for millions); strings of three or fewer
 * characters come back unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public sealed class NumberSymbolic
{
    private const int symbol_num = 3;
    public NumberSymbolic()
    {

    }

    public static string parseNumberSymbol(string number)
    {
        string num = number;

        if (num.Length > symbol_num)
        {
            bool isComplete = num.Length % 3 == 0;

            int symbolCount = num.Length / 3;
            if (isComplete) symbolCount -= 1;

            // Keeps one digit past the integer part: "1234567" gives symbolCount 2, drops 5 digits
            // to "12", becomes "1.2" and gets B. Past Z the letter wraps and repeats, so
            // symbolCount 27 gives "AA".
            int removeNum = symbolCount * 3 - 1;
            num = num.Remove(num.Length - removeNum, removeNum);
            num = num.Insert(num.Length - 1, ".");

            int startASCII = (int)'A';
            int endASCII = (int)'Z';

            int passCount = 0;
            int totalRangeASCII = startASCII + (symbolCount - 1);
            while (totalRangeASCII > endASCII)
            {
                passCount += 1;
                totalRangeASCII -= (endASCII + 1 - startASCII);
            }

            StringBuilder decimalNumber = new StringBuilder();

            decimalNumber.Append(num);
            decimalNumber.Append((char)totalRangeASCII);
            for (int i = 0; i < passCount; ++i)
            {
                decimalNumber.Append((char)totalRangeASCII);
            }

            return decimalNumber.ToString();
        }
        else
        {
            return number;
        }
    }
}
