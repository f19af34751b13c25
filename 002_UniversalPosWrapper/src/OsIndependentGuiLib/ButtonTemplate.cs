/*
 * Holds the look of one button style: a name, font, border, corner radius, colors, text alignment,
 * two bitmaps and three flags. Each setting has three parts: a public static XML attribute name, a
 * public static default that the field initializers use, and a property. A template is filled in
 * one of two ways. Init sets it positionally, and both non-XML constructors use it. Load reads
 * every attribute from an XML node and passes the matching default as the fallback.
 * AlignementFromString turns alignment text into the enum.
 */
using System;
using System.Xml;


using TCoreLib;
using UniversalPosWrapper;

namespace OsIndependentGuiLib
{
    public class ButtonTemplate
    {
        /// <summary>
        /// These are the attribute names Load passes to TXmlNode, one per setting. Changing one of
        /// these strings changes which XML attribute feeds that setting.
        /// </summary>
        public static string NameString = "name";
        public static string FontSizeString = "fontsize";
        public static string FontNameString = "fontname";
        public static string BitmapNameString = "bitmapname";
        public static string BitmapPressedNameString = "bitmappressedname";
        public static string BorderWidthString = "borderwidth";
        public static string CornerRadiusString = "cornerradius";
        public static string BorderColorNameString = "bordercolorname";
        public static string BackColorNameString = "backcolorname";
        public static string TextColorNameString = "textcolorname";
        public static string AlignementString = "alignement";
        public static string GradientString = "gradient";
        public static string ToUpperString = "toupper";
        public static string RoundString = "round";

        /// <summary>
        /// These are plain wrappers over the m_ fields with no checks, so any value is stored as
        /// given, including null strings and negative widths.
        /// </summary>
        public string Name { get { return m_Name; } set { m_Name = value; } }
        public PossibleAlignement Alignement { get { return m_Alignment; } set { m_Alignment = value; } }
        public bool Gradient { get { return m_Gradient; } set { m_Gradient = value; } }
        public bool ToUpper { get { return m_ToUpper; } set { m_ToUpper = value; } }
        public bool Round { get { return m_Round; } set { m_Round = value; } }
        public string BorderColorName { get { return m_BorderColorName; } set { m_BorderColorName = value; } }
        public string BackColorName { get { return m_BackColorName; } set { m_BackColorName = value; } }
        public string TextColorName { get { return m_TextColorName; } set { m_TextColorName = value; } }
        public float BorderWidth { get { return m_BorderWidth; } set { m_BorderWidth = value; } }
        public float CornerRadius { get { return m_CornerRadius; } set { m_CornerRadius = value; } }
        public float FontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public string FontName { get { return m_FontName; } set { m_FontName = value; } }
        public string BitmapName { get { return m_BitmapName; } set { m_BitmapName = value; } }
        public string BitmapPressedName { get { return m_BitmapPressedName; } set { m_BitmapPressedName = value; } }

        /// <summary>
        /// The defaults are mutable public statics, not constants. The field initializers, the
        /// parameterless constructor and Load read them when they run, so changing one affects only
        /// templates built or loaded afterwards.
        /// </summary>
        public static string NameDefaultValue = "";
        public static PossibleAlignement AlignementDefaultValue = PossibleAlignement.center;
        public static float FontSizeDefaultValue = 12.0f;
        public static string FontNameDefaultValue = "undefined";
        public static float BorderWidthDefaultValue = 1.0f;
        public static float CornerRadiusDefaultValue = 3.0f;
        public static string BorderColorNameDefaultValue = "gray";
        public static string BackColorNameDefaultValue = "black";
        public static string TextColorNameDefaultValue = "white";
        public static string BitmapNameDefaultValue = "";
        public static string BitmapPressedNameDefaultValue = "";
        public static bool GradientDefaultValue = true;
        public static bool ToUpperDefaultValue = false;
        public static bool RoundDefaultValue = false;

        /// <summary>
        /// Field initializers run before any constructor body, so every setting already holds its
        /// default before Init or Load overwrites it.
        /// </summary>
        private string m_Name = NameDefaultValue;
        private PossibleAlignement m_Alignment = AlignementDefaultValue;
        private bool m_Gradient = GradientDefaultValue;
        private bool m_ToUpper = ToUpperDefaultValue;
        private bool m_Round = RoundDefaultValue;
        private string m_BorderColorName = BorderColorNameDefaultValue;
        private string m_BackColorName = BackColorNameDefaultValue;
        private string m_TextColorName = TextColorNameDefaultValue;
        private float m_BorderWidth = BorderWidthDefaultValue;
        private float m_CornerRadius = CornerRadiusDefaultValue;
        private float m_FontSize = FontSizeDefaultValue;
        private string m_FontName = FontNameDefaultValue;
        private string m_BitmapName = BitmapNameDefaultValue;
        private string m_BitmapPressedName = BitmapPressedNameDefaultValue;

        /// <summary>
        /// Only three alignments exist, and AlignementFromString maps any text it does not
        /// recognise to center.
        /// </summary>
        public enum PossibleAlignement { center, left, right };

