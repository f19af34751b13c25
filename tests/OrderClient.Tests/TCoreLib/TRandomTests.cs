/*
 * Draws 500 values from each TRandom helper and compares the set of distinct results. A range end,
 * list element or enum value that is never produced therefore shows up as a missing member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TCoreLib;
using Xunit;

namespace OrderClient.Tests.TCoreLib
{
    public class TRandomTests
    {
        static HashSet<T> Draw<T>(Func<T> draw) => new HashSet<T>(Enumerable.Range(0, 500).Select(_ => draw()));

        [Fact]
        public void IntegerRangesIncludeBothEnds()
        {
            Assert.Equal(new[] { 1, 2, 3 }, Draw(() => TRandom.Rand(1, 3)).OrderBy(i => i));
            // The one-argument form draws from zero up to its argument inclusive, here 0, 1 and 2.
            Assert.Equal(new[] { 0, 1, 2 }, Draw(() => TRandom.Rand(2)).OrderBy(i => i));
        }

        [Fact]
        public void PicksEveryElementOrEnumValue()
        {
            Assert.Equal(new[] { "a", "b", "c" }, Draw(() => TRandom.Rand(new List<string> { "a", "b", "c" })).OrderBy(s => s));
            Assert.Equal(7, Draw(() => TRandom.RandEnum<DayOfWeek>()).Count);
        }

        [Fact]
        public void DoubleRangeSwapsReversedBoundsAndReturnsEqualBound()
        {
            // Equal bounds return that bound exactly.
            Assert.Equal(2.5, TRandom.Rand(2.5, 2.5));
            // Reversed bounds are swapped, so every draw lies between 2 and 5.
            Assert.All(Draw(() => TRandom.Rand(5.0, 2.0)), d => Assert.InRange(d, 2.0, 5.0));
        }
    }
}
