/*
 * Thin holder that creates a TCache on first use and forwards Clear, GetItem and SetItem to it.
 */
namespace TCoreLib
{
  /// <summary>
  /// interne Cacheklasse
  /// </summary>
 public class TStaticCache
    {
    private TCache m_Cache;
    /// <summary>
    /// Creating the cache lazily means an unused instance allocates nothing.
    /// </summary>
    private TCache Cache
      {
      get
        {
        if (m_Cache == null)
          m_Cache = new TCache();
        return m_Cache;
        }
      set { m_Cache = value; }
      }
    
    public void Clear ()
      {
      Cache.Clear(); 
      }
    
    
    public object GetItem(string name)
      {
      return Cache.GetItem(name);
      }
    
    
    public void SetItem(string name, object Item)
      {
      Cache.SetItem(name, Item);
      }
    }
}
