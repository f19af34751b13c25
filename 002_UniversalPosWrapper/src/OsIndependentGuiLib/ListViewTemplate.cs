/*
 * Holds the look of a list view: a name, font size and name, back and border color names, border
 * width and corner radius. It is filled either from constructor arguments through Init or from the
 * attributes of an XML node through Load. Each property starts from a public static default, and
 * the XML attribute names are public static strings as well.
 */
using System.Xml;
using TCoreLib;

namespace OsIndependentGuiLib
{
    public class ListViewTemplate
    {
        /// <summary>
        /// Attribute names used by Load. They are writable statics, so a change applies to every
        /// later Load.
        /// </summary>
        public static string NameString = "name";
        public static string FontSizeString = "fontsize";
        public static string FontNameString = "fontname";
        public static string BorderWidthString = "borderwidth";
        public static string CornerRadiusString = "cornerradius";
        public static string BorderColorNameString = "bordercolorname";
        public static string BackColorNameString = "backcolorname";

        /// <summary>
        /// These defaults feed the field initializers, the parameterless constructor and Load. A
        /// changed default affects only objects created or loaded afterwards.
        /// </summary>
        public static string NameDefaultValue = "";
        public static float FontSizeDefaultValue = 12;
        public static string FontNameDefaultValue = "undefined";
        public static float BorderWidthDefaultValue = 1;
        public static float CornerRadiusDefaultValue = 3;
        public static string BorderColorNameDefaultValue = "gray";
        public static string BackColorNameDefaultValue = "black";

        private string m_Name = NameDefaultValue;
        private float m_FontSize = FontSizeDefaultValue;
        private string m_FontName = FontNameDefaultValue;
        private string m_BorderColorName = BorderColorNameDefaultValue;
        private string m_BackColorName = BackColorNameDefaultValue;
        private float m_BorderWidth = BorderWidthDefaultValue;
        private float m_CornerRadius = CornerRadiusDefaultValue;

        /// <summary>
        /// Applies every default through Init, giving the same values as the field initializers.
        /// </summary>
        public ListViewTemplate()
        {
            Init(NameDefaultValue, FontSizeDefaultValue, FontNameDefaultValue, BackColorNameDefaultValue,
                 BorderColorNameDefaultValue, BorderWidthDefaultValue, CornerRadiusDefaultValue);
        }

        /// <summary>
        /// The argument order differs from the property order: back color comes before border
        /// color, and border width before corner radius. Both pairs share a type, so swapped
        /// arguments still compile.
        /// </summary>
        public ListViewTemplate(string name, float fontsize, string fontname, string backcolorname,
                                string bordercolorname,
                                float borderwidth, float cornerradius)
        {
            Init(name, fontsize, fontname, backcolorname, bordercolorname, borderwidth, cornerradius);
        }

        public ListViewTemplate(XmlDocument Doc, XmlNode Node)
        {
            Load(Doc, Node);
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public float FontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public string FontName
        {
            get { return m_FontName; }
            set { m_FontName = value; }
        }

        public string BorderColorName
        {
            get { return m_BorderColorName; }
            set { m_BorderColorName = value; }
        }

        public string BackColorName
        {
            get { return m_BackColorName; }
            set { m_BackColorName = value; }
        }

        public float BorderWidth
        {
            get { return m_BorderWidth; }
            set { m_BorderWidth = value; }
        }

        public float CornerRadius
        {
            get { return m_CornerRadius; }
            set { m_CornerRadius = value; }
        }


        /// <summary>
        /// Each TXmlNode call gets the matching static default as its last argument. Font size,
        /// corner radius and border width go through the float reader; the names stay plain
        /// strings.
        /// </summary>
        public void Load(XmlDocument Doc, XmlNode Node)
        {
            Name = TXmlNode.GetAttribute(Doc, Node, NameString, NameDefaultValue);
            FontSize = TXmlNode.GetFloatAttribute(Doc, Node, FontSizeString, FontSizeDefaultValue);
            FontName = TXmlNode.GetAttribute(Doc, Node, FontNameString, FontNameDefaultValue);
            BackColorName = TXmlNode.GetAttribute(Doc, Node, BackColorNameString, BackColorNameDefaultValue);
            BorderColorName = TXmlNode.GetAttribute(Doc, Node, BorderColorNameString, BorderColorNameDefaultValue);
            CornerRadius = TXmlNode.GetFloatAttribute(Doc, Node, CornerRadiusString, CornerRadiusDefaultValue);
            BorderWidth = TXmlNode.GetFloatAttribute(Doc, Node, BorderWidthString, BorderWidthDefaultValue);
        }

        /// <summary>
        /// Plain assignment without checks: empty names or negative sizes are stored as given.
        /// </summary>
        public void Init(string name, float fontsize, string fontname, string backcolorname, string bordercolorname,
                         float borderwidth, float cornerradius)
        {
            Name = name;
            FontSize = fontsize;
            FontName = fontname;

            BackColorName = backcolorname;
            BorderColorName = bordercolorname;

            CornerRadius = cornerradius;
            BorderWidth = borderwidth;
        }
    }
}
