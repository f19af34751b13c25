/*
 * Compares strings in natural order, so numbered names sort as people expect. Both strings are cut
 * into alternating runs of digits and non-digits, and runs at the same position are compared in
 * pairs: numerically when both are digits, otherwise as text. The first unequal pair decides; if
 * all compared pairs match, the longer string sorts later. The shared StringComparer instance fits
 * any API that takes a non-generic IComparer.
 */
using System;
using System.Collections.Generic;

namespace TCoreLib
{
    public class TNumericStringComparer : System.Collections.IComparer
    {
        public static TNumericStringComparer StringComparer =new TNumericStringComparer();

        public int Compare(object x, object y)
        {
            string leftStr = x as string;

            // Any argument that isn't a string makes the pair compare as equal.
            if (leftStr == null)
            {
                return (0);
            }


            string rightStr = y as string;

            if (rightStr == null)
            {
                return (0);
            }


            int leftStrEIdx = leftStr.Length;

            int rightStrEIdx = rightStr.Length;


            int liSIdx = 0;

            int riSIdx = 0;

            while ((liSIdx < leftStrEIdx) && (riSIdx < rightStrEIdx))
            {
                char leftSChar = leftStr[liSIdx];

                char rightSChar = rightStr[riSIdx];


                // Buffers are as long as the whole string; positions past the run stay '\0'.
                char[] leftChars = new char[leftStrEIdx];

                int leftCharsIdx = 0;


                char[] rightChars = new char[rightStrEIdx];

                int rightCharsIdx = 0;


                // Gathers chars while their digit-ness matches the run's first char.
                do
                {
                    leftChars[leftCharsIdx++] = leftSChar;

                    liSIdx++;

                    if (liSIdx >= leftStrEIdx)
                    {
                        break;
                    }


                    leftSChar = leftStr[liSIdx];

                } while (Char.IsDigit(leftSChar) == Char.IsDigit(leftChars[0]));


                do
                {
                rightChars[rightCharsIdx++] = rightSChar;

                riSIdx++;

                if (riSIdx >= rightStrEIdx)
                {
                break;
                }

                rightSChar = rightStr[riSIdx];

                } while (Char.IsDigit(rightSChar) == Char.IsDigit(rightChars[0]));

                string leftComStr = new string(leftChars);

                string rightComStr = new string(rightChars);


                int result;

                if (Char.IsDigit(leftChars[0]) && Char.IsDigit(rightChars[0]))
                {
                    // Leading zeros are dropped, and a shorter number is smaller: "9" sorts before
                    // "10" because length 1 is less than 2; numbers of equal length compare
                    // ordinally.
                    string leftNumber = new string(leftChars, 0, leftCharsIdx).TrimStart('0');

                    string rightNumber = new string(rightChars, 0, rightCharsIdx).TrimStart('0');


                    result = (leftNumber.Length != rightNumber.Length) ? leftNumber.Length.CompareTo(rightNumber.Length) : String.CompareOrdinal(leftNumber, rightNumber);
                }
                else
                {
                    // A text run, or a text run against a digit run, is compared with
                    // culture-sensitive CompareTo.
                    result = leftComStr.CompareTo(rightComStr);
                }

                if (result != 0)
                {
                    return (result);
                }
            }


            // Example: "a01" against "a1" has runs "a"="a" and "01"="1", so the result is 3-2=1.
            return (leftStrEIdx - rightStrEIdx);
        }
    }
}
