/*
 * Provides MessagePack persistence for master-data objects. MessagePackHelper converts objects to
 * and from byte arrays and Base64 strings, LZ4-compressed unless Packed is false.
 * StammdatumBaseClass keeps its serializable state in a single string-to-object dictionary
 * accessed through GetValue and SetValue. It moves that state in and out of MessagePack by copying
 * the dictionary into a LoadObjectClass carrier and back into a new instance of the requested
 * type.
 */
using System;
using System.Collections.Generic;

namespace UniversalPosReloaded
{
  public static class MessagePackHelper
  {
    /// <summary>
    /// Uses LZ4 block-array compression; data written with Packed true must be read with Packed
    /// true, and likewise for false.
    /// </summary>
    private static MessagePack.MessagePackSerializerOptions lz4Options = MessagePack.MessagePackSerializerOptions.Standard.WithCompression(MessagePack.MessagePackCompression.Lz4BlockArray);

    /// <summary>
    /// Example: "waiters" becomes "waiters.mpo" inside the fixed relative folder
    /// matrixdata/usr/data/default.
    /// </summary>
    public static String FilenameBuilder(String FileName)
    {
      return TCoreLib.TFile.CombinePaths("matrixdata/usr/data/default", FileName + ".mpo");
    }

    public static T StringToMessagePackObject<T>(String InputString)
    {
      return StringToMessagePackObject<T>(InputString, true);
    }

    /// <summary>
    /// InputString must be Base64, as produced by MessagePackObjectToString; otherwise
    /// Convert.FromBase64String throws FormatException.
    /// </summary>
    public static T StringToMessagePackObject<T>(String InputString, bool Packed)
    {
      return BytesToMessagePackObject<T>(Convert.FromBase64String(InputString), Packed);
    }

    public static T BytesToMessagePackObject<T>(Byte[] InputBytes)
    {
      return BytesToMessagePackObject<T>(InputBytes, true);
    }

    public static T BytesToMessagePackObject<T>(Byte[] InputBytes, bool Packed)
    {
      if(Packed)
      {
        return MessagePack.MessagePackSerializer.Deserialize<T>(InputBytes, lz4Options);
      } else
      {
        return MessagePack.MessagePackSerializer.Deserialize<T>(InputBytes);
      }
    }

    public static String MessagePackObjectToString<T>(T InputObject)
    {
      return MessagePackObjectToString(InputObject, true);
    }

    public static String MessagePackObjectToString<T>(T InputObject, bool Packed)
    {
      var t = MessagePackObjectToByteArray(InputObject, Packed);
      return Convert.ToBase64String(t);
    }

    public static Byte[] MessagePackObjectToByteArray<T>(T InputObject)
    {
      return MessagePackObjectToByteArray(InputObject, true);
    }


    public static Byte[] MessagePackObjectToByteArray<T>(T InputObject, bool Packed)
    {
      if(Packed)
      {
        return MessagePack.MessagePackSerializer.Serialize(InputObject, lz4Options);
      } else
      {
        return MessagePack.MessagePackSerializer.Serialize(InputObject);
      }
    }
  }

  [MessagePack.MessagePackObjectAttribute(false)]
  public abstract class StammdatumBaseClass: IComparable
  {
    /// <summary>
    /// FavouriteState has no explicit value and so becomes 62, one after ByTime.
    /// </summary>
    public enum PossibleDataSorting
    {
      UnSorted = 0,
      Id = 1,
      Name = 2,
      Prio = 3,
      Plu = 4,
      TableNumber = 20,
      PartyNumber = 21,
      Amount = 40,
      Price = 41,
      BillNumber = 50,
      ByDate = 60,
      ByTime = 61,
      FavouriteState
    }

    [MessagePack.IgnoreMemberAttribute]
    public StringConstantsStruct StringConstansts;

    /// <summary>
    /// The only serialized member, at key 0; it is created lazily, so reading it never yields null.
    /// </summary>
    [MessagePack.KeyAttribute(0)]
    public Dictionary<string, object> CentralSaveDict
    {
      get
      {
        if(m_CentralSaveDict == null)
        {
          m_CentralSaveDict = new Dictionary<string, object>();
        }
        return m_CentralSaveDict;
      }
      set
      {
        m_CentralSaveDict = value;
      }
    }

    private Dictionary<string, object> m_CentralSaveDict;

