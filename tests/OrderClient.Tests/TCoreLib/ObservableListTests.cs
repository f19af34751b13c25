/*
 * Tests that ObservableList raises CollectionChanged for each add, insert, replace, remove and
 * clear that changes the list. Null items, negative indexes and unknown items must be ignored with
 * no event. A recorder turns each event into a string of action, new and old starting index, and
 * added and removed items, so a whole sequence can be compared at once.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using TCoreLib;
using Xunit;

namespace OrderClient.Tests.TCoreLib
{
    public class ObservableListTests
    {
        static List<string> Record(ObservableList<string> list)
        {
            var log = new List<string>();
            // NewItems or OldItems is null for some actions, so an empty array is joined in its
            // place.
            list.CollectionChanged += (s, e) => log.Add($"{e.Action} {e.NewStartingIndex}/{e.OldStartingIndex} +"
                + string.Join(",", (e.NewItems ?? new string[0]).Cast<string>()) + " -" + string.Join(",", (e.OldItems ?? new string[0]).Cast<string>()));
            return log;
        }

        [Fact]
        public void EveryChangeIsReported()
        {
            var list = new ObservableList<string>(new List<string> { "a" });
            var log = Record(list);
            list.Add("b");
            list.Insert(0, "c");
            list[1] = "x";
            // Index 9 lies past the end of the three-item list [c, x, b], so d is appended, not
            // thrown on, and it is reported like a plain Add with index -1.
            list[9] = "d";
            list.Remove("b");
            list.RemoveAt(0);
            Assert.Equal(new[] { "x", "d" }, list);
            Assert.True(list.Exists(i => i == "d"));
            list.Clear();
            Assert.Equal(new[] { "Add -1/-1 +b -", "Add 0/-1 +c -", "Replace 1/1 +x -a", "Add -1/-1 +d -",
                "Remove -1/2 + -b", "Remove -1/0 + -c", "Reset -1/-1 + -" }, log);
        }

        [Fact]
        public void IgnoredCallsChangeNothingAndReportNothing()
        {
            var list = new ObservableList<string> { "a" };
            var log = Record(list);
            list.Add(null);
            list[-1] = "x";
            list.RemoveAt(-1);
            Assert.False(list.Remove("zz"));
            Assert.False(list.Remove(null));
            // An out-of-range read returns null instead of throwing.
            Assert.Null(list[-1]);
            Assert.False(list.Exists(i => i == "zz"));
            Assert.Equal(new[] { "a" }, list);
            Assert.Empty(log);
        }
    }
}
