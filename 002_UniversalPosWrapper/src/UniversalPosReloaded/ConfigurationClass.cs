/*
 * Holds one terminal configuration as six string dictionaries and answers typed questions about
 * it. FillFromNode fills the dictionaries from the child sections of an XML node. Each getter
 * looks up a fixed key in one dictionary and falls back to a hard-coded default when the key is
 * absent, converting through TConvertClass where a number or flag is wanted. Payment settings are
 * routed by payform id: the configured BlueCode and Softpay payform ids decide which set of
 * merchant keys is read. Printer sequences and text-wrap settings are derived from the
 * dictionaries and cached, so they reflect the data present when they were first built.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TCoreLib;
using TDeviceLib;

namespace UniversalPosReloaded
{
  public class ConfigurationClass: StammdatumBaseClass
  {
    /// <summary>
    /// Target of the numeric tableselectmode profile setting; TableSelection decides which number
    /// picks which member.
    /// </summary>
    public enum PossibleTableSelection
    {
      ListSelection,
      NumericBlockSelection,
      TransponderSelection,
      Buttons
    }
    public enum PossibleWaiterLoginSelection
    {
      ListSelection,
      NumericBlockSelection,
      TransponderSelection
    }

    /// <summary>
    /// FillFromNode fills these dictionaries, one per XML section. Because they are field
    /// initializers, they already exist when the base constructor calls FillFromNode, before this
    /// class's constructor body runs.
    /// </summary>
    public Dictionary<string, string> ServerDict = new Dictionary<string, string>();
    public Dictionary<string, string> TerminalDict = new Dictionary<string, string>();
    public Dictionary<string, string> DeviceSettingsDict = new Dictionary<string, string>();
    public Dictionary<string, string> DeviceDict = new Dictionary<string, string>();
    public Dictionary<string, string> ProfileDict = new Dictionary<string, string>();
    public Dictionary<string, string> SettingDict = new Dictionary<string, string>();

    /// <summary>
    /// Created on first use through TextWrapCache and filled by FillTextWrapCache.
    /// </summary>
    private TextWrapCacheClass m_TextWrapCache;

    private TextWrapCacheClass TextWrapCache
    {
      get
      {
        if(m_TextWrapCache == null)
        {
          m_TextWrapCache = new TextWrapCacheClass();
        }

        return m_TextWrapCache;
      }

    }

    /// <summary>
    /// Built once by GetPrinterSequences and then reused; null means it has not been built yet.
    /// </summary>
    private TDeviceLib.PrinterSequencesClass m_PrinterSequences = null;

    /// <summary>
    /// Excluded from MessagePack because it is computed from ProfileDict; it stays false unless the
    /// vibracallon entry converts to true.
    /// </summary>
    [MessagePack.IgnoreMemberAttribute]
    public bool DoVibrate
    {
      get
      {
        var value = false;
        if(ProfileDict.ContainsKey("vibracallon"))
        {
          value = TConvertClass.StringToBool(ProfileDict["vibracallon"]);
        }
        return value;
      }
    }

    /// <summary>
    /// Defaults to true, so the reason is asked unless the device sets Discountreason to a false
    /// value; AskPriceChangeReason follows the same rule.
    /// </summary>
    public bool AskDiscountReason()
    {
      var value = true;
      if(DeviceDict.ContainsKey("Discountreason"))
      {
        value = TConvertClass.StringToBool(DeviceDict["Discountreason"]);
      }
      return value;
    }

    public bool AskPriceChangeReason()
    {
      var value = true;
      if(DeviceDict.ContainsKey("Pricechangereason"))
      {
        value = TConvertClass.StringToBool(DeviceDict["Pricechangereason"]);
      }
      return value;
    }

    /// <summary>
    /// Walks every PossibleTextWrapLists member, Undefined included, and stores an entry built from
    /// the device key formed by the member name plus "textwrap", for example "Articletextwrap". A
    /// missing key stores the entry built from an empty string. Calling this again replaces the
    /// existing entries.
    /// </summary>
    public void FillTextWrapCache()
    {
      foreach(TextWrapCacheClass.PossibleTextWrapLists item in Enum.GetValues(typeof(TextWrapCacheClass.PossibleTextWrapLists)))
      {
        var wrapString = "";
        var key = item.ToString() + "textwrap";
        if(DeviceDict.ContainsKey(key))
        {
          wrapString = DeviceDict[key];
        }
        TextWrapCache.AddDict(item, wrapString);
      }
    }

    /// <summary>
    /// If FillTextWrapCache has not run for this list, GetDict creates the entry from an empty
    /// string instead of returning null.
    /// </summary>
    public TextWrapInfoClass GetTextWrap(TextWrapCacheClass.PossibleTextWrapLists Liste)
    {
      return TextWrapCache.GetDict(Liste);
    }

    /// <summary>
    /// Defaults to 9 when Eanminlen is absent.
    /// </summary>
    public int GetEanMinLength()
    {
      var value = 9;
      if(DeviceDict.ContainsKey("Eanminlen"))
      {
        value = TConvertClass.StringToInt(DeviceDict["Eanminlen"]);
      }

      return value;
    }

    public bool ThemeNameSpecified()
    {
      var key = "Theme";
      return DeviceDict.ContainsKey(key);
    }

    /// <summary>
    /// Returns the literal "ThemeNotFound" rather than an empty string when no theme is set;
    /// ThemeNameSpecified tests the same key without the sentinel.
    /// </summary>
    public string GetThemeName()
    {
      var result = "";
      var key = "Theme";
      if(DeviceDict.ContainsKey(key))
      {
        result = DeviceDict[key];
      } else
      {
        result = "ThemeNotFound";
      }

      return result;
    }

    [MessagePack.IgnoreMemberAttribute]
    public PossibleWaiterLoginSelection WaiterLoginSelection
    {
      get
      {
        // Stored modes 0, 1 and 2 select list, numeric-block and transponder login. Any other
        // number, or a missing key, leaves ListSelection.
        PossibleWaiterLoginSelection selection = PossibleWaiterLoginSelection.ListSelection;
        if(ProfileDict.ContainsKey("waiterselectmode"))
        {
          switch(TConvertClass.StringToInt(ProfileDict["waiterselectmode"]))
          {
            case 0:
              selection = PossibleWaiterLoginSelection.ListSelection;
              break;
            case 1:
              selection = PossibleWaiterLoginSelection.NumericBlockSelection;
              break;
            case 2:
              selection = PossibleWaiterLoginSelection.TransponderSelection;
              break;
          }
        }

        return selection;
      }
    }

    [MessagePack.IgnoreMemberAttribute]
    public PossibleTableSelection TableSelection
    {
      get
      {
        // Same scheme as WaiterLoginSelection with a fourth mode: 3 selects Buttons, and other
        // numbers fall back to ListSelection.
        PossibleTableSelection selection = PossibleTableSelection.ListSelection;
        if(ProfileDict.ContainsKey("tableselectmode"))
        {
          switch(TConvertClass.StringToInt(ProfileDict["tableselectmode"]))
          {
            case 0:
              selection = PossibleTableSelection.ListSelection;
              break;
            case 1:
              selection = PossibleTableSelection.NumericBlockSelection;
              break;
            case 2:
              selection = PossibleTableSelection.TransponderSelection;
              break;
            case 3:
              selection = PossibleTableSelection.Buttons;
              break;
          }
        }

        return selection;
      }
    }

    /// <summary>
    /// The parameterless constructor lets this type satisfy the new() constraint of
    /// CreateFromMessagePackString and BuildGetStammdatumTelegramm.
    /// </summary>
    public ConfigurationClass()
    {
    }

    /// <summary>
    /// The base constructor sets the string constants first and then runs FillFromNode on Node.
    /// </summary>
    public ConfigurationClass(XmlNode Node) : base(Node)
    {
    }

    /// <summary>
    /// -1 signals that no default menu card is configured; GetFixedWaiterId uses the same sentinel.
    /// </summary>
    public int GetDefaultMenuCardId()
    {
      var id = -1;
      if(TerminalDict.ContainsKey("ommenucard"))
      {
        id = TConvertClass.StringToInt(TerminalDict["ommenucard"]);
      }

      return id;
    }

    public int GetFixedWaiterId()
    {
      var id = -1;
      if(TerminalDict.ContainsKey("waiter"))
      {
        id = TConvertClass.StringToInt(TerminalDict["waiter"]);
      }

      return id;
    }

    /// <summary>
    /// Returns false and leaves table and party untouched when there is no "table" entry. Otherwise
    /// it sets table, and sets party from "party", or to 1 when that entry is missing. Example:
    /// table=12 with no party gives table 12, party 1 and a result of true.
    /// </summary>
    public bool GetFixedTableNum(ref int table, ref int party)
    {
      var result = false;
      if(TerminalDict.ContainsKey("table"))
      {
        table = TConvertClass.StringToInt(TerminalDict["table"]);
        party = 1;
        if(TerminalDict.ContainsKey("party"))
        {
          party = TConvertClass.StringToInt(TerminalDict["party"]);
        }
        result = true;
      }

      return result;
    }

    /// <summary>
    /// Splits epayterminals on ';' and keeps only positive ids, dropping repeats while keeping
    /// first-seen order; "3;0;3;7" yields [3, 7]. An absent key gives an empty list, not null.
    /// </summary>
    public List<int> GetEpayTerminalIdList()
    {
      var result = new List<int>();
      if(TerminalDict.ContainsKey("epayterminals"))
      {
        var parts = TerminalDict["epayterminals"].Split(';');
        foreach(var part in parts)
        {
          var id = TConvertClass.StringToInt(part);
          if(id > 0 && !result.Contains(id))
          {
            result.Add(id);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Collects every DeviceSettingsDict entry whose key starts with "sequence_". Each becomes the
    /// NachKomma part of the key (separator "_"), then "=", then the value, and
    /// PrinterSequencesClass parses those lines. The result is cached, so settings loaded after the
    /// first call are not picked up.
    /// </summary>
    public PrinterSequencesClass GetPrinterSequences()
    {
      if(m_PrinterSequences == null)
      {
        var strlist = new List<String>();
        foreach(var key in DeviceSettingsDict.Keys)
        {
          if(key.StartsWith("sequence_"))
          {
            var tmp = TConvertClass.NachKomma(key, "_");
            tmp = tmp + "=" + DeviceSettingsDict[key];
            strlist.Add(tmp);
          }
        }

        m_PrinterSequences = new PrinterSequencesClass();
        m_PrinterSequences.FillFromContentLines(strlist);
      }

      return m_PrinterSequences;
    }

    /// <summary>
    /// Built fresh on each call from keys starting with "mapping_": the NachKomma part of the key
    /// becomes the dictionary key, and the value is converted to a payform id. Two mapping keys
    /// that yield the same part make Dictionary.Add throw ArgumentException.
    /// </summary>
    public Dictionary<string, int> GetPayformMappingDict()
    {
      var ret = new Dictionary<string, int>();
      foreach(var key in DeviceSettingsDict.Keys)
      {
        if(key.StartsWith("mapping_"))
        {
          var containKey = TConvertClass.NachKomma(key, "_");
          var payformId = TConvertClass.StringToInt(DeviceSettingsDict[key]);
          ret.Add(containKey, payformId);
        }
      }

      return ret;
    }

    public bool UseOfficeColors()
    {
      var value = false;
      if(DeviceDict.ContainsKey("Useofficecolors"))
      {
        // The false default is also passed to StringToBool as its fallback.
        value = TConvertClass.StringToBool(DeviceDict["Useofficecolors"], value);
      }
      return value;
    }


    /// <summary>
    /// Defaults to the loopback address over http when epayserver is absent; the port comes
    /// separately from GetEpayPort, with a default of 5000.
    /// </summary>
    public string GetEPayServer()
    {
      var value = "http://127.0.0.1";
      if(DeviceSettingsDict.ContainsKey("epayserver"))
      {
        value = DeviceSettingsDict["epayserver"];
      }

      return value;
    }

    public int GetEpayPort()
    {
      var value = 5000;
      if(DeviceSettingsDict.ContainsKey("epayport"))
      {
        value = TConvertClass.StringToInt(DeviceSettingsDict["epayport"], value);
      }
      return value;
    }

    /// <summary>
    /// 5000 serves both as the missing-key default and as the fallback handed to StringToLong; the
    /// log getters below follow the same pattern.
    /// </summary>
    public long GetSocketResendTimeOut()
    {
      var value = 5000l;
      if(DeviceSettingsDict.ContainsKey("socketresendtimeout"))
      {
        value = TConvertClass.StringToLong(DeviceSettingsDict["socketresendtimeout"], value);
      }

      return value;
    }

    public int GetLogLineLength()
    {
      var value = 300;
      if(DeviceSettingsDict.ContainsKey("loglinelength"))
      {
        value = TConvertClass.StringToInt(DeviceSettingsDict["loglinelength"], value);
      }
      return value;
    }

    public int GetLogTimeDays()
    {
      var value = 30;
      if(DeviceSettingsDict.ContainsKey("logtimedays"))
      {
        value = TConvertClass.StringToInt(DeviceSettingsDict["logtimedays"], value);
      }
      return value;
    }

    public bool GetSaveLogsWhenApplicationStarts()
    {
      var value = false;
      if(DeviceSettingsDict.ContainsKey("savelogsonappstart"))
      {
        value = TConvertClass.StringToBool(DeviceSettingsDict["savelogsonappstart"], value);
      }

      return value;
    }

    /// <summary>
    /// Defaults to true, unlike most flags in this class.
    /// </summary>
    public bool GetLoadNewTheme()
    {
      var value = true;
      if(DeviceSettingsDict.ContainsKey("newtheme"))
      {
        value = TConvertClass.StringToBool(DeviceSettingsDict["newtheme"], value);
      }

      return value;
    }

    /// <summary>
    /// Waiter call counts as active exactly when waitercallserver holds a non-empty string.
    /// </summary>
    public bool WaiterCallActivated()
    {
      var result = GetWaiterCallServer() != "";
      return result;
    }

    public string GetWaiterCallServer()
    {
      var value = "";
      if(DeviceSettingsDict.ContainsKey("waitercallserver"))
      {
        value = DeviceSettingsDict["waitercallserver"];
      }

      return value;
    }

    /// <summary>
    /// Unlike GetSocketResendTimeOut, no fallback is passed to StringToLong here, so a present
    /// value is used as that call returns it.
    /// </summary>
    public long GetWaiterCallPollingDelay()
    {
      var value = 5000l;
      if(DeviceSettingsDict.ContainsKey("waitercallpollingdelay"))
      {
        value = TConvertClass.StringToLong(DeviceSettingsDict["waitercallpollingdelay"]);
      }
      return value;
    }

    public string GetLanguage()
    {
      var value = "";
      if(DeviceSettingsDict.ContainsKey("language"))
      {
        value = DeviceSettingsDict["language"];
      }

      return value;
    }

    /// <summary>
    /// Softpay is tested before BlueCode here, while GetMerchantSecret tests BlueCode first; the
    /// order decides the result when one payform id is set for both. Other payforms read the
    /// generic merchantidentifier, which is empty when absent.
    /// </summary>
    public string GetMerchantIdentifier(int PayformId)
    {
      if(IsSoftpayAction(PayformId))
      {
        return GetSoftpayMerchantIdentifier();
      }
      else if(IsBlueCodeAction(PayformId))
      {
        return GetBlueCodeMerchantIdentifier();
      }
      else
      {
        if(DeviceSettingsDict.ContainsKey("merchantidentifier"))
          return DeviceSettingsDict["merchantidentifier"];
        else
          return "";
      }
    }

    public string GetMerchantSecret(int PayformId)
    {
      string result = "";
      if(IsBlueCodeAction(PayformId))
      {
        result = GetBlueCodeMerchantSecret();
      }
      else if(IsSoftpayAction(PayformId))
      {
        result = GetSoftpayMerchantSecret();
      }
      else
      {
        if(DeviceSettingsDict.ContainsKey("merchantsecret")) result = DeviceSettingsDict["merchantsecret"];
      }

      return result;
    }

    /// <summary>
    /// 500 when ignorescreenopendelay is absent.
    /// </summary>
    public int GetIgnoreScreenOpenDelay()
    {
      var value = 500;
      if(DeviceSettingsDict.ContainsKey("ignorescreenopendelay"))
      {
        value = TConvertClass.StringToInt(DeviceSettingsDict["ignorescreenopendelay"]);
      }

      return value;
    }

    /// <summary>
    /// 0 when epayprotocol is absent.
    /// </summary>
    public int GetEPayProtocol()
    {
      var value = 0;
      if(DeviceSettingsDict.ContainsKey("epayprotocol"))
      {
        value = TConvertClass.StringToInt(DeviceSettingsDict["epayprotocol"]);
      }
      return value;
    }

    /// <summary>
    /// Returns 0 when unset, as GetSoftpayPayFormId and GetBlueCodeManualPayFormId also do; the
    /// Is...Action checks compare against these values.
    /// </summary>
    private int GetBlueCodePayFormId()
    {
      var value = 0;
      if(DeviceSettingsDict.ContainsKey("bluecodepayformid"))
      {
        value = TConvertClass.StringToInt(DeviceSettingsDict["bluecodepayformid"]);
      }
      return value;
    }

    private int GetSoftpayPayFormId()
    {
      var value = 0;
      if(DeviceSettingsDict.ContainsKey("softpaypayformid"))
      {
        value = TConvertClass.StringToInt(DeviceSettingsDict["softpaypayformid"]);
      }
      return value;
    }

    public string GetCameraId()
    {
      var value = "";
      if(DeviceSettingsDict.ContainsKey("cameraid"))
      {
        value = DeviceSettingsDict["cameraid"];
      }
      return value;
    }

    private string GetSoftpayMerchantIdentifier()
    {
      var value = "";
      if(DeviceSettingsDict.ContainsKey("softpaymerchantidentifier"))
      {
        value = DeviceSettingsDict["softpaymerchantidentifier"];
      }
      return value;
    }

    private string GetSoftpayMerchantSecret()
    {
      var value = "";
      if(DeviceSettingsDict.ContainsKey("softpaymerchantsecret"))
      {
        value = DeviceSettingsDict["softpaymerchantsecret"];
      }

      return value;
    }

    private int GetBlueCodeManualPayFormId()
    {
      var value = 0;
      if(DeviceSettingsDict.ContainsKey("bluecodemanualpayformid"))
      {
        value = TConvertClass.StringToInt(DeviceSettingsDict["bluecodemanualpayformid"]);
      }
      return value;
    }

    private string GetBlueCodeMerchantIdentifier()
    {
      var value = "";
      if(DeviceSettingsDict.ContainsKey("bluecodemerchantidentifier"))
      {
        value = DeviceSettingsDict["bluecodemerchantidentifier"];
      }
      return value;
    }

    private string GetBlueCodeMerchantSecret()
    {
      var value = "";
      if(DeviceSettingsDict.ContainsKey("bluecodemerchantsecret"))
      {
        value = DeviceSettingsDict["bluecodemerchantsecret"];
      }

      return value;
    }

    /// <summary>
    /// Only BlueCode payforms get a branch; every other payform gets an empty string.
    /// </summary>
    public string GetMerchantBranch(int PayformId)
    {
      var value = "";
      if(IsBlueCodeAction(PayformId))
      {
        if(DeviceSettingsDict.ContainsKey("bluecodemerchantbranch"))
        {
          value = DeviceSettingsDict["bluecodemerchantbranch"];
        }
      }
      return value;
    }


    /// <summary>
    /// True for either the normal or the manual BlueCode payform id. A missing id key reads as 0,
    /// so a PayformId of 0 matches whenever one of the two BlueCode ids is unset.
    /// </summary>
    public bool IsBlueCodeAction(int Payform)
    {
      return GetBlueCodePayFormId() == Payform || IsManualBlueCodAction(Payform);
    }

    public bool IsSoftpayAction(int Payform)
    {
      return GetSoftpayPayFormId() == Payform;
    }

    public bool IsManualBlueCodAction(int Payform)
    {
      return GetBlueCodeManualPayFormId() == Payform;
    }

    /// <summary>
    /// BlueCode reads bluecodeprovidermode, and Softpay always returns the literal "notsetyet". Any
    /// other payform reads the generic providermode, which is empty when absent.
    /// </summary>
    public string GetProviderMode(int PayformId)
    {
      var value = "";
      if(IsBlueCodeAction(PayformId))
      {
        value = GetBlueCodeProviderMode();
      }
      else if(IsSoftpayAction(PayformId))
      {
        value = "notsetyet";
      }
      else
      {
        if(DeviceSettingsDict.ContainsKey("providermode"))
        {
          value = DeviceSettingsDict["providermode"];
        }
      }
      return value;
    }

    private string GetBlueCodeProviderMode()
    {
      var value = "";
      if(DeviceSettingsDict.ContainsKey("bluecodeprovidermode"))
      {
        value = DeviceSettingsDict["bluecodeprovidermode"];
      }
      return value;
    }

    /// <summary>
    /// EUR when payworkscurrency is absent.
    /// </summary>
    public string GetPayworksCurrency()
    {
      var value = "EUR";
      if(DeviceSettingsDict.ContainsKey("payworkscurrency"))
      {
        value = DeviceSettingsDict["payworkscurrency"];
      }

      return value;
    }

    /// <summary>
    /// Header and footer getters return the raw stored string, empty when unset; the merchant
    /// variants read their own keys.
    /// </summary>
    public string GetHeaderLine()
    {
      var value = "";
      if(DeviceSettingsDict.ContainsKey("headerlines"))
      {
        value = DeviceSettingsDict["headerlines"];
      }

      return value;
    }

    public string GetFooterLine()
    {
      var value = "";
      if(DeviceSettingsDict.ContainsKey("footerlines"))
      {
        value = DeviceSettingsDict["footerlines"];
      }

      return value;
    }

    public string GetHeaderLineMerchant()
    {
      var value = "";
      if(DeviceSettingsDict.ContainsKey("headerlinesmerchant"))
      {
        value = DeviceSettingsDict["headerlinesmerchant"];
      }

      return value;
    }

    public string GetFooterLineMerchant()
    {
      var value = "";
      if(DeviceSettingsDict.ContainsKey("footerlinesmerchant"))
      {
        value = DeviceSettingsDict["footerlinesmerchant"];
      }

      return value;
    }

    public string GetPrinterId()
    {
      var value = "";
      if(DeviceSettingsDict.ContainsKey("printerid"))
      {
        value = DeviceSettingsDict["printerid"];
      }
      return value;
    }

    /// <summary>
    /// -1 when printerwidth is absent; when present, 40 is handed to StringToInt as its
    /// DefaultValue.
    /// </summary>
    public int GetPrinterWidth()
    {
      var printerWidth = -1;
      if(DeviceSettingsDict.ContainsKey("printerwidth"))
      {
        printerWidth = TConvertClass.StringToInt(DeviceSettingsDict["printerwidth"], DefaultValue:40);
      }

      return printerWidth;
    }

    /// <summary>
    /// The copy-count getters share one pattern: -1 when the key is absent, and 1 passed as
    /// DefaultValue when present, so callers can tell "not configured" apart from a set count.
    /// </summary>
    public int GetMerchantCopies()
    {
      var value = -1;
      if(DeviceSettingsDict.ContainsKey("merchantcopies"))
      {
        value = TConvertClass.StringToInt(DeviceSettingsDict["merchantcopies"], DefaultValue:1);
      }

      return value;
    }

    public bool GetMerchantCopiesFirst()
    {
      var value = false;
      if(DeviceSettingsDict.ContainsKey("merchantcopiesfirst"))
      {
        value = TConvertClass.StringToBool(DeviceSettingsDict["merchantcopiesfirst"], DefaultValue: false);
      }

      return value;
    }

    public int GetMerchantErrorCopies()
    {
      var value = -1;
      if(DeviceSettingsDict.ContainsKey("merchanterrorcopies"))
      {
        value = TConvertClass.StringToInt(DeviceSettingsDict["merchanterrorcopies"], DefaultValue:1);
      }

      return value;
    }

    public int GetCustomerCopies()
    {
      var value = -1;
      if(DeviceSettingsDict.ContainsKey("customercopies"))
      {
        value = TConvertClass.StringToInt(DeviceSettingsDict["customercopies"], DefaultValue:1);
      }

      return value;
    }

    public int GetCustomerErrorCopies()
    {
      var value = -1;
      if(DeviceSettingsDict.ContainsKey("customererrorcopies"))
      {
        value = TConvertClass.StringToInt(DeviceSettingsDict["customererrorcopies"], DefaultValue:1);
      }

      return value;
    }

    /// <summary>
    /// Read from the setting section rather than the device sections.
    /// </summary>
    public bool WebShopActive()
    {
      var result = false;
      if(SettingDict.ContainsKey("webshopactive"))
      {
        result = TConvertClass.StringToBool(SettingDict["webshopactive"], DefaultValue:false);
      }

      return result;
    }

    /// <summary>
    /// Each child element of Node picks a dictionary by name: server, terminal, profile, device,
    /// devicesettings or setting; other names are skipped. Inside a section only "data" elements
    /// count, with key and value attributes defaulting to empty, and a repeated key overwrites the
    /// earlier value. Entries are merged, not cleared, so a second call adds to the existing
    /// content.
    /// </summary>
    public override void FillFromNode(XmlNode Node)
    {
      foreach(XmlNode node1 in Node.ChildNodes)
      {
        Dictionary<string, string> targetDict;

        switch(node1.Name)
        {
          case "server":
            targetDict = ServerDict;
            break;
          case "terminal":
            targetDict = TerminalDict;
            break;
          case "profile":
            targetDict = ProfileDict;
            break;
          case "device":
            targetDict = DeviceDict;
            break;
          case "devicesettings":
            targetDict = DeviceSettingsDict;
            break;
          case "setting":
            targetDict = SettingDict;
            break;
          default:
            targetDict = null;
            break;

        }

        if(targetDict != null)
        {
          foreach(XmlNode item in node1.ChildNodes)
          {
            if(item.Name == "data")
            {
              var key = XmlHelper.GetStringAttribute(item, "key", "");
              var val = XmlHelper.GetStringAttribute(item, "value", "");
              if(targetDict.ContainsKey(key))
              {
                targetDict[key] = val;
              } else
              {
                targetDict.Add(key, val);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Sets the list command and tag names for this type; BuildGetStammdatumTelegramm sends
    /// GetListCommand as the listtype parameter.
    /// </summary>
    public override void InitStringConstansts()
    {
      StringConstansts.GetListCommand = "getconfiguration";
      StringConstansts.ParentNoteTag = "configurations";
      StringConstansts.ChildNoteTag = "configuration";
      StringConstansts.ChildAlternateNoteTag = "";
    }

    /// <summary>
    /// Both keys are empty, so CompareTo gives every configuration the same sort key.
    /// </summary>
    public override string GetKeyValue()
    {
      return "";
    }

    public override string GetKeyValueBySortCriteria()
    {
      return "";
    }
  }
}
