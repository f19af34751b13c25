/*
 * Converts between text and typed values for the rest of the app: numbers, booleans, enums, dates,
 * colours, hex and byte arrays. It also pads text, splits it on delimiters, compresses strings
 * with GZip and Base64, indents XML, runs a minimal e-mail check, looks up description attributes
 * and turns lists into a DataTable. Almost every parser returns a fallback value on bad input
 * instead of throwing, and numeric parsing uses the invariant culture with NumberStyles.Any. Date
 * parsing shares two cultures that are created on first use and kept in static fields.
 * Higher-level helpers build on lower ones: the e-mail check uses the delimiter splitters, and the
 * padded int formatters use FillText.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace TCoreLib
{
    public static class TConvertClass
    {
        /// <summary>
        /// Cached en-US culture, created on the first call to UsCultureInfo and reused afterwards.
        /// </summary>
        private static CultureInfo m_UsCultureInfo;
        /// <summary>
        /// Cached de-DE culture, filled on first use by GermanCultureInfo in the same way.
        /// </summary>
        private static CultureInfo m_GermanCultureInfo;

        /// <summary>
        /// Selects the side FillText pads on; FillLeft right-aligns the text and FillRight
        /// left-aligns it.
        /// </summary>
        public enum FillStyle
        {
            FillLeft,
            FillRight,

        }

        public const char FillDefaultChar = ' ';

        /// <summary>
        /// Uses the runtime type of value, not T, so a derived instance is searched for properties
        /// of its own type.
        /// </summary>
        public static string GetDescription<T>(T value, string propertyName, string defaultValue)
        {
            return GetDescriptionByType(value.GetType(), propertyName, defaultValue);
        }

        public static string GetDescriptionByType(Type a, string propertyName, string defaultValue)
        {
            // GetProperty must find a public property with this name, otherwise the chained call
            // fails on null. Only attributes declared directly on the property count, and the
            // first one wins.
            DescriptionAttribute attrib = (DescriptionAttribute)a.GetProperty(propertyName).GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault();

            if (attrib == null)
            {
                return defaultValue;
            }
            else
            {
                return attrib.Description;
            }
        }

        public static string GetEnumDescrition(Enum value, string defaultValue)
        {
            // The field is looked up by the member name that ToString returns, so value must be a
            // single named member of its enum.
            DescriptionAttribute attrib = (DescriptionAttribute)value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault();

            if (attrib == null)
            {
                return defaultValue;
            }
            else
            {
                return attrib.Description;
            }
        }


        /// <summary>
        /// Copies obj by serializing it with BinaryFormatter into memory and reading it back, so
        /// every object in the graph must be serializable.
        /// </summary>
        public static T DeepClone<T>(this T obj)
        {
            using (var ms = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                // Rewinds the stream so deserialization reads the bytes just written from their
                // start.
                ms.Position = 0;

                return (T)formatter.Deserialize(ms);
            }
            
        }

        public static string RemoveNewLineAndTabs(string input)
        {
            // Deletes every tab, line feed and carriage return without putting a space in their
            // place, so "a\r\nb" becomes "ab".
            string output = Regex.Replace(input, @"\t|\n|\r", "");
            
            return output;
        }

        /// <summary>
        /// Encodes s as UTF-8, GZip-compresses it and returns the result as Base64; Decompress
        /// undoes these steps in reverse order.
        /// </summary>
        public static string Compress(string s)
        {
            byte[] testdata = System.Text.Encoding.UTF8.GetBytes(s);

            using var input = new MemoryStream(testdata);
            using var output = new MemoryStream();
            // The GZip stream is disposed at the end of this statement, which writes its remaining
            // data into output before ToArray reads it.
            using (var dstream = new GZipStream(output, CompressionMode.Compress))
                input.CopyTo(dstream);

            return Convert.ToBase64String(output.ToArray());
        }

        /// <summary>
        /// Appends '=' until the length is a multiple of four, so "abcdef" gets two and "abc" gets
        /// one; a length already divisible by four is returned unchanged.
        /// </summary>
        public static string Base64Repad(string base64)
        {
            while ((base64.Length % 4) != 0)
            {
                base64 += "=";
            }

            return base64;
        }

        public static string Decompress(string s)
        {
            // Throws FormatException when s is not valid Base64, and reading the GZip stream
            // throws when the bytes are not GZip data.
            byte[] testdata = Convert.FromBase64String(s);

            using var input = new MemoryStream(testdata);
            using var output = new MemoryStream();
            using (var dstream = new GZipStream(input, CompressionMode.Decompress))
                dstream.CopyTo(output);

            string decompressedString = Encoding.UTF8.GetString(output.ToArray());

            return decompressedString;
        }

        public static bool CheckEMailValid(string value)
        {
            bool erg = false;

            value = value?.Trim();

            if (value != null)
            {
                if (value.Length > 0)
                {
                    if (value.Contains("@"))
                    {
                        if (!value.Contains(" "))
                        {
                            if (VorKomma(value, "@").Length > 0)
                            {
                                if (NachKomma(value, "@").Length > 0)
                                {
                                    erg = true;
                                }
                            }
                        }


                    }
                }
            }

            return erg;
        }

        /// <summary>
        /// T needs a parameterless constructor because an instance is created only to read its
        /// type. SourceObject is returned cast to T when its type is assignable to that type,
        /// otherwise default(T) is returned.
        /// </summary>
        public static T CastToType<T>(object SourceObject) where T : new()
        { 
            T retObj = new T();

            if (retObj.GetType().IsAssignableFrom(SourceObject.GetType()))
            {
                return ((T)SourceObject);
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// Parses the string and writes it back with indentation; malformed XML makes LoadXml
        /// throw, and the exception reaches the caller.
        /// </summary>
        public static string FormatXMLString(string sUnformattedXML)
        {

            XmlDocument xd = new XmlDocument();
            // With no resolver, external resources that the document refers to are not fetched
            // while loading.
            xd.XmlResolver = null;

            xd.LoadXml(sUnformattedXML);

            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            XmlTextWriter xtw = null;
            try
            {
                xtw = new XmlTextWriter(sw);
                xtw.Formatting = System.Xml.Formatting.Indented;
                xd.WriteTo(xtw);
            }
            finally
            {
                // The writer is closed in finally so that it is flushed and released even when
                // WriteTo throws.
                if (xtw != null)
                {
                    xtw.Close();
                }
            }
            return sb.ToString();

        }


        /// <summary>
        /// Turns a hex string into bytes, two characters per byte, with the first pair first:
        /// "0aFF" gives { 0x0A, 0xFF }. An odd length throws before any work is done.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            if (hex.Length % 2 == 1)
            {
                throw new Exception("The binary key cannot have an odd number of digits");
            }

            byte[] arr = new byte[hex.Length >> 1];

            for (int i = 0; i < hex.Length >> 1; ++i)
            {
                // i << 1 is the index of the high-nibble character, and the index after it holds
                // the low nibble.
                arr[i] = (byte)((GetHexVal(hex[i << 1]) << 4) + GetHexVal(hex[(i << 1) + 1]));
            }

            return arr;
        }

        /// <summary>
        /// Maps one hex character to its value by subtracting an offset chosen by its character
        /// code: '9' (57) minus 48 is 9, 'F' (70) minus 55 is 15, and 'f' (102) minus 87 is 15.
        /// </summary>
        private static int GetHexVal(char hex)
        {
            int val = (int)hex;
            return val - (val < 58 ? 48 : (val < 97 ? 55 : 87));
        }

        public static IEnumerable<T> GetAllEnumValues<T>()
        {            
            // Returns the members of T in the order Enum.GetValues gives them; T must be an enum
            // type or the call throws.
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        /// <summary>
        /// Enum.Parse also accepts numeric strings. Any failure, including a null string or a name
        /// not in TEnum, sets result to defaultValue and returns false.
        /// </summary>
        public static bool TryToEnum<TEnum>(this string strEnumValue, TEnum defaultValue, bool IgnoreCase, out TEnum result)
        {
            try
            {
                strEnumValue = strEnumValue.Trim();

                result = (TEnum)Enum.Parse(typeof(TEnum), strEnumValue, IgnoreCase);

                return true;
            }
            catch (Exception)
            {
                result = defaultValue;
                return false;
            }
        }

        /// <summary>
        /// The integer is converted only when TEnum defines a member with exactly that value;
        /// otherwise defaultValue is returned, e.g. for 7 in an enum holding 0 to 3.
        /// </summary>
        public static TEnum ToEnum<TEnum>(this int enumValue, TEnum defaultValue)
        {
            var v = defaultValue;

            if (Enum.IsDefined(typeof(TEnum), enumValue))
                v = (TEnum)Enum.ToObject(typeof(TEnum), enumValue);

            return v;
        }

        public static TEnum ToEnum<TEnum>(this string strEnumValue, TEnum defaultValue, bool IgnoreCase) where TEnum : struct
        {
            try
            {
                strEnumValue = strEnumValue.Trim();

                TEnum v;
                // A name that TryParse rejects yields defaultValue; the catch covers a null
                // string, whose Trim throws.
                if (!Enum.TryParse<TEnum>(strEnumValue, IgnoreCase, out v))
                    v = defaultValue;

                return v;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Shorthand that always matches names while ignoring case.
        /// </summary>
        public static TEnum ToEnum<TEnum>(this string strEnumValue, TEnum defaultValue) where TEnum : struct
        {
            return ToEnum<TEnum>(strEnumValue, defaultValue, true);
        }

        /// <param name="InputValue"> 191,177,157 </param>
        public static TColor StringToColor(string InputValue, TColor DefaultColor)
        {
            TColor retColor;

            if (DefaultColor == null)
            {
                retColor = new TColor();

            }
            else
            {
                retColor = DefaultColor;
            }

            // Empty input leaves the colour as it is. Otherwise at least three comma-separated
            // parts are needed, and any parts after the third are ignored.
            if (InputValue.Length > 0)
            {
                //191,177,157

                string[] valstrings = InputValue.Split(',');

                if ((valstrings != null) && (valstrings.Length >= 3))
                {
                    // Each part goes through StringToByte, so a part outside 0 to 255 or not a
                    // number becomes 0: "300,10,10" gives red 0.
                    retColor.Red = StringToByte(valstrings[0]);
                    retColor.Green = StringToByte(valstrings[1]);
                    retColor.Blue = StringToByte(valstrings[2]);
                }
            }

            return retColor;
        }

        private static CultureInfo UsCultureInfo()
        {
            if (m_UsCultureInfo == null)
            {
                m_UsCultureInfo = CultureInfo.CreateSpecificCulture("en-US");
            }

            return m_UsCultureInfo;
        }

        private static CultureInfo GermanCultureInfo()
        {
            if (m_GermanCultureInfo == null)
            {
                m_GermanCultureInfo = CultureInfo.CreateSpecificCulture("de-DE");
            }

            return m_GermanCultureInfo;
        }

        /// <summary>
        /// Year, month and day come from datestr and hour, minute and second from timestr, both
        /// parsed with the en-US culture. If either parse fails, its part comes from the fixed
        /// fallback DateTime, and milliseconds are dropped.
        /// </summary>
        public static DateTime StringToDateAndTime(string datestr, string timestr)
        {
            DateTime dt = StringToDateTime(datestr);
            DateTime tt = StringToDateTime(timestr);
            return new DateTime(dt.Year, dt.Month, dt.Day, tt.Hour, tt.Minute, tt.Second);
        }

        public static DateTime StringToDateTime(string str, string formatstring)
        {
            DateTime value;

            // The string must match formatstring exactly under the invariant culture; any other
            // input gives the fixed fallback DateTime.
            if (!DateTime.TryParseExact(str, formatstring, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                value = new DateTime(2000, 1, 1, 0, 0, 0);
            }

            return value;
        }

        public static DateTime StringToDateTime(string str, bool UseIsoFormat)
        {
            DateTime value;

            // true parses with the cached en-US culture and false with the cached de-DE culture,
            // so the order of day and month and the separators follow that culture.
            if (UseIsoFormat)
            {
                if (!DateTime.TryParse(str, UsCultureInfo(), DateTimeStyles.None, out value))
                {
                    value = new DateTime(2000, 1, 1, 0, 0, 0);
                }
            }
            else
            {

                if (!DateTime.TryParse(str, GermanCultureInfo(), DateTimeStyles.None, out value))
                {
                    value = new DateTime(2000, 1, 1, 0, 0, 0);
                }
            }

            return value;
        }

        /// <summary>
        /// Defaults to en-US parsing.
        /// </summary>
        public static DateTime StringToDateTime(string str)
        {
            return StringToDateTime(str, true);
        }

        public static string DateTimeToString(DateTime value)
        {
            try
            {
                // The T is written literally between date and time. If formatting throws, the
                // error is passed to TLog.ErrorException and the fallback DateTime is returned in
                // the invariant general format instead.
                return value.ToString("yyyy-MM-ddTHH:mm:ss");
            }
            catch (Exception ex)
            {
                TLog.ErrorException("DateTimeToString konvert error", ex);
                DateTime value2 = new DateTime(2000, 1, 1, 0, 0, 0);
                return value2.ToString(CultureInfo.InvariantCulture);
            }

        }

        public static string DecimalToString(decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string FloatToString(float value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the text before the first occurrence of delimiter, or the whole text when the
        /// delimiter is absent: "12.34.5" gives "12".
        /// </summary>
        public static string VorKomma(string text, string delimiter)
        {
            string erg;

            if (text.Contains(delimiter))
            {
                erg = text.Substring(0, text.IndexOf(delimiter, 0));
            }
            else
            {
                erg = text;
            }

            return erg;
        }

        /// <summary>
        /// Uses a dot as the delimiter.
        /// </summary>
        public static string VorKomma(string text)
        {
            return VorKomma(text, ".");
        }

        /// <summary>
        /// Parses the leading part as an int with StringToInt, e.g. "12.75" gives 12.
        /// </summary>
        public static int VorKommaValue(string text)
        {
            return StringToInt(VorKomma(text));
        }

        public static int VorKommaValue(string text, string delimiter)
        {
            return StringToInt(VorKomma(text, delimiter));
        }

        /// <summary>
        /// Returns the text after the first occurrence of delimiter, or an empty string when it is
        /// absent: "12.34.5" gives "34.5".
        /// </summary>
        public static string NachKomma(string text, string delimiter)
        {
            string erg;

            if (text.Contains(delimiter))
            {
                erg = text.Substring(text.IndexOf(delimiter) + delimiter.Length);
            }
            else
            {
                erg = "";
            }

            return erg;
        }

        public static string NachKomma(string text)
        {
            return NachKomma(text, ".");
        }

        public static int NachKommaValue(string text, string Delimiter)
        {
            return StringToInt(NachKomma(text, Delimiter));
        }

        public static int NachKommaValue(string text)
        {
            return StringToInt(NachKomma(text));
        }

        /// <summary>
        /// Splits SearchString around the first StartDelimiter and the first EndDelimiter after it:
        /// "a[b]c" with "[" and "]" gives "a", "b", "c" and Wasfound true. Without the end
        /// delimiter, "a[bc" gives "a", "" and "bc" with Wasfound false; without the start
        /// delimiter, all of the text goes to VorText.
        /// </summary>
        public static void BetweenDelimiters(string SearchString, string StartDelimiter, string EndDelimiter, out bool Wasfound, out string VorText, out string BetweenText, out string AfterText)
        {
            Wasfound = false;

            if (SearchString.Contains(StartDelimiter))
            {
                VorText = VorKomma(SearchString, StartDelimiter);

                string h1 = NachKomma(SearchString, StartDelimiter);

                if (h1.Contains(EndDelimiter))
                {
                    BetweenText = VorKomma(h1, EndDelimiter);
                    AfterText = NachKomma(h1, EndDelimiter);
                    Wasfound = true;
                }
                else
                {
                    BetweenText = "";
                    AfterText = h1;
                }
            }
            else
            {
                VorText = SearchString;
                BetweenText = "";
                AfterText = "";
            }
        }

        /// <summary>
        /// Strips every repeated copy of EndingString from the end, so "abcxx" with "x" becomes
        /// "abc", whereas RemoveEndingString removes only one copy.
        /// </summary>
        public static string RemoveAllEndingString(string SourceString, string EndingString)
        {
            while (EndingString != "" && SourceString.EndsWith(EndingString))
            {
                SourceString = RemoveEndingString(SourceString, EndingString);
            }

            return SourceString;
        }

        public static string RemoveEndingString(string SourceString, string EndingString)
        {
            if (SourceString.EndsWith(EndingString))
            {
                return SourceString.Substring(0, SourceString.Length - EndingString.Length);
            }
            else
            {
                return SourceString;
            }
        }


        public static string LongToString(long value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes each byte as two lowercase hex digits separated by commas, e.g. { 0x0A, 0xFF }
        /// gives "0a,ff"; a null array gives an empty string.
        /// </summary>
        public static string ByteArrayToString(byte[] Arr)
        {
            bool First = true;

            {
                int Size = 0;

                if (Arr == null)
                {
                    return "";
                }

                // Capacity is two characters per byte plus one comma between each pair of
                // neighbours, which is 5 for two bytes.
                Size = Arr.Length * 2;

                if (Arr.Length >= 2)
                {
                    Size = Size + (Arr.Length - 1);
                }
                StringBuilder value = new StringBuilder(Size);

                foreach (byte x in Arr)
                {
                    if (!First)
                    {
                        value.Append(",");
                    }
                    else
                    {
                        First = false;
                    }

                    value.AppendFormat("{0:x2}", x);
                }

                return value.ToString();
            }
        }


        public static string DateToNancyBindingString(DateTime value)
        {
            return value.ToString("yyyy-MM-dd");
        }

        public static string DateToIsoString(DateTime value)
        {
            // The Z is copied as a literal; value is formatted as it is, with no time-zone
            // conversion.
            return value.ToString("yyyy-MM-ddTHH:mm:ssZ");
        }

        /// <summary>
        /// Day first with dots between the parts, then the year in four digits.
        /// </summary>
        public static string DateToDisplayString(DateTime value)
        {
            return value.ToString("dd.MM.yyyy");
        }

        public static string TimeToDisplayString(DateTime value)
        {
            return value.ToString("HH:mm:ss");
        }

        public static string DateTimeToDisplayString(DateTime value)
        {
            return value.ToString("dd.MM.yyyy HH:mm:ss");
        }

        public static string IntToString(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Pads with spaces on the left to len characters.
        /// </summary>
        public static string IntToString(int value, int len)
        {
            return IntToString(value, len, FillDefaultChar);
        }

        public static string IntToString(int value, int len, char fillchar)
        {
            // FillText also cuts longer text to len characters, keeping the leftmost ones, so
            // 12345 with len 3 gives "123".
            return FillText(IntToString(value), len, fillchar, FillStyle.FillLeft);
        }

        public static string BoolToString(bool value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Uses 0 as the value for empty input.
        /// </summary>
        public static bool StringIsValidInt(string valuestring, out int valueint)
        {
            return StringIsValidInt(valuestring, out valueint, 0);
        }

        public static bool StringIsValidInt(string valuestring, out int valueint, int DefaultValue)
        {
            valueint = DefaultValue;

            // Null or empty input counts as valid and leaves valueint at DefaultValue.
            if (string.IsNullOrEmpty(valuestring))
            {
                return true;
            }
            else
            {
                // The invariant culture with NumberStyles.Any accepts surrounding spaces, a sign
                // and thousands separators, so "1,234" reads as 1234.
                return int.TryParse(valuestring, NumberStyles.Any, CultureInfo.InvariantCulture, out valueint);
            }

        }

        public static int StringToInt(string value)
        {
            return StringToInt(value, 0);
        }

        public static int StringToInt(string value, int DefaultValue)
        {
            int retValue;

            if (!int.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out retValue))
                retValue = DefaultValue;

            return retValue;
        }

        public static decimal ToDecimal(int value)
        {
            return Convert.ToDecimal(value);
        }

        public static decimal ToDecimal(double value)
        {
            return Convert.ToDecimal(value);
        }

        /// <summary>
        /// Reads the string two characters at a time from the end, so the last pair becomes the
        /// high byte: "0102" gives 0x0201, which is 513. A single leftover character at the front
        /// is ignored.
        /// </summary>
        public static int HexStringToInt(string str)
        {
            int i = 0;

            while (str.Length >= 2)
            {
                string sub = str.Substring(str.Length - 2, 2);

                byte tmp = HexStringToByte(sub);
                i = ((i << 8) + tmp);

                str = str.Substring(0, str.Length - 2);

            }

            return i;
        }

        /// <summary>
        /// Reads pairs from the front instead, so the first pair is the high byte: "0102" gives
        /// 0x0102, which is 258. A single leftover character at the end is ignored.
        /// </summary>
        public static int HexStringToIntReverse(string str)
        {
            int i = 0;

            while (str.Length >= 2)
            {
                string sub = str.Substring(0, 2);

                byte tmp = HexStringToByte(sub);
                i = ((i << 8) + tmp);

                str = str.Substring(2);

            }

            return i;
        }

        public static byte HexStringToByte(string value)
        {
            return HexStringToByte(value, 0);
        }

        public static byte HexStringToByte(string value, byte DefaultValue)
        {
            byte retValue;

            // NumberStyles.HexNumber accepts hex digits with optional surrounding spaces but no
            // "0x" prefix.
            if (!byte.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out retValue))
                retValue = DefaultValue;

            return retValue;
        }

        public static byte StringToByte(string value)
        {

            return StringToByte(value, 0);
        }

        public static byte StringToByte(string value, byte DefaultValue)
        {
            byte retValue;

            if (!byte.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out retValue))
                retValue = DefaultValue;

            return retValue;
        }

        public static bool StringToBool(string value)
        {
            return StringToBool(value, false);
        }

        /// <summary>
        /// Treats null as an empty string, then matches the trimmed, upper-cased text against fixed
        /// yes and no words; anything unmatched keeps DefaultValue unless the numeric check below
        /// applies.
        /// </summary>
        private static void TryParseBool(object inVal, bool DefaultValue, out bool retVal)
        {
            double dblTemp;

            inVal = inVal ?? "";
            retVal = DefaultValue;

            inVal = inVal.ToString().Trim().ToUpper();

            // Matching happens after ToUpper, so "yes", "Yes" and "j" all give true.
            switch (inVal)
            {

                case "JA":
                case "TRUE":
                case "YES":
                case "1":
                case "J":
                case "T":
                case "Y":
                    retVal = true;
                    break;


                case "NEIN":
                case "NO":
                case "FALSE":
                case "0":
                case "F":
                case "N":
                    retVal = false;
                    break;


                // Any other number gives true unless it equals zero, so "2" and "-3" give true and
                // "0.0" gives false. Text that is not a number leaves DefaultValue. This parse
                // uses the current culture.
                default:
                    // 数値に変換できるか
                    if (double.TryParse((string)inVal, out dblTemp))
                        retVal = (dblTemp == 0) ? false : true;
                    break;
            }

        }

        public static bool StringToBool(string value, bool DefaultValue)
        {
            bool ret;

            TryParseBool(value, DefaultValue, out ret);

            return ret;
        }

        public static long StringToLong(string value)
        {

            return StringToLong(value, 0);
        }

        public static long StringToLong(string value, long DefaultValue)
        {
            long retValue;

            if (!long.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out retValue))
                retValue = DefaultValue;

            return retValue;
        }

        public static double StringToDouble(string value)
        {
            return StringToDouble(value, 0.0);
        }

        public static decimal StringToDecimal(string value, decimal DefaultValue)
        {
            decimal retValue;

            if (!decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out retValue))
                retValue = DefaultValue;

            return retValue;
        }

        public static decimal StringToDecimal(string value)
        {
            return StringToDecimal(value, 0.0M);
        }

        public static double StringToDouble(string value, double DefaultValue)
        {
            double retValue;

            if (!double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out retValue))
                retValue = DefaultValue;

            return retValue;
        }

        public static float StringToFloat(string value)
        {
            return StringToFloat(value, 0.0F);
        }

        public static float StringToFloat(string value, float DefaultValue)
        {
            float retValue;

            if (!float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out retValue))
                retValue = DefaultValue;

            return retValue;
        }

        /// <summary>
        /// Math.Round rounds halves to the nearest even number, so 2.5f gives 2 and 3.5f gives 4
        /// before the cast.
        /// </summary>
        public static int FloatToInt(float value)
        {
            return (int)Math.Round(value);
        }

        public static float IntToFloat(int value)
        {
            return Convert.ToSingle(value);
        }

        public static long FloatToLong(float value)
        {
            return (long)Math.Round(value);
        }

        public static float LongToFloat(long value)
        {
            return Convert.ToSingle(value);
        }

        /// <summary>
        /// Left-pads with zeros, so 7 with length 3 gives "007"; longer numbers are cut to their
        /// first Length characters.
        /// </summary>
        public static string FillNumber(int Value, int Length)
        {
            return FillText(IntToString(Value), Length, '0', FillStyle.FillLeft);

        }

        /// <summary>
        /// Pads with spaces on the right.
        /// </summary>
        public static string FillText(string InputText, int Lenght)
        {
            return FillText(InputText, Lenght, FillDefaultChar, FillStyle.FillRight);
        }

        public static string FillText(string InputText, int Lengh, char FillChar, FillStyle Style)
        {
            string retText = InputText;

            switch (Style)
            {
                case FillStyle.FillLeft:
                    retText = retText.PadLeft(Lengh, FillChar);
                    break;

                case FillStyle.FillRight:
                    retText = retText.PadRight(Lengh, FillChar);
                    break;
            }

            // Cuts the padded text to exactly Lengh characters, so every returned string has that
            // length and longer input loses its end.
            retText = retText.Substring(0, Lengh);

            return retText;
        }

        /// <summary>
        /// Splitting on substring gives one more piece than there are occurrences, so "a,b,c" with
        /// "," gives 2. Any exception, such as the one from a null input, gives 0.
        /// </summary>
        public static int CountOf(string input, string substring)
        {
            string[] ss = { substring };
            int count = 0;

            try
            {
                count = input.Split(ss, StringSplitOptions.None).Count() - 1;
            }
            catch
            {

            }

            return count;
        }


        /// <summary>
        /// Builds one column per public property of T, named after the property and typed with the
        /// underlying type for nullable properties, then adds one row per item.
        /// </summary>
        public static DataTable ToDataTable<T>(this IList<T> data)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(T));
            DataTable table = new DataTable();
            for (int i = 0; i < props.Count; i++)
            {
                PropertyDescriptor prop = props[i];
                table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            }
            foreach (T item in data)
            {
                DataRow row = table.NewRow();


                foreach (PropertyDescriptor prop in props)
                {
                    // Null property values are stored as DBNull, the value the data table uses for
                    // a missing field.
                    row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                }

                table.Rows.Add(row);
            }
            return table;
        }
    }
}
