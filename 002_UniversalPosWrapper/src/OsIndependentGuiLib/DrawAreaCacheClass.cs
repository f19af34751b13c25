/*
 * Keeps draw areas by name in a dictionary created on first use, so callers can register areas and
 * then look them up by name or take any one of them.
 */
using System.Collections.Generic;

namespace OsIndependentGuiLib {
    public class DrawAreaCacheClass {

        private Dictionary<string, OsIndependentDrawArea> m_Cache;

        private Dictionary<string, OsIndependentDrawArea> Cache {
            get {
                if (m_Cache == null)
                    m_Cache = new Dictionary<string, OsIndependentDrawArea>();
                return m_Cache;
            }
        }

        /// <summary>
        /// An area with an empty name is not stored. An area whose name is already present replaces
        /// the earlier entry instead of being ignored.
        /// </summary>
        public void AddToCacheDictIfNotExists(OsIndependentDrawArea Item) {
            if (Item.Name == "")
                return;
            if (Cache.ContainsKey(Item.Name)) {
                Cache[Item.Name] = Item;
                return;
            }
            Cache.Add(Item.Name, Item);
        }

        public bool HasDrawArea(string NameOfDrawArea) {
            return Cache.ContainsKey(NameOfDrawArea);
        }

        public OsIndependentDrawArea GetDrawArea(string NameOfDrawArea) {
            if (HasDrawArea(NameOfDrawArea))
                return Cache[NameOfDrawArea];
            return null;
        }

        /// <summary>
        /// Returns the first entry the dictionary enumerates, or null when the cache is empty.
        /// Dictionary enumeration order is unspecified, so callers should not depend on which area
        /// this returns.
        /// </summary>
        public OsIndependentDrawArea FirstItem() {
            foreach (string key in Cache.Keys) {
                return Cache[key];
            }
            return null;
        }

    }
}
