/*
 * Holds an INI file as a list of raw lines, plus two case-insensitive maps from each section name
 * to the index of its header line and of its last line. Lookups take a section's range from those
 * maps and scan the lines inside it for a key. Inserting methods call CalcSections afterwards to
 * rebuild the maps, because an insertion shifts later indexes. Everything from a ';' onward is a
 * comment and is stripped before headers, keys and values are parsed. Load splits the text on line
 * breaks; Save joins the lines with "\n" and writes them to the last loaded or saved file name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TCoreLib
{
    public class TIniFileCore
    {
        /// <summary>
        /// Every line is kept, including comments and blanks, so Save writes them back. RemoveLine
        /// and SetLine do not rebuild the section maps, so their indexes stay stale until the next
        /// CalcSections.
        /// </summary>
        private List<string> m_Lines = new List<string>();
        private Dictionary<string,int> m_SectionStart=new Dictionary<string,int>(StringComparer.InvariantCultureIgnoreCase);
        private Dictionary<string, int> m_SectionEnd = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
        private string m_FileName;


        /// <summary>
        /// Cuts at the first ';', even inside a value: "Path=C:\a;b" becomes "Path=C:\a".
        /// </summary>
        public static string StripComments(string Line)
        {

            string Result = Line;
            if (Result.Contains(";"))
            {
                Result = Line.Substring(0, Line.IndexOf(";"));
            }
            return Result;
        }

        /// <summary>
        /// A header is a line whose comment-free text starts with '[' once leading blanks are
        /// removed and has a ']' after its first '['. So "  [Main] ;x" counts as a header.
        /// </summary>
        private bool IsSection(string Line)
        {
            Line = StripComments(Line);
            bool Result = false;
            if (Line.TrimStart().StartsWith("[") & Line.Contains("]"))
            {
                if (Line.IndexOf("[") < Line.IndexOf("]"))
                {
                    Result = true;
                }
            }
            return Result;
        }

        /// <summary>
        /// Takes the text between the first '[' and the first ']' without trimming it. "[Main]"
        /// gives start 0 and length 5-0-1=4, that is "Main", while "[ Main ]" keeps its spaces.
        /// </summary>
        private string GetSectionName(string line)
        {
            string Result = "";
            line = StripComments(line);

            if (IsSection(line))
            {
                int start = line.IndexOf("[");
                int length = line.IndexOf("]") - start - 1;
                Result = line.Substring(start + 1, length);
            }

            return Result;
        }

        /// <summary>
        /// Rebuilds both maps in one pass. A section ends on the line before the next header. A
        /// repeated header name, compared case-insensitively, is skipped, and the lines under it
        /// belong to no tracked section until the next new header. Lines before the first header
        /// belong to no section.
        /// </summary>
        private void CalcSections()
        {
            bool ActiveSection = false;
            string ActiveSectionName = "";

            m_SectionStart.Clear();
            m_SectionEnd.Clear();

            int idx = -1;
            foreach (string line in m_Lines)
            {

                idx++;
                if (IsSection(line))
                {
                    if (ActiveSection)
                    {
                        m_SectionEnd.Add(ActiveSectionName, idx - 1);
                    }
                    ActiveSectionName = GetSectionName(line);
                    if (m_SectionStart.ContainsKey(ActiveSectionName.ToUpper()))
                    {
                        ActiveSection = false;
                    }
                    else
                    {
                        m_SectionStart.Add(ActiveSectionName, idx);
                        ActiveSection = true;
                    }

                }
            }
            if (ActiveSection)
            {
                // The last tracked section runs to the final line of the file.
                m_SectionEnd.Add(ActiveSectionName, idx);
            }
        }

        /// <summary>
        /// The key is the trimmed text before the first '='. A line without '=' gives "", and so
        /// does a header line.
        /// </summary>
        public static string GetEntryKeyWithComments(string Line)
        {
            string Result = "";
            if (Line.Contains("="))
            {
                Result = Line.Substring(0, Line.IndexOf("=")).Trim();

            }
            return Result;
        }
        public static string GetEntryKey(string Line)
        {
            Line = StripComments(Line);
            return GetEntryKeyWithComments(Line);
        }
        /// <summary>
        /// The value is the trimmed text after the first '=', so "a=b=c" gives "b=c". This variant
        /// leaves any ';' comment in place.
        /// </summary>
        public static string GetEntryValueWithComments(string Line)
        {
            string Result = "";
            if (Line.Contains("="))
            {
                Result = Line.Substring(Line.IndexOf("=") + 1).Trim();

            }
            return Result;
        }
        public static string GetEntryValue(string Line)
        {
            Line = StripComments(Line);
            return GetEntryValueWithComments(Line);
        }
        /// <summary>
        /// Compares upper-cased names with each stored key, which gives the same case-insensitive
        /// result as the map's own comparer.
        /// </summary>
        public bool SectionExists(string SectionName)
        {
            SectionName = SectionName.ToUpper();
            foreach (string key in m_SectionStart.Keys)
            {
                if (key.ToUpper() == SectionName)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// A new section is always appended at the end of the file. Rebuilding the maps gives it a
        /// range of just its header line.
        /// </summary>
        private void CreateSection(string SectionName)
        {
            m_Lines.Add("[" + SectionName + "]");
            CalcSections();
        }
        public void CheckCreateSection(string SectionName)
        {
            if (!SectionExists(SectionName))
            {
                CreateSection(SectionName);
            }
        }
        /// <summary>
        /// Places Line right after the section's last line, creating the section first if needed.
        /// InsertLine places it right after the header instead.
        /// </summary>
        public void AppendLine(string SectionName, string Line)
        {
            CheckCreateSection(SectionName);
            int SEIndex = SectionEndIndex(SectionName);
            m_Lines.Insert(SEIndex + 1, Line);
            CalcSections();
        }
        public void InsertLine(string SectionName, string Line)
        {
            CheckCreateSection(SectionName);
            int SEIndex = SectionStartIndex(SectionName);
            m_Lines.Insert(SEIndex + 1, Line);
            CalcSections();
        }
        /// <summary>
        /// Removes a line by raw index. An index out of range returns false instead of throwing.
        /// The section maps are not rebuilt here; DeleteEntry does that after calling it.
        /// </summary>
        public bool RemoveLine(int Index)
        {
            bool result = false;
            try
            {
                m_Lines.RemoveAt(Index);
                result = true;
            }
            catch (Exception) { }
            return result;
        }

        public int LineCount()
        {
            return m_Lines.Count;
        }
        /// <summary>
        /// Returns "" for an index out of range.
        /// </summary>
        public string GetLine(int Index)
        {
            string result = "";
            try
            {
                result = m_Lines[Index];
            }
            catch (Exception) { }
            return result;
        }

        public void SetLine(int Index, string value)
        {
            try
            {
                while (LineCount() < Index+1)
                {
                    m_Lines.Add("");
                }
                m_Lines[Index] = value;
            }
            catch (Exception) { }
        }
        public string GetEntryLine(string Section, string Entry)
        {
            string result = "";
            int Index = GetEntryIndex(Section, Entry);
            if (Index >= 0)
            {
                result = GetLine(Index);
            }
            return result;
        }
        public bool DeleteEntry(string Section, string Entry)
        {
            bool result = false;
            int Index = GetEntryIndex(Section, Entry);
            if (Index >= 0)
            {
                RemoveLine(Index);
                result = true;
                CalcSections();
            }
            return result;
        }
        /// <summary>
        /// The default travels through the string lookup as text. A missing entry, an empty value
        /// or text such as "abc" that does not parse all return DefaultValue.
        /// </summary>
        public int GetEntryValue(string Section, string Entry, int DefaultValue)
        {
            int result = DefaultValue;
            string strResult = "";
            strResult = GetEntryValue(Section, Entry, Convert.ToString(DefaultValue));
            if (strResult.Length > 0)
            {
                int valueResult;
                if (int.TryParse(strResult, out valueResult))
                    result = valueResult;
            }
            return result;
        }
        public long GetEntryValue(string Section, string Entry, long DefaultValue)
        {
            long result = DefaultValue;
            string strResult = "";
            strResult = GetEntryValue(Section, Entry, Convert.ToString(DefaultValue));
            if (strResult.Length > 0)
            {
                long valueResult;
                if (long.TryParse(strResult, out valueResult))
                    result = valueResult;
            }
            return result;
        }


        /// <summary>
        /// Parsing is delegated to TConvertClass.StringToBool, which also receives DefaultValue.
        /// </summary>
        public bool GetEntryValue(string Section, string Entry, bool DefaultValue)
        {
            bool result = DefaultValue;
            string strResult = "";
            strResult = GetEntryValue(Section, Entry, Convert.ToString(DefaultValue));
            if (strResult.Length > 0)
            {
                result = TCoreLib.TConvertClass.StringToBool(strResult, DefaultValue);
            }
            return result;
        }

        public string GetEntryValue(string Section, string Entry, string DefaultValue)
        {
            return InternalGetEntryValue(Section, Entry, DefaultValue, false);
        }

        /// <summary>
        /// An entry that is missing or whose value is empty after trimming yields DefaultValue. So
        /// "Key=" and "Key= ;note" both return the default unless WithComments is set, in which
        /// case the second returns ";note".
        /// </summary>
        private string InternalGetEntryValue(string Section, string Entry, string DefaultValue, bool WithComments)
        {
            string Result = DefaultValue;
            string line = "";

            string Entryline = GetEntryLine(Section, Entry);

            if (Entryline.Length > 0)
            {
                if (WithComments)
                {
                    line = GetEntryValueWithComments(Entryline);
                }
                else
                {
                    line = GetEntryValue(Entryline);
                }
                if (line.Length > 0)
                {
                    Result = line;
                }
            }
            return Result;
        }

        public string GetEntryValueWithComments(string Section, string Entry, string DefaultValue)
        {
            return InternalGetEntryValue(Section, Entry, DefaultValue, true);
        }
        /// <summary>
        /// Scans forward from the section header, comparing keys case-insensitively. idx is
        /// incremented before each test, so the header itself is never examined, and the Count
        /// check keeps the index inside the list. Returns the first match, or -1 when the section
        /// or the key is missing.
        /// </summary>
        public int GetEntryIndex(string Section, string Entry)
        {
            int result = -1;
            if (SectionExists(Section))
            {
                Entry = Entry.ToUpper();
                int idx = SectionStartIndex(Section);
                while (idx <= SectionEndIndex(Section))
                {
                    idx++;
                    if (idx < m_Lines.Count)
                    {
                        if (GetEntryKey(m_Lines[idx]).ToUpper() == Entry)
                        {
                            return idx;
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// An existing key has its whole line replaced by "Key=Value", which drops any comment on
        /// that line. A new key is inserted directly below the header, so new keys appear at the
        /// top of the section.
        /// </summary>
        public void SetEntryValue(string Section, string Key, string Value)
        {
            CheckCreateSection(Section);
            int indexOfKey = GetEntryIndex(Section, Key);
            string Line = Key + "=" + Value;
            if (indexOfKey >= 0)
            {
                m_Lines[indexOfKey] = Line;
            }
            else
            {
                indexOfKey = SectionStartIndex(Section);
                m_Lines.Insert(indexOfKey + 1, Line);
                CalcSections();
            }
        }

        /// <summary>
        /// Lists each tracked section once, under the spelling of its first header. Repeated
        /// headers are not included.
        /// </summary>
        public List<string> GetSections()
        {
            List<string> Result = new List<string>();
            foreach (KeyValuePair<string, int> sec in m_SectionStart)
            {
                Result.Add(sec.Key);

            }
            return Result;
        }

        public int SectionStartIndex(string SectionName)
        {
            int result = -1;
            SectionName = SectionName.ToUpper();
            foreach (string key in m_SectionStart.Keys)
            {
                if (key.ToUpper() == SectionName)
                {
                    return m_SectionStart[key];
                }
            }
            return result;
        }
        /// <summary>
        /// Never returns an index before the header. The end is clamped to the start index, and -1
        /// means the section is unknown.
        /// </summary>
        int SectionEndIndex(string SectionName)
        {
            int result = -1;
            SectionName = SectionName.ToUpper();

            foreach (string key in m_SectionEnd.Keys)
            {
                if (key.ToUpper() == SectionName)
                {
                    if (m_SectionEnd[key] < SectionStartIndex(key))
                    {
                        return SectionStartIndex(key);
                    }
                    else
                    {
                        return m_SectionEnd[key];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Counts all lines after the header, including blanks and comments: a header at 3 with its
        /// end at 6 gives 3.
        /// </summary>
        public int SectionElementCount(string SectionName)
        {
            int result = 0;
            if (SectionExists(SectionName))
            {
                return SectionEndIndex(SectionName) - SectionStartIndex(SectionName);
            }
            return result;
        }


        /// <summary>
        /// Returns the lines between the header and the section end. Comments are removed unless
        /// WithComments is true, and lines that are empty afterwards are skipped.
        /// </summary>
        public List<string> GetSectionContent(string SectionName, bool WithComments = false)
        {
            List<string> Result = new List<string>();
            SectionName = SectionName.ToUpper();
            if (SectionExists(SectionName))
            {
                if (SectionEndIndex(SectionName) > SectionStartIndex(SectionName))
                {
                    for (int LineNo = SectionStartIndex(SectionName) + 1; LineNo <= SectionEndIndex(SectionName); LineNo++)
                    {
                        string line = m_Lines[LineNo];
                        if (!WithComments)
                        {
                            line = StripComments(line);

                        }
                        if(line.Length>0)
                        {
                            Result.Add((string)line.Clone());
                        }

                    }
                }
            }
            return Result;
        }
        /// <summary>
        /// Also remembers FileN, so a later Save() writes to the same file.
        /// </summary>
        public bool Save(string FileN)
        {
            m_FileName = FileN;
            return Save();
        }
        /// <summary>
        /// Writes through TFile.WriteAllText, that is UTF-8 with a 1000 ms retry window.
        /// </summary>
        public bool Save()
        {
            bool result = false;
            try
            {
                TCoreLib.TFile.WriteAllText(m_FileName, String.Join("\n", m_Lines.ToArray()));
                result = true;

            }
            catch (Exception)
            {
            }
            return result;

        }
        public bool Load(string IniName)
        {
            return Load(IniName, true);
        }
        public bool Load(string IniName, bool PfadAbsolut)
        {
            return Load(IniName, PfadAbsolut, false);
        }
        /// <summary>
        /// A missing file still leaves the object usable: ReadAllText returns "", so the line list
        /// becomes one empty line, no sections, and a result of false. Reading uses
        /// Encoding.Default. The file name is stored even then, so a later Save() creates that
        /// file.
        /// </summary>
        public bool Load(string Filename, bool PfadAbsolut, bool AddIniExtension)
        {
            bool result = false;
            try
            {
                if (AddIniExtension)
                    if (!Filename.ToLower().EndsWith(".ini"))
                        Filename = Filename + ".ini";

                if (!PfadAbsolut)
                {
                    // A relative name is resolved under an "etc" folder, so "app.ini" becomes
                    // "etc/app.ini".
                    Filename = TFile.BuildCompleteFileName("etc", Filename);
                }
                m_Lines.Clear();
                string Cont;
                bool Found = TCoreLib.TFile.ReadAllText(Filename, out Cont);
                // Removing '\r' first makes files with Windows line endings split into the same
                // lines as files with Unix line endings.
                Cont=Cont.Replace("\r", "");
                m_Lines = Cont.Split('\n').ToList();
                CalcSections();
                m_FileName = Filename;

                result = Found;
            }
            catch (Exception)
            {
            }
            return result;
        }


    }
}
