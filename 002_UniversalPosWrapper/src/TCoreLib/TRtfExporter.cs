/*
 * Fills an RTF template. Load reads the file into RtfContent, and DoExport first replaces global
 * "${name}$" placeholders across the whole document. It then expands each
 * "#[tab=Name]#…#[tabend]#" section by repeating its row once per value set, with "$[key]$"
 * placeholders, and saves the result. Block sections written as
 * "#[blockdef=Name]#…#[blockdefend]#" are parsed lazily into a dictionary and looked up by name or
 * by line and column.
 */
using System;
using System.Text;
using System.Collections.Generic;


namespace TCoreLib
{

public class TRtfExporter
  {

  public class ValueDict: Dictionary<string, string> { }
  public class TableEntries: List<ValueDict> { }
  public class TableDict: Dictionary<string, TableEntries> { }
  public class BlockDefintionDict: Dictionary<string, string> { }

  /// <summary>
  /// RTF escapes typed braces, so a "${name}$" placeholder appears as "$\{name\}$" in the file.
  /// </summary>
  private string StartGlobalDelimiter = "$\\{";
  private string EndGlobalDelimiter = "\\}$";
  private string RtfContent;

  private BlockDefintionDict m_BlockDefintion;
  private BlockDefintionDict BlockDefintion {
                                  get
                                    {
                                    // The field is set before ReadAllBlocks runs, so ReadAllBlocks
                                    // can use the property without re-entering this branch.
                                    if (m_BlockDefintion == null) {m_BlockDefintion = new BlockDefintionDict(); ReadAllBlocks();};
                                    return m_BlockDefintion; 
                                    }
                                  }


  public bool Load(string FileName)
    {
    // Clearing the field makes the blocks be read again from the newly loaded content.
    m_BlockDefintion = null;
    return TFile.ReadAllText(FileName, out RtfContent);
    }

  private bool Save(string FileName)
    {
    return TFile.WriteAllText(FileName, RtfContent);
    }


  private static string GetRtfUnicodeEscapedString(string s)
  {
    var sb = new StringBuilder();
    foreach (var c in s)
    {
      if (c == '\\' || c == '{' || c == '}')
        sb.Append('\\').Append(c);
      else if (c == '\n')
        sb.Append("\\line ");
      else if (c <= 0x7f)
        sb.Append(c);
      else
        sb.Append("\\u" + unchecked((short)c) + "?");
    }
    return sb.ToString();
  }





  /// <summary>
  /// Each pass appends the text before a delimited key, then the escaped value if the key is in
  /// ReplaceDict, or delpar unchanged if it isn't; the remaining text is appended once no match is
  /// left.
  /// </summary>
  private string Replacer(string StartDel, string EndDel, string SourceString, ValueDict ReplaceDict)
    {
    StringBuilder m_Res = new StringBuilder();
    string Rest = SourceString;
    string part;
    string delpar;
    bool teiltreffer;
    do
      {
      TConvertClass.BetweenDelimiters(Rest, StartDel, EndDel, out teiltreffer, out part, out delpar, out Rest);
      if (ReplaceDict.ContainsKey(delpar)) delpar = GetRtfUnicodeEscapedString(ReplaceDict[delpar]);
      m_Res.Append(part);
      m_Res.Append(delpar);
      }
    while (teiltreffer);
    m_Res.Append(Rest);
    return (m_Res.ToString());
    }

    /// <summary>
    /// Drops a \par after a marker so the marker's own line adds no paragraph break to the output.
    /// </summary>
    private string RemoveFirstPar(string Input)
      {
      string ParString = "\\par";
      if(Input.Contains(ParString))
        return (TConvertClass.VorKomma(Input, ParString))+TConvertClass.NachKomma(Input, ParString);
      return Input;
      }

