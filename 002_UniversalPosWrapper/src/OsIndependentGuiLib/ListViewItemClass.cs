/*
 * Wraps a list item for display with its own text and back colors, and supplies the left text,
 * right text and color for split-style rows. Three shared colors (source, destination and a mix of
 * the two) are resolved by name when the type initializes. They must be refreshed with
 * UpdateSourceAndDestColorWhenThemeIsLoaded after a theme loads. GetTextAndColorForSplitItem picks
 * among them by item kind and state.
 */
using TCoreLib;
using UniversalPosWrapper;
using static OsIndependentGuiLib.OsIndependentUIItem;

namespace OsIndependentGuiLib
{
    public class ListViewItemClass : CreateButtonItem
    {
        public enum PossibleSelectable { Normal }

        /// <summary>
        /// These are static, so they are read once for all items and keep the theme active at the
        /// type's first use until refreshed.
        /// </summary>
        private static TColor SourceColor = GetColorByName(ColorDefintionClass.PossibleColor.splitorg.ToString());
        private static TColor DestColor = GetColorByName(ColorDefintionClass.PossibleColor.split.ToString());
        private static TColor MixColor = TColor.MixColor(SourceColor, DestColor);

        private TColor m_TextColor = null;
        private TColor m_BackColor = null;

        /// <summary>
        /// Without an assignment, reading gives white text on a black background, created on first
        /// access.
        /// </summary>
        public TColor TextColor
        {
            get
            {
                if (m_TextColor == null)
                {
                    m_TextColor = ColorDefintionClass.White();
                }

                return m_TextColor;
            }
            set { m_TextColor = value; }
        }

        public TColor BackColor
        {
            get
            {
                if (m_BackColor == null)
                {
                    m_BackColor = ColorDefintionClass.Black();
                }

                return m_BackColor;
            }
            set { m_BackColor = value; }
        }


        public string DisplayString
        {
            get { return Item.GetDisplayString(); }
        }

        public ListViewItemClass(IListViewItem item) : base(item)
        {
        }

        /// <summary>
        /// If both names resolve to equal colors the text would not show, so the pair is replaced
        /// by white text on dark grey (50,50,50).
        /// </summary>
        protected override void AdjustColor(ColorDefintionClass.PossibleColor backcolor,
                                            ColorDefintionClass.PossibleColor textcolor)
        {
            TextColor = GetColorByName(textcolor.ToString());
            BackColor = GetColorByName(backcolor.ToString());
            if (TextColor.HasSameValues(BackColor))
            {
                OverRuleColor(new TColor(50, 50, 50), new TColor(255, 255, 255));
            }
        }

        protected void OverRuleColor(TColor backcolor, TColor textcolor)
        {
            BackColor = backcolor;
            TextColor = textcolor;
        }

        /// <summary>
        /// Without this call the split colors keep the values they had at type initialization.
        /// </summary>
        public static void UpdateSourceAndDestColorWhenThemeIsLoaded()
        {
            SourceColor = GetColorByName(ColorDefintionClass.PossibleColor.splitorg.ToString());
            DestColor = GetColorByName(ColorDefintionClass.PossibleColor.split.ToString());
            MixColor = TColor.MixColor(SourceColor, DestColor);
        }

        /// <summary>
        /// The defaults "L", "R" and the source color remain for any item that is not a table
        /// entry, a combined request entry or a multi-select item.
        /// </summary>
        public static void GetTextAndColorForSplitItem(IListViewItem Item, out string LeftText, out string RightText,
                                                       out TColor EintragColor)
        {
            LeftText = "L";
            RightText = "R";
            EintragColor = SourceColor;

            // The test is made on the runtime type, so a class deriving from TableEntryClass does
            // not take this branch. The left side shows the unsplit remainder and the right the
            // split part: Anzahl 3 with SplitAnzahl 1 gives 2 and 1, each padded to five
            // characters.
            if (Item.GetType().IsAssignableFrom(typeof (TableEntryClass)))
            {
                TableEntryClass te = (TableEntryClass) Item;
                float Halbiert = (float) te.Anzahl - (float) te.SplitAnzahl;
                float Rest = (float) te.SplitAnzahl;

                // The color follows the split state: unsplit gives source, partly split gives the
                // mix, and completely split or any other state gives destination.
                switch (te.GetSplitState())
                {
                    case TableEntryClass.PossibleSplitState.unplitted:
                        EintragColor = SourceColor;
                        break;
                    case TableEntryClass.PossibleSplitState.partlysplitted:
                        EintragColor = MixColor;
                        break;
                    case TableEntryClass.PossibleSplitState.completesplitted:
                        EintragColor = DestColor;
                        break;
                    default:
                        EintragColor = DestColor;
                        break;
                }

                LeftText = TConvertClass.FloatToString(Halbiert).PadRight(5);
                RightText = TConvertClass.FloatToString(Rest).PadRight(5);
            }
            else if (Item.GetType().IsAssignableFrom(typeof (RequestCombiEntryClass)))
            {
                RequestCombiEntryClass rce = (RequestCombiEntryClass) Item;
                RightText = "";
                // The price text "notset" means no price was entered, and the right side stays
                // empty.
                if (rce.EnteredPriceString != "notset")
                {
                    RightText = (rce.EnteredPriceString);
                }

                LeftText = "";
                // A zero quantity leaves both texts empty in the source color. Otherwise the
                // quantity shows on the left in the destination color.
                if (rce.Quantity != 0)
                {
                    LeftText = TConvertClass.FloatToString(rce.Quantity);
                    EintragColor = DestColor;
                }
                else
                {
                    EintragColor = SourceColor;
                    RightText = "";
                }
            }
            else if (Item is IMultiListViewItem)
            {
                // Selected items show "OK" on the right in the destination color; unselected ones
                // show nothing, in the source color.
                if (((IMultiListViewItem) Item).GetSelectedState())
                {
                    LeftText = "";
                    RightText = "OK";
                    EintragColor = DestColor;
                }
                else
                {
                    LeftText = "";
                    RightText = "";
                    EintragColor = SourceColor;
                }
            }
        }
    }
}
