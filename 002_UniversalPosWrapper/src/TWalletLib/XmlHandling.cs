/*
 * Static helpers for building and reading the XML exchanged with the POS side. The append methods
 * create elements or attributes on a given XmlDocument and attach them to a node. The typed
 * overloads turn their value into text with TConvertClass and funnel into the string overload,
 * which holds the skip-empty rule and the error logging. The read methods run XPath queries and
 * return strings, with an empty string meaning nothing found. GetDateTimeFromString rebuilds a
 * DateTime from the separate date and time strings that appendDateNode writes.
 */
using System;
using System.Xml;
using TCoreLib;

namespace TWalletLib
{
    public class XmlHandling
    {
        /// <summary>
        /// Converts with BoolToString and reuses the string overload, so the skip-empty rule and
        /// the logging apply to the converted text.
        /// </summary>
        public static void appendNode(ref XmlNode ResultNode, XmlDocument PosAnswer, bool value, string nodename)
        {
            appendNode(ref ResultNode, PosAnswer, TConvertClass.BoolToString(value), nodename);
        }

        public static void appendNode(ref XmlNode ResultNode, XmlDocument PosAnswer, int value, string nodename)
        {
            appendNode(ref ResultNode, PosAnswer, TConvertClass.IntToString(value), nodename);
        }

        /// <summary>
        /// uint widens implicitly to long for LongToString, so a value such as 3000000000 is not
        /// turned into a negative int on the way.
        /// </summary>
        public static void appendNode(ref XmlNode ResultNode, XmlDocument PosAnswer, uint value, string nodename)
        {
            appendNode(ref ResultNode, PosAnswer, TConvertClass.LongToString(value), nodename);
        }

        public static void appendNode(ref XmlNode ResultNode, XmlDocument PosAnswer, long value, string nodename)
        {
            appendNode(ref ResultNode, PosAnswer, TConvertClass.LongToString(value), nodename);
        }

        /// <summary>
        /// hängt einen Knoten mit dem Wert an, leere Werte werden nicht angehängt
        /// </summary>
        public static void appendNode(ref XmlNode ResultNode, XmlDocument PosAnswer, string value, string nodename)
        {
            // Any exception while creating or appending is logged and swallowed; the caller gets
            // no signal, and the element is simply missing.
            try
            {
                // An empty string appends nothing, while null passes this test and becomes an
                // element with empty text, so "" and null give different output.
                if (value != "")
                {
                    if (value == null)
                        value = "";
                    XmlNode NewNode = null;
                    NewNode = PosAnswer.CreateElement(nodename);
                    NewNode.InnerText = value;
                    // ResultNode must belong to PosAnswer; a node from another document makes
                    // AppendChild throw, and the catch below logs that.
                    ResultNode.AppendChild(NewNode);
                }
            }
            catch (Exception ex)
            {
                TLog.ErrorException("Exception in AppendNode: Node:" + nodename + " Value:" + value, ex);
            }
        }

        /// <summary>
        /// hängt Datum und Uhrzeit als zwei Knoten an
        /// </summary>
        public static void appendDateNode(ref XmlNode ResultNode, XmlDocument PosAnswer, DateTime value, string nodename)
        {
            // Writes two elements, nodename and nodename+"time", even for default(DateTime). This
            // method has no try/catch, so failures reach the caller.
            XmlNode DateNode = null;
            DateNode = PosAnswer.CreateElement(nodename);
            DateNode.InnerText = value.ToString("yyyy-MM-dd");
            ResultNode.AppendChild(DateNode);
            XmlNode TimeNode = null;
            TimeNode = PosAnswer.CreateElement(nodename + "time");
            TimeNode.InnerText = value.ToString("HH:mm:ss");
            ResultNode.AppendChild(TimeNode);
        }

        public static void AppendAttribut(XmlDocument XmlDoc, ref XmlElement Node, string Attrib, uint value)
        {
            // The uint is widened to long and formatted with LongToString before it is stored as
            // attribute text.
            AppendAttribut(XmlDoc, ref Node, Attrib, TConvertClass.LongToString(value));
        }

        public static void AppendAttribut(XmlDocument XmlDoc, ref XmlElement Node, string Attrib, string value)
        {
            XmlAttribute Attribute = XmlDoc.CreateAttribute(Attrib);
            Attribute.Value = value;
            // XmlAttributeCollection.Append replaces an existing attribute of the same name, so
            // two calls with one name keep only the last value.
            Node.Attributes.Append(Attribute);
        }

        public static string GetStringFromNodeValue(XmlDocument Xml, string path)
        {
            string Result = "";
            // Only the first match counts. InnerXml is the child markup rather than plain text, so
            // an element with child elements yields tags in the string; no match gives "".
            XmlNode Node = Xml.SelectSingleNode(path);
            if (Node != null)
                Result = Node.InnerXml;
            return Result;
        }

        public static string GetXmlFragmentString(XmlDocument Xml, string path)
        {
            string Result = "";
            XmlNode Node = Xml.SelectSingleNode(path);
            // Unlike GetStringFromNodeValue, this includes the matched element's own start and end
            // tags.
            if (Node != null)
                Result = Node.OuterXml;
            return Result;
        }

