/*
 * Holds the look of a group box: name, border colour and width, corner radius, back colour and a
 * gradient flag. The values come from the defaults, from explicit arguments, or from the
 * attributes of an XML node. The static *String fields name the attributes that Load reads, and
 * the matching *DefaultValue fields are what Load falls back to.
 */
using System.Xml;
using TCoreLib;

namespace OsIndependentGuiLib
{
    public class GroupBoxTemplate
    {
        /// <summary>
        /// Public, static and not readonly, so changing one changes which attribute every later
        /// Load reads.
        /// </summary>
        public static string NameString = "name";
        public static string BorderWidthString = "borderwidth";
        public static string CornerRadiusString = "cornerradius";
        public static string BorderColorNameString = "bordercolorname";
        public static string BackColorNameString = "backcolorname";
        public static string GradientString = "gradient";

        /// <summary>
        /// Shared by the field initializers, the parameterless constructor and Load; being mutable
        /// statics, a change affects every template built or loaded afterwards.
        /// </summary>
        public static string NameDefaultValue = "";
        public static float BorderWidthDefaultValue = 1.0f;
        public static float CornerRadiusDefaultValue = 5.0f;
        public static string BorderColorNameDefaultValue = "black";
        public static string BackColorNameDefaultValue = "gray";
        public static bool GradientDefaultValue = false;

        private string m_Name = NameDefaultValue;
        private string m_BorderColorName = BorderColorNameDefaultValue;
        private string m_BackColorName = BackColorNameDefaultValue;
        private float m_BorderWidth = BorderWidthDefaultValue;
        private float m_CornerRadius = CornerRadiusDefaultValue;
        private bool m_Gradient = GradientDefaultValue;

        public string Name { get { return m_Name; } set { m_Name = value; } }
        public string BorderColorName { get { return m_BorderColorName; } set { m_BorderColorName = value; } }
        public string BackColorName { get { return m_BackColorName; } set { m_BackColorName = value; } }
        public float BorderWidth { get { return m_BorderWidth; } set { m_BorderWidth = value; } }
        public float CornerRadius { get { return m_CornerRadius; } set { m_CornerRadius = value; } }
        public bool Gradient { get { return m_Gradient; } set { m_Gradient = value; } }

        public GroupBoxTemplate()
        {
            Init(NameDefaultValue, BorderColorNameDefaultValue, BorderWidthDefaultValue, CornerRadiusDefaultValue,
                BackColorNameDefaultValue, GradientDefaultValue);
        }

        public GroupBoxTemplate(string name, string bordercolorname, float borderwidth, float cornerradius, string backcolorname, bool gradient)
        {
            Init(name, bordercolorname, borderwidth, cornerradius, backcolorname, gradient);
        }

        /// <summary>
        /// Load overwrites all six properties, so the field initializer defaults only matter until
        /// it runs.
        /// </summary>
        public GroupBoxTemplate(XmlDocument Doc, XmlNode Node)
        {
            Load(Doc, Node);
        }

        /// <summary>
        /// Each property is set from its own attribute, with its default passed to the TXmlNode
        /// reader, so nothing from an earlier state of a reused template survives.
        /// </summary>
        public void Load(XmlDocument Doc, XmlNode Node)
        {
            Name = TXmlNode.GetAttribute(Doc, Node, NameString, NameDefaultValue);
            BorderColorName = TXmlNode.GetAttribute(Doc, Node, BorderColorNameString, BorderColorNameDefaultValue);
            BorderWidth = TXmlNode.GetFloatAttribute(Doc, Node, BorderWidthString, BorderWidthDefaultValue);
            CornerRadius = TXmlNode.GetFloatAttribute(Doc, Node, CornerRadiusString, CornerRadiusDefaultValue);
            BackColorName = TXmlNode.GetAttribute(Doc, Node, BackColorNameString, BackColorNameDefaultValue);
            Gradient = TXmlNode.GetBoolAttribute(Doc, Node, GradientString, GradientDefaultValue);
        }

        /// <summary>
        /// The argument order puts back colour after the radius, unlike the property order, so
        /// positional callers must follow this signature.
        /// </summary>
        public void Init(string name, string bordercolorname, float borderwidth, float cornerradius, string backcolorname, bool gradient)
        {
            Name = name;
            BorderColorName = bordercolorname;
            BorderWidth = borderwidth;
            CornerRadius = cornerradius;
            BackColorName = backcolorname;
            Gradient = gradient;
        }
    }
}
