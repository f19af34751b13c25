/*
 * Checks that TStaticCache gives null for an unknown key, that a second SetItem replaces the first
 * value, and that Clear forgets everything.
 */
using TCoreLib;
using Xunit;

namespace OrderClient.Tests.TCoreLib
{
    public class TStaticCacheTests
    {
        [Fact]
        public void StoresReplacesAndClearsItems()
        {
            var cache = new TStaticCache();
            Assert.Null(cache.GetItem("k"));
            cache.SetItem("k", 1);
            cache.SetItem("k", 2);
            Assert.Equal(2, cache.GetItem("k"));
            cache.Clear();
            Assert.Null(cache.GetItem("k"));
        }
    }
}
