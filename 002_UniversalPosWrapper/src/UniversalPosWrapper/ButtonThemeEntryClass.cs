/*
 * Describes one button style entry from a buttonentries block, using TemplateClass's field reading
 * plus a list of inherited styles. FillFromNode puts defaultbutton first in InheritList, then each
 * name from the comma-separated inherits attribute. InitButton resets a button to a fixed grey
 * style.
 */
using System.Collections.Generic;
using System.Linq;
using TCoreLib;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class ButtonThemeEntryClass : TemplateClass
    {
        public List<string> InheritList = new List<string>();

        /// <summary>
        /// Both flags parse their stored strings with StringToBool, passing true as the second
        /// argument.
        /// </summary>
        public bool GradientButton => TConvertClass.StringToBool(GradientString, true);

        public bool Visible => TConvertClass.StringToBool(VisibleString, true);

        public ButtonThemeEntryClass()
        {
        }

        public ButtonThemeEntryClass(System.Xml.XmlNode Node)
        {
            FillFromNode(Node);
        }

        public override void FillFromNode(System.Xml.XmlNode Node)
        {
            base.FillFromNode(Node);
            string InhertsList = XmlHelper.GetStringAttribute(Node, "inherits", "");
            // Clearing first keeps a refill from adding entries twice. For inherits="red,big" the
            // list is defaultbutton, red, big; an absent attribute splits into one empty string,
            // giving defaultbutton and "".
            InheritList.Clear();
            InheritList.Add("defaultbutton");
            foreach (string Str in InhertsList.Split(',').ToList())
            {
                InheritList.Add(Str);
            }
        }

        public override void InitStringConstansts()
        {
            StringConstansts.ParentNoteTag = "buttonentries";
            StringConstansts.ChildNoteTag = "button";
            StringConstansts.ChildAlternateNoteTag = "";
        }

        public override string GetKeyValue()
        {
            return Id;
        }

        public static void InitButton(ref ButtonThemeEntryClass Button)
        {
            Button.BackColor = ColorDefintionClass.GreyString;
            Button.CornerRadius = 30.0f;
            Button.FontSize = 8.0f;
            Button.ForeColor = ColorDefintionClass.WhiteString;
            Button.FrameColor = ColorDefintionClass.WhiteString;
            Button.FrameWidth = 1;
            Button.GradientString = "true";
            Button.Id = "";
            // Replaced with an empty list, so a button reset here lacks the defaultbutton entry
            // that FillFromNode adds.
            Button.InheritList = new List<string>();
            Button.Text = "";
            Button.BitmapName = "";
            Button.BitmapPressedName = "";
            Button.VisibleString = "true";
            Button.SlotFunction = "";
        }
    }
}