        public  ButtonTemplate()
        {
            Init(NameDefaultValue, FontSizeDefaultValue, FontNameDefaultValue, BorderColorNameDefaultValue, BorderWidthDefaultValue, CornerRadiusDefaultValue, BackColorNameDefaultValue, TextColorNameDefaultValue, AlignementDefaultValue, BitmapNameDefaultValue, BitmapPressedNameDefaultValue, GradientDefaultValue, ToUpperDefaultValue, RoundDefaultValue);
        }
        /// <summary>
        /// Callers must keep this positional order, which differs from the property order. Several
        /// neighbouring parameters share a type (strings or floats), so a swapped argument still
        /// compiles.
        /// </summary>
        public ButtonTemplate(string name, float fontsize, string fontname, string bordercolorname, float borderwidth, float cornerradius,  string backcolorname, string textcolorname, PossibleAlignement alignment, string bitmapname, string bitmappressedname, bool gradient, bool toupper, bool round)
        {
            Init(name, fontsize, fontname, bordercolorname, borderwidth, cornerradius, backcolorname, textcolorname, alignment, bitmapname, bitmappressedname, gradient, toupper, round);
        }

        /// <summary>
        /// Builds the template entirely from Node, and every setting comes from Load.
        /// </summary>
        public  ButtonTemplate(XmlDocument Doc, XmlNode Node)
        {
            Load(Doc, Node);
        }

        /// <summary>
        /// Overwrites all fourteen settings from Node's attributes, so loading again replaces every
        /// value rather than merging. Strings, floats and bools each go through the matching
        /// TXmlNode reader, with the setting's default as the fallback.
        /// </summary>
        public void Load(XmlDocument Doc, XmlNode Node)
        {
            Name = TXmlNode.GetAttribute(Doc, Node, NameString, NameDefaultValue);

            // The fallback here is the literal "center", which AlignementFromString turns into
            // PossibleAlignement.center. It therefore matches AlignementDefaultValue only while
            // that default stays center.
            Alignement = AlignementFromString(TXmlNode.GetAttribute(Doc, Node, AlignementString, "center"));
            FontName = TXmlNode.GetAttribute(Doc, Node, FontNameString, FontNameDefaultValue);
            FontSize = TXmlNode.GetFloatAttribute(Doc, Node, FontSizeString, FontSizeDefaultValue);
            BorderColorName = TXmlNode.GetAttribute(Doc, Node, BorderColorNameString, BorderColorNameDefaultValue);
            BorderWidth = TXmlNode.GetFloatAttribute(Doc, Node, BorderWidthString, BorderWidthDefaultValue);
            CornerRadius = TXmlNode.GetFloatAttribute(Doc, Node, CornerRadiusString, CornerRadiusDefaultValue);
            BackColorName = TXmlNode.GetAttribute(Doc, Node, BackColorNameString, BackColorNameDefaultValue);
            TextColorName = TXmlNode.GetAttribute(Doc, Node, TextColorNameString, TextColorNameDefaultValue);
            BitmapName = TXmlNode.GetAttribute(Doc, Node, BitmapNameString, BitmapNameDefaultValue);
            BitmapPressedName = TXmlNode.GetAttribute(Doc, Node, BitmapPressedNameString, BitmapPressedNameDefaultValue);
            Gradient = TXmlNode.GetBoolAttribute(Doc, Node, GradientString, GradientDefaultValue);
            ToUpper= TXmlNode.GetBoolAttribute(Doc, Node, ToUpperString, ToUpperDefaultValue);
            Round = TXmlNode.GetBoolAttribute(Doc, Node, RoundString, RoundDefaultValue);
        }

        /// <summary>
        /// Assigns every setting from its argument in one go, with no validation or defaulting.
        /// </summary>
        public void Init(string name, float fontsize, string fontname, string bordercolorname, float borderwidth, float cornerradius, string backcolorname, string textcolorname, PossibleAlignement alignement, string bitmapname, string bitmapnamepressed, bool gradient, bool toupper, bool round)
        {
            Name = name;
            Alignement = alignement;
            FontSize= fontsize;
            FontName = fontname;
            BorderColorName = bordercolorname;
            BorderWidth = borderwidth;
            CornerRadius = cornerradius;
            BackColorName= backcolorname;
            TextColorName = textcolorname;
            BitmapName = bitmapname;
            BitmapPressedName = bitmapnamepressed;
            Gradient = gradient;
            ToUpper = toupper;
            Round = round;
        }

        /// <summary>
        /// Only the first character of the trimmed, lower-cased text counts. " Right " becomes
        /// "right" and gives right, "Links" gives left, and "", "middle" or anything else gives
        /// center. str must not be null, because Trim is called on it directly.
        /// </summary>
        public static PossibleAlignement AlignementFromString(string str)
        {
            PossibleAlignement Result = PossibleAlignement.center;
            string HelpStr = str.Trim().ToLower();
            // The length check keeps HelpStr[0] from throwing on empty or all-blank input.
            if (HelpStr.Length > 0)
            {
                switch (HelpStr[0])
                {
                    case 'l': { Result = PossibleAlignement.left; break;}
                    case 'r': { Result = PossibleAlignement.right; break;}
                }
            }
            return Result;
        }
    }
}
