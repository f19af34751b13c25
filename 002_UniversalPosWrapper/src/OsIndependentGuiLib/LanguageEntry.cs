/*
 * Reads one translation pair from the "id" and "translation" attributes of an XML node. The
 * parameterless constructor leaves both at their defaults, to be filled through the properties.
 */
using System.Xml;
using TCoreLib;

namespace OsIndependentGuiLib
{
    public class LanguageEntry
    {
        public LanguageEntry()
        {
        }

        public LanguageEntry(XmlDocument Doc, XmlNode Node)
        {
            Load(Doc, Node);
        }

        /// <summary>
        /// Attribute names and defaults are public, static and writable, so changing one affects
        /// every later Load in the process.
        /// </summary>
        public static string IdString = "id";
        public static string TranslationString = "translation";

        public static string IdDefaultValue = "";
        public static string TranslationDefaultValue = "";

        private string m_Id = IdDefaultValue;
        private string m_Translation = TranslationDefaultValue;

        public string Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public string Translation
        {
            get { return m_Translation; }
            set { m_Translation = value; }
        }

        public void Load(XmlDocument Doc, XmlNode Node)
        {
            Id = TXmlNode.GetAttribute(Doc, Node, IdString, IdDefaultValue);
            Translation = TXmlNode.GetAttribute(Doc, Node, TranslationString, TranslationDefaultValue);
        }
    }
}
