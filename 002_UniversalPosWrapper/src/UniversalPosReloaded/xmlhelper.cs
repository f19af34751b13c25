/*
 * Read helpers for an XmlDocument: tag search plus typed attribute getters that fall back to a
 * default. Each typed getter reads the attribute as text through GetStringAttribute. The date,
 * integer, long, double and boolean getters convert with TConvertClass only when that text is
 * non-empty, so a missing or empty attribute yields their default. The color getter always passes
 * the text on, together with its default.
 */
using System;
using System.Xml;
using TCoreLib;

namespace UniversalPosReloaded
{
    public class XmlHelper
    {
        /// <summary>
        /// Matches elements anywhere in the document by qualified name, in document order.
        /// </summary>
        public static XmlNodeList SearchNodeListByTagName(XmlDocument Doc, string Tag)
        {
            return Doc.GetElementsByTagName(Tag);
        }

        /// <summary>
        /// Returns null for zero matches and for several, so a tag that appears twice is treated
        /// like a missing one.
        /// </summary>
        public static XmlNode SearchSingleNodeByTagName(XmlDocument Doc, string Tag)
        {
            XmlNode RetValue = null;
            XmlNodeList hitNodeList = null;

            hitNodeList = SearchNodeListByTagName(Doc, Tag);
            if (hitNodeList != null && hitNodeList.Count == 1)
            {
                RetValue = hitNodeList[0];
            }

            return RetValue;
        }

        /// <summary>
        /// A present but empty attribute returns "" rather than DefaultValue. A null node, a node
        /// without attributes or a missing attribute returns DefaultValue.
        /// </summary>
        public static string GetStringAttribute(XmlNode XmlNode, string AttributName, string DefaultValue = "")
        {
            string RetValue = DefaultValue;
            if (XmlNode != null && XmlNode.Attributes != null && XmlNode.Attributes[AttributName] != null)
            {
                RetValue = XmlNode.Attributes[AttributName].Value;
            }

            return RetValue;
        }

        public static DateTime GetDateTimeAttribute(XmlNode XmlNode, string AttributName, DateTime DefaultValue)
        {
            DateTime RetValue = DefaultValue;
            String S = GetStringAttribute(XmlNode, AttributName);
            if (S != "")
                RetValue = TConvertClass.StringToDateTime(S);
            return RetValue;
        }

        /// <summary>
        /// Empty or missing text goes to StringToColor along with DefaultColor, so the fallback is
        /// decided there.
        /// </summary>
        public static TColor GetColorAttribute(XmlNode XmlNode, string AttributName, TColor DefaultColor = null)
        {
            return TConvertClass.StringToColor(GetStringAttribute(XmlNode, AttributName), DefaultColor);
        }

        public static int GetIntAttribute(XmlNode XmlNode, string AttributName, int DefaultValue = 0)
        {
            int RetValue = DefaultValue;
            // Reads with the "" default, so the integer default applies to missing and empty
            // attributes alike.
            var S = GetStringAttribute(XmlNode, AttributName);
            if (S.Length > 0)
            {
                RetValue = TConvertClass.StringToInt(S);
            }

            return RetValue;
        }


        public static Int64 GetLongAttribute(XmlNode XmlNode, string AttributName, Int64 DefaultValue = 0)
        {
            Int64 RetValue = DefaultValue;
            var S = GetStringAttribute(XmlNode, AttributName);
            if (S.Length > 0)
            {
                RetValue = TConvertClass.StringToLong(S);
            }

            return RetValue;
        }


        public static double GetDoubleAttribute(XmlNode XmlNode, string AttributName, double DefaultValue = 0)
        {
            double RetValue = DefaultValue;
            var S = GetStringAttribute(XmlNode, AttributName);
            if (S.Length > 0)
            {
                RetValue = TConvertClass.StringToDouble(S);
            }

            return RetValue;
        }

        public static bool GetBooleanAttribute(XmlNode XmlNode, string AttributName, bool DefaultValue = false)
        {
            bool RetValue = DefaultValue;
            var S = GetStringAttribute(XmlNode, AttributName);
            if (S.Length > 0)
            {
                RetValue = TConvertClass.StringToBool(S);
            }

            return RetValue;
        }
    }
}
