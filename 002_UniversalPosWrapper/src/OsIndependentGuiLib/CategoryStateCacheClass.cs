/*
 * Records, for each category name, the state names added to it, in the order they were first
 * added. A lazily created TCache keyed by category holds one string list per category.
 * AddToCacheDictIfNotExists fills it, and the query methods only read it.
 */
using System;
using System.Collections.Generic;


using TCoreLib;

namespace OsIndependentGuiLib
{
    public class CategoryStateCacheClass
    {
        private TCache<List<string>> m_Cache;

        /// <summary>
        /// Created on first access, so every member can use Cache without a null check.
        /// </summary>
        private TCache<List<string>> Cache
        {
            get
            {
                if (m_Cache == null)
                {
                    m_Cache = new TCache<List<string>>();
                }
                return m_Cache;
            }
        }

        public CategoryStateCacheClass()
        {
        }

        /// <summary>
        /// An empty category or state is ignored, and a state already in the category's list is not
        /// added again. Each list therefore holds distinct states in first-seen order.
        /// </summary>
        public void AddToCacheDictIfNotExists(string Category, string State)
        {
            if (Category == "") { return; }

            if (State == "") { return; }

            if (!Cache.FindOrCreate(Category).Contains(State))
            {
                Cache.GetItem(Category).Add(State);
            }
            // else State wurde bereits geladen
        }

        public List<string> PossibleCategories()
        {
            return Cache.GetCacheKeys();
        }

        public List<string> PossibleStates(string category)
        {
            if (Cache.Contains(category))
            {
                return Cache.GetItem(category);
            }
            return new List<string>();
        }

        /// <summary>
        /// Returns the state at the end of the list, which is the one most recently added for the
        /// first time; re-adding an existing state does not move it. An unknown or empty category
        /// gives "".
        /// </summary>
        public string LastLoadedState(string category)
        {
            List<string> states = PossibleStates(category);
            if (states.Count == 0) { return ""; }
            return states[states.Count - 1];
        }

        public bool HasCategory(string CategoryName)
        {
            return Cache.Contains(CategoryName);
        }

        public bool HasState(string CategoryName, string StateName)
        {
            return (Cache.Contains(CategoryName)) && (Cache.GetItem(CategoryName).Contains(StateName));   
        }
    }
}
