/*
 * Holds a partial set of button styling read from one XML template element and lays it over a
 * ButtonThemeEntryClass. FillFromNode reads every attribute with a default that marks it as unset:
 * empty strings, FontSize 0, and CornerRadius and FrameWidth -1. PatchButtonThemeEntry then copies
 * only the values that differ from those markers, so an entry keeps its own settings for anything
 * the template leaves out. The template is keyed and sorted by its Id string.
 */
using System.Xml;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class TemplateClass : StammdatumBaseClass
    {
        // common properties of text and buttons
        public string Id = "";   // will be the name of the template in the ThemeClass(i.e. Template_MainMenue)
        public string Text = "";
        // common properties of buttons 
        public float FontSize = 0f;
        public string ForeColor = "";
        public string BackColor = "";
        /// <summary>
        /// CornerRadius and FrameWidth use -1 rather than 0 as unset, so a template can force a
        /// square corner or a zero frame width. FontSize uses 0 as unset, so a zero size is never
        /// copied.
        /// </summary>
        public float CornerRadius = -1f;
        public int FrameWidth = -1;
        public string FrameColor = "";
        public string GradientString = "";
        public string VisibleString = "";
        public string SlotFunction = "";
        public string BitmapName = "";
        public string BitmapPressedName = "";

        #region ctors
        public TemplateClass()
        {
        }

        public TemplateClass(XmlNode Node)
            : base(Node)
        {
            FillFromNode(Node);
        }
        #endregion ctors


        /// <summary>
        /// Overwrites the fields of the given entry one by one and skips any template value still
        /// at its unset marker. Example: a template with text="", fontsize="0" and cornerradius="0"
        /// leaves the entry's Text and FontSize alone but sets its CornerRadius to 0.
        /// </summary>
        public void PatchButtonThemeEntry(ref ButtonThemeEntryClass ThemeEntry)
        {
            if (Text.Length > 0)
            {
                ThemeEntry.Text=Text;
            }
            if (FontSize > 0)
            {
                ThemeEntry.FontSize=FontSize;
            }
            if (ForeColor.Length > 0)
            {
                ThemeEntry.ForeColor=ForeColor;
            }
            if (BackColor.Length > 0)
            {
                ThemeEntry.BackColor=BackColor;
            }
            if (CornerRadius >= 0)
            {
                ThemeEntry.CornerRadius=CornerRadius;
            }
            if (FrameWidth >= 0)
            {
                ThemeEntry.FrameWidth=FrameWidth;
            }
            if (FrameColor.Length > 0)
            {
                ThemeEntry.FrameColor=FrameColor;
            }
            if (GradientString.Length > 0)
            {
                ThemeEntry.GradientString=GradientString;
            }
            if (VisibleString.Length > 0)
            {
                ThemeEntry.VisibleString=VisibleString;
            }
            if (SlotFunction.Length > 0)
            {
                ThemeEntry.SlotFunction=SlotFunction;
            }
            if (BitmapName.Length > 0)
            {
                ThemeEntry.BitmapName=BitmapName;
            }
            if (BitmapPressedName.Length > 0)
            {
                ThemeEntry.BitmapPressedName=BitmapPressedName;
            }
        }
        #region BaseFunctions
        /// <summary>
        /// The defaults passed here must match the field initialisers and the tests in
        /// PatchButtonThemeEntry; otherwise a missing attribute would be copied as if it were a
        /// real value.
        /// </summary>
        public override void FillFromNode(XmlNode Node)
        {
            // common properties of text and buttons
            Id = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "id", "");
            Text = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "text", "");
            // button properties
            FontSize = (float)UniversalPosReloaded.XmlHelper.GetDoubleAttribute(Node, "fontsize", 0);
            ForeColor = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "forecolor", "");
            BackColor = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "backcolor", "");
            CornerRadius = (float)UniversalPosReloaded.XmlHelper.GetDoubleAttribute(Node, "cornerradius", -1);
            FrameWidth = UniversalPosReloaded.XmlHelper.GetIntAttribute(Node, "framewidth", -1);
            FrameColor = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "framecolor", "");
            GradientString = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "gradient", "");
            VisibleString = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "visible", "");
            SlotFunction = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "slot", "");
            BitmapName = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "bitmap", "");
            BitmapPressedName = UniversalPosReloaded.XmlHelper.GetStringAttribute(Node, "bitmappressed", "");
        }

        public override void InitStringConstansts()
        {
            StringConstansts.ParentNoteTag = "templatelist";
            StringConstansts.ChildNoteTag = "template";
            StringConstansts.ChildAlternateNoteTag = "";
        }

        /// <summary>
        /// Id is both the key and the sort key, so two templates with the same id attribute give
        /// the same key.
        /// </summary>
        public override string GetKeyValue()
        {
            return Id;
        }

        public override string GetKeyValueBySortCriteria()
        {
            return Id;
        }
		#endregion BaseFunctions
	}
}
