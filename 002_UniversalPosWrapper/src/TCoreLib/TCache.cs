/*
 * Stores values by string key in a Dictionary<string, object> that TCache creates on first use,
 * and TCache<T> acts as a typed front end that casts stored values back to T. Each TCache<T>
 * instance owns its own TCache, so two instances never see each other's entries. Key lists and
 * values come back as fresh copies, so changing them leaves the cache unchanged. An entry whose
 * value is null counts as absent in Contains and FindOrCreate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace TCoreLib
{
    /// <summary>
    /// Global Cache
    /// </summary>
    public class TCache<T> where T : new()
    {


        #region Cache Object
        /// <summary>
        /// Created lazily by the Cache property below, so an unused TCache&lt;T&gt; allocates no
        /// dictionary.
        /// </summary>
        TCache m_Cache;
        TCache Cache
        {
            get
            {
                if (m_Cache == null)
                    m_Cache = new TCache();
                return m_Cache;
            }
        }
        #endregion

        public int Count
        {
            get
            {
                return this.Cache.Count;
            }
        }


        public List<String> GetCacheKeys()
        {
            return this.Cache.GetCacheKeys();
        }

        /// <summary>
        /// Returns the List&lt;object&gt; of values copied at call time, typed as Object.
        /// </summary>
        public Object Values
        {
            get
            {
                return this.Cache.GetValues();
            }
        }

        public List<String> Keys
        {
            get
            {
                return this.Cache.GetCacheKeys();
            }
        }

        /// <summary>
        /// Cache leeren
        /// </summary>
        public void Clear()
        {
            this.Cache.Clear();




        }

        /// <summary>
        /// Prüft ob ein Element definiert ist
        /// </summary>
        /// <param name="ItemName">Name des Eintrage</param>
        /// <returns></returns>
        public Boolean Contains(String ItemName)
        {
            return this.Cache.Containts(ItemName);
        }


        /// <summary>
        /// Ruft einen Eintrag aus dem Cache ab.
        /// </summary>
        /// <param name="ItemName">Name des Eintrages</param>
        /// <returns></returns>
        public T GetItem(String ItemName)
        {
            // A missing key yields null from TCache, which casts to null for reference types and
            // fails for value types.
            return (T)this.Cache.GetItem(ItemName);
        }

        /// <summary>
        /// Setzt einen Wert im Cache.
        /// </summary>
        /// <param name="ItemName">der Name des Einstellungswertes</param>
        /// <param name="Object">der Wert des Einstellungswertes</param>
        /// <returns></returns>
        public void SetItem(String ItemName, T Object)
        {
            this.Cache.SetItem(ItemName, Object);
        }

        /// <summary>
        /// Entfernt ein Item aus dem Cache
        /// </summary>
        /// <param name="ItemName">Der Name des Eintrages</param>
        /// <returns></returns>
        public void RemoveItem(String ItemName)
        {
            this.Cache.RemoveItem(ItemName);
        }


        /// <summary>
        /// Adds a new T when the key is absent or holds null, then reads it back through the cache,
        /// so an existing value is returned unchanged. Example: the first call for "a" stores and
        /// returns a new T, and the next call returns that same object.
        /// </summary>
        public T FindOrCreate(String itemName)
        {
            if (!this.Cache.Containts(itemName))
            {
                T newItem = new T();
                this.Cache.SetItem(itemName, newItem);
            }
            return (T)Cache.GetItem(itemName);
        }


        /// <summary>
        ///  get index of cachedItems by key
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        public Int32 GetPosition(string Index)
        {
            // Gives the key's position in a fresh copy of the key list, or -1 when it is absent;
            // the order is the dictionary's enumeration order.
            return this.GetCacheKeys().IndexOf(Index);
        }





    }


    /// <summary>
    /// Globaler Cache mit Key und Value Dictionary.
    /// </summary>
    public class TCache
    {

        #region Cache Object
        Dictionary<String, Object> m_Dict;
        Dictionary<String, Object> Dict
        {
            get
            {
                if (this.m_Dict == null)
                    this.m_Dict = new Dictionary<String, Object>();
                return this.m_Dict;
            }
        }
        #endregion


        public int Count
        {
            get
            {
                return this.Dict.Keys.Count;
            }
        }

        /// <summary>
        /// cached KeyNames
        /// </summary>
        /// <returns></returns>
        public List<String> GetCacheKeys()
        {
            return this.Dict.Keys.ToList<String>();
        }

        /// <summary>
        /// cached values
        /// </summary>
        /// <returns></returns>
        public List<Object> GetValues()
        {
            return this.Dict.Values.ToList<Object>();
        }


        /// <summary>
        /// Prüft ob ein Element definiert ist
        /// </summary>
        /// <param name="ItemName">Name des Eintrage</param>
        /// <returns></returns>
        public Boolean Containts(String ItemName)
        {
            // Checks the value rather than the key, so a key stored with a null value reports
            // false.
            if (this.GetItem(ItemName) == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Cache leeren
        /// </summary>
        public void Clear()
        {
            this.Dict.Clear();
        }


        /// <summary>
        /// Ruft einen Eintrag aus dem Cache ab.
        /// </summary>
        /// <param name="ItemName">Name des Eintrages</param>
        /// <returns></returns>
        public Object GetItem(String ItemName)
        {
            Object Value = null;
            // A null name returns null here instead of reaching the dictionary, which would throw
            // on a null key.
            if (ItemName != null)
                if (this.Dict.ContainsKey(ItemName))
                    Value = this.Dict[ItemName];

            return Value;
        }

        /// <summary>
        /// Setzt einen Wert im Cache.
        /// </summary>
        /// <param name="ItemName">der Name des Einstellungswertes</param>
        /// <param name="Value">der Wert des Einstellungswertes</param>
        /// <returns></returns>
        public void SetItem(String ItemName, Object Value)
        {
            // Overwrites an existing key or adds a new one, so repeating a key never throws; a
            // null key does throw, from the dictionary.
            if (this.Dict.ContainsKey(ItemName))
                this.Dict[ItemName] = Value;
            else
                this.Dict.Add(ItemName, Value);
        }

        /// <summary>
        /// Entfernt ein Item aus dem Cache
        /// </summary>
        /// <param name="ItemName">Der Name des Eintrages</param>
        /// <returns></returns>
        public void RemoveItem(String ItemName)
        {
            // Removing an unknown key does nothing.
            if (this.Dict.ContainsKey(ItemName))
                this.Dict.Remove(ItemName);
        }



    }
}
