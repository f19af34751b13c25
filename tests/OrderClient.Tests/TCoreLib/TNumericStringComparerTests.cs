/*
 * Checks that the shared numeric comparer compares runs of digits by value, so a10 follows a9xy. A
 * null or non-string argument must compare as equal.
 */
using TCoreLib;
using Xunit;

namespace OrderClient.Tests.TCoreLib
{
    public class TNumericStringComparerTests
    {
        [Theory]
        [InlineData("a10", "a9xy", 1)]
        [InlineData("b1", "a9", 1)]
        [InlineData("a1", "a1x", -1)]
        [InlineData("a12345678901234567", "a99", 1)]
        [InlineData(null, "a", 0)]
        [InlineData("a", 5, 0)]
        public void ComparesDigitRunsAsNumbers(object x, object y, int sign)
        {
            // Only the sign is compared, because the magnitude a comparer returns is not fixed.
            Assert.Equal(sign, System.Math.Sign(TNumericStringComparer.StringComparer.Compare(x, y)));
        }
    }
}