    /// <summary>
    /// Returns DefaultValue when the attribute is absent. A stored value of another type goes
    /// through Convert.ChangeType, because values read back as object need not keep their original
    /// type. If the conversion throws, the error is logged and DefaultValue is returned.
    /// </summary>
    protected Typ GetValue<Typ>(string Attribut, Typ DefaultValue)
    {
      Typ result;
      if(CentralSaveDict.ContainsKey(Attribut))
      {
        try
        {
          var stored = CentralSaveDict[Attribut];
          result = stored is Typ ? (Typ)stored : (Typ)Convert.ChangeType(stored, typeof(Typ));
        }
        catch(Exception e)
        {
          Type ft = typeof(Typ);
          TCoreLib.TLog.ErrorException("Error in GetValue: Could not Convert" + Attribut + " to type" + ft.ToString(), e);
          result = DefaultValue;
        }
      }
      else
      {
        result = DefaultValue;
      }

      return result;
    }

    /// <summary>
    /// Removes the entry when value equals DefaultValue, so the dictionary holds only non-default
    /// values. GetValue then restores the value from its own default, so both calls must use the
    /// same DefaultValue.
    /// </summary>
    protected void SetValue<Typ>(string Attribut, Typ value, Typ DefaultValue)
    {
      if(object.Equals(value, DefaultValue))
      {
        if(CentralSaveDict.ContainsKey(Attribut))
        {
          CentralSaveDict.Remove(Attribut);
        }
      }
      else
      {
        if(CentralSaveDict.ContainsKey(Attribut))
        {
          CentralSaveDict[Attribut] = value;
        }
        else
        {
          CentralSaveDict.Add(Attribut, value);
        }
      }

    }

    public abstract void FillFromNode(System.Xml.XmlNode Node);

    private void Init(int id)
    {
      InitStringConstansts();
    }

    public abstract void InitStringConstansts();

    public abstract string GetKeyValue();

    public abstract string GetKeyValueBySortCriteria();

    #region "ctor"
    /// <summary>
    /// Calls the abstract InitStringConstansts from the base constructor, so overrides run before
    /// the derived constructor body and can rely only on field initializers.
    /// </summary>
    public StammdatumBaseClass()
    {
      InitStringConstansts();
    }

    /// <summary>
    /// FillFromNode likewise runs before the derived constructor body.
    /// </summary>
    public StammdatumBaseClass(System.Xml.XmlNode Node)
    {
      InitStringConstansts();
      FillFromNode(Node);

    }
    #endregion

    /// <summary>
    /// Compares sort keys with TNumericStringComparer. If anything throws, for example when obj is
    /// not a StammdatumBaseClass, the exception is logged and -1 is returned.
    /// </summary>
    public int CompareTo(object obj)
    {
      var result = -1;

      try
      {
        result = TCoreLib.TNumericStringComparer.StringComparer.Compare(GetKeyValueBySortCriteria(), ((StammdatumBaseClass)obj).GetKeyValueBySortCriteria());
      }
      catch(Exception ex)
      {
        TCoreLib.TLog.ErrorException("StammdatumBaseClass CompareTo", ex);
      }

      return result;
    }

    /// <summary>
    /// Copies the dictionary reference into a LoadObjectClass, so every subtype serializes through
    /// one concrete type; the result is LZ4-packed Base64.
    /// </summary>
    public String ToMessagePackString()
    {
      var MPO = new LoadObjectClass();
      MPO.CentralSaveDict = CentralSaveDict;
      var result = MessagePackHelper.MessagePackObjectToString(MPO);
      return result;
    }

    /// <summary>
    /// Reverses ToMessagePackString: the new Typ gets its constructor-set string constants plus the
    /// decoded dictionary, and FillFromNode is not run.
    /// </summary>
    public static Typ CreateFromMessagePackString<Typ>(string str) where Typ : StammdatumBaseClass, new()
    {
      var MPO = MessagePackHelper.StringToMessagePackObject<LoadObjectClass>(str);
      var result = new Typ();
      result.CentralSaveDict = MPO.CentralSaveDict;
      return result;
    }

    public struct StringConstantsStruct
    {
      public string GetListCommand;
      public string ParentNoteTag;
      public string ChildNoteTag;
      public string ChildAlternateNoteTag;
    }
  }

  /// <summary>
  /// Concrete subclass with no behaviour of its own, used as the serialization carrier for
  /// CentralSaveDict.
  /// </summary>
  [MessagePack.MessagePackObjectAttribute(false)]
  public class LoadObjectClass: StammdatumBaseClass
  {
    public override void FillFromNode(System.Xml.XmlNode Node)
    {
    }

    public override string GetKeyValue()
    {
      return "";
    }

    public override string GetKeyValueBySortCriteria()
    {
      return "";
    }

    public override void InitStringConstansts()
    {
    }
  }
}
