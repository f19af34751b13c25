/*
 * Holds one object cache that is created on the first access of Cache, so later accesses on the
 * same instance return that same cache.
 */
using TCoreLib;

namespace OsIndependentGuiLib
{
    public class BitmapCacheClass
    {
        TCache<object> m_Cache;
        public TCache<object> Cache
        {
            get
            {
                if (m_Cache == null)
                {
                    m_Cache = new TCache<object>();
                }
                return m_Cache;
            }
        }
    }
}