  /// <summary>
  /// Example: table "Items" with three value sets writes its row three times, each filled from one
  /// set. A table name with no values drops the section, and a missing end marker stops processing
  /// and keeps the rest of the text as it is.
  /// </summary>
  private string ReplaceTabellen(string SourceString, TableDict TabellenValues)
    {
    string StartDel = "$["; 
    string EndDel = "]$";
    string StartTabellenDel = "#[tab="; 
    string EndTabellenDel = "]#";
    string StartTabellenEnd = "#[tabend]#";
    StringBuilder m_Res = new StringBuilder();
    string Rest = SourceString;
    string part;
    string delpar;
    string TabellenRow;
    bool tabtreffer;
    do
      {
      TConvertClass.BetweenDelimiters(Rest, StartTabellenDel, EndTabellenDel, out tabtreffer, out part, out delpar, out Rest);

      if (tabtreffer)
        {
        Rest = RemoveFirstPar(Rest);

        m_Res.Append(part);
        part = "";

        string TabellenName=delpar;

        if (Rest.Contains(StartTabellenEnd))
          {
          TabellenRow = TConvertClass.VorKomma(Rest, StartTabellenEnd);
          Rest = TConvertClass.NachKomma(Rest, StartTabellenEnd);
          Rest = RemoveFirstPar(Rest);
          
          if(TabellenValues.ContainsKey(TabellenName))
            {

            foreach (ValueDict d in TabellenValues[TabellenName])
              {
              string add=Replacer(StartDel, EndDel, TabellenRow, d);
              m_Res.Append(add);
              }
            }

          }
        else
          tabtreffer = false;
          }
        }
      while (tabtreffer);
      m_Res.Append(part);
      m_Res.Append(Rest);
      return (m_Res.ToString());
      }





  
  /// <summary>
  /// Globals run first over the whole content, row templates included; rows then take their own
  /// "$[key]$" values. Returns false if loading fails, otherwise the result of Save.
  /// </summary>
  public bool DoExport(string QuellFileName, string ZielFileName, ValueDict GlobalValues, TableDict TabellenValues)
    {
    if (Load(QuellFileName))
      {
      RtfContent = Replacer(StartGlobalDelimiter, EndGlobalDelimiter, RtfContent, GlobalValues);
      RtfContent = ReplaceTabellen(RtfContent, TabellenValues);
      return Save(ZielFileName);
      }
    else
      return false;
    }


  private void ReadAllBlocks()
    {
    BlockDefintion.Clear();
    string StartBlockDel = "#[blockdef=";
    string EndBlockDel = "]#";
    string StartTabellenEnd = "#[blockdefend]#";

    
    string block;


    string Rest = RtfContent;
    string part;
    string delpar;
    string BlockName;
    bool tabtreffer;
    do
      {
      TConvertClass.BetweenDelimiters(Rest, StartBlockDel, EndBlockDel, out tabtreffer, out part, out delpar, out Rest);

      BlockName = delpar;

      if (tabtreffer)
        {
        Rest = RemoveFirstPar(Rest);


        if (Rest.Contains(StartTabellenEnd))
          {
          block = TConvertClass.VorKomma(Rest, StartTabellenEnd);
          Rest = TConvertClass.NachKomma(Rest, StartTabellenEnd);

          // A repeated block name keeps the later definition.
          BlockDefintion[BlockName] = block;
          
          }
        else
          tabtreffer = false;
        }
      }
    while (tabtreffer);
    }


  private string BlockDefaultName(int spalte)
    {
    return ("col" + TConvertClass.IntToString(spalte));
    }

  private string BlockLineName(int i)
    {
    return ("line" + TConvertClass.IntToString(i));
    }


  public bool HasBlockContent(string blockname)
    {
    return BlockDefintion.ContainsKey(blockname);
    }

  public string GetBlockContent(string blockname)
    {
    if (HasBlockContent(blockname))
      return BlockDefintion[blockname];
    return "";
    }


  /// <summary>
  /// A "lineN" block for the id wins; otherwise "colN" for the column is used, and "" is returned
  /// when neither exists.
  /// </summary>
  public string GetBlockContent(int id, int col)
    {
    if (HasBlockContent(BlockLineName(id))) return GetBlockContent(BlockLineName(id));
    return GetBlockContent(BlockDefaultName(col));
    }
  
  }

}
