/*
 * Caches one TextWrapInfoClass per text-wrap list, keyed by PossibleTextWrapLists. AddDict inserts
 * or replaces an entry parsed from a settings string. GetDict never returns null: a missing list
 * is first added from an empty string, so later calls return that same entry.
 */
using System.Collections.Generic;

namespace UniversalPosReloaded
{
  public class TextWrapCacheClass
  {
    public enum PossibleTextWrapLists
    {
      Undefined = 0,
      Article = 1,
      Waiter = 2,
      Payform = 3,
      Department = 4,
      Family = 5,
      Famgroup = 6,
      Hotkey = 7,
      Textmodule = 8,
      Constraint = 9

    }

    private Dictionary<PossibleTextWrapLists, TextWrapInfoClass> m_Dict = null;

    private Dictionary<PossibleTextWrapLists, TextWrapInfoClass> Dict
    {
      get
      {
        if(m_Dict == null)
        {
          m_Dict = new Dictionary<PossibleTextWrapLists, TextWrapInfoClass>();
        }
        return m_Dict;
      }
    }

    public void AddDict(PossibleTextWrapLists Liste, string value)
    {
      if(Dict.ContainsKey(Liste))
      {
        Dict[Liste] = new TextWrapInfoClass(value);
      }
      else
      {
        Dict.Add(Liste, new TextWrapInfoClass(value));
      }
    }

    public TextWrapInfoClass GetDict(PossibleTextWrapLists Liste)
    {
      if(!Dict.ContainsKey(Liste))
      {
        AddDict(Liste, "");
      }
      return Dict[Liste];
    }

  }
}