        public static string GetUnsignedFromNodeValue(XmlDocument Xml, string path)
        {
            string Result = GetStringFromNodeValue(Xml, path);
            // A missing node and an empty one both read as "0", so callers never receive an empty
            // string here.
            if (Result == "")
                Result = "0";
            return Result;
        }

        public static XmlNodeList GetNodeListFromParam(XmlDocument Xml, string SearchNode)
        {
            // SearchNode is appended to a fixed params prefix and may itself be a relative path
            // with slashes.
            return Xml.SelectNodes("matrixplugins/plugin/functions/function/params/" + SearchNode);
        }

        public static string GetStringFromParam(XmlNode SNode, string AttributName)
        {
            string Result = "";
            // The path is relative to SNode. The first match with a non-empty value attribute
            // wins, and "" comes back if none has one.
            foreach (XmlNode Node in SNode.SelectNodes(AttributName))
            {
                Result = GetAttributValue(Node);
                if (Result != "")
                    break;
            }
            return Result;
        }

        /// <summary>
        /// liefert den ersten nicht leeren Wert eines Parameters
        /// </summary>
        public static string GetStringFromParam(XmlDocument Xml, string AttributName, string SearchNode, bool RealSearchNode = false)
        {
            // There are three lookup modes. An empty SearchNode reads from the cardmappersettings
            // block. Otherwise SearchNode names a block below params, or, when RealSearchNode is
            // true, it is used as the whole path. With duplicate entries, later ones are only
            // looked at while the earlier ones are empty.
            string Result = "";
            XmlNodeList Nodes;
            if (SearchNode == "")
            {
                Nodes = Xml.SelectNodes("matrixplugins/plugin/functions/function/params/cardmappersettings/" + AttributName);
                foreach (XmlNode Node in Nodes)
                {
                    Result = GetAttributValue(Node);
                    if (Result != "")
                        break;
                }
            }
            else
            {
                if (!RealSearchNode)
                    Nodes = Xml.SelectNodes("matrixplugins/plugin/functions/function/params/" + SearchNode + "/" + AttributName);
                else
                    Nodes = Xml.SelectNodes(SearchNode + "/" + AttributName);
                foreach (XmlNode Node in Nodes)
                {
                    // In the raw-path mode the value is the element text; in the other two modes
                    // it is the value attribute.
                    if (RealSearchNode)
                    {
                        Result = Node.InnerText;
                        if (Result != "")
                            break;
                    }
                    else
                    {
                        Result = GetAttributValue(Node);
                        if (Result != "")
                            break;
                    }
                }
            }
            return Result;
        }

        public static string GetStringFromNodeParam(XmlNode StartNode, string AttributName)
        {
            return GetAttributValue(StartNode, AttributName);
        }

        /// <summary>
        /// erstellt aus Datum (yyyy-MM-dd) und Uhrzeit (HH:mm:ss) ein DateTime
        /// </summary>
        public static DateTime GetDateTimeFromString(string str, string str2)
        {
            // Stays default(DateTime) when the date string is non-empty but has fewer than three
            // dash-separated parts.
            DateTime Result = default(DateTime);
            if (str != "")
            {
                string[] DateParts = str.Split("-".ToCharArray());
                // str2 is split even when only the date will be used, so it must not be null when
                // str is non-empty.
                string[] TimeParts = str2.Split(":".ToCharArray());
                if (DateParts.Length >= 3)
                {
                    int Year = TConvertClass.StringToInt(DateParts[0]);
                    int Month = TConvertClass.StringToInt(DateParts[1]);
                    int Day = TConvertClass.StringToInt(DateParts[2]);
                    // A time of "08:30:15" gives Hour 8, Minute 30, Second 15. A time with fewer
                    // than three parts, such as "08:30" or "", falls back to midnight of the date.
                    if (TimeParts.Length >= 3)
                    {
                        int Hour = TConvertClass.StringToInt(TimeParts[0]);
                        int Minute = TConvertClass.StringToInt(TimeParts[1]);
                        int Second = TConvertClass.StringToInt(TimeParts[2]);
                        // Out-of-range parts such as month 13 or hour 25 make the DateTime
                        // constructor throw ArgumentOutOfRangeException, which is not caught here.
                        Result = new DateTime(Year, Month, Day, Hour, Minute, Second);
                    }
                    else
                    {
                        Result = new DateTime(Year, Month, Day);
                    }
                }
            }
            else
            {
                // An empty date string yields this fixed fallback rather than default(DateTime),
                // so the two failure cases give different values.
                Result = new DateTime(2010, 1, 1, 0, 0, 0);
            }
            return Result;
        }

        private static string GetAttributValue(XmlNode Node)
        {
            return GetAttributValue(Node, "value");
        }

        private static string GetAttributValue(XmlNode Node, string val)
        {
            string Result = "";
            // A missing attribute gives "", which the lookups above treat as having no value.
            if (Node.Attributes[val] != null)
                Result = Node.Attributes[val].Value;
            return Result;
        }
    }
}
