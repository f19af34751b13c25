/*
 * Adapts the rows of an OsIndependentListView to an Android ListView. Count, the indexer and
 * GetView all read Parent.ItemList at call time, so the parent's list is the only source of rows
 * and DoReloadData must be called after it changes. GetView picks a layout by ListCellStyle.
 * NormalCellStyle rows get one text cell whose pressed and normal backgrounds come from
 * getStateListDrawable. Every other style gets a left/middle/right split row. Font and size are
 * applied only when a cell view is first inflated.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using OsIndependentGuiLib;
using TCoreLib;
using System;
using System.Collections.Generic;

namespace OrderClient_New
{
    public class Android_TableSource : BaseAdapter<ListViewItemClass>, I_ListViewTableSource
    {
        /// <summary>
        /// Chooses the layout GetView uses: NormalCellStyle gives a row with one text cell, and any
        /// other value gives the three-part split row. Setting it does not redraw rows that are
        /// already shown.
        /// </summary>
        public OsIndependentGuiLib.OsIndependentListView.PossibleCellStyle ListCellStyle
        {
            get
            {
                return m_ListCellStyle;
            }
            set
            {
                m_ListCellStyle = value;
            }
        }

        string m_FontName = "";
        float m_Fontsize = 24;

        /// <summary>
        /// Background colours for the left and right split cells, and a split text colour, each
        /// looked up by colour name once, when the adapter is created.
        /// </summary>
        TCoreLib.TColor SourceColor = OsIndependentGuiLib.OsIndependentUIItem.GetColorByName(UniversalPosWrapper.ColorDefintionClass.PossibleColor.splitorg.ToString());
        TCoreLib.TColor DestColor = OsIndependentGuiLib.OsIndependentUIItem.GetColorByName(UniversalPosWrapper.ColorDefintionClass.PossibleColor.split.ToString());
        TCoreLib.TColor TextColor = OsIndependentGuiLib.OsIndependentUIItem.GetColorByName(UniversalPosWrapper.ColorDefintionClass.PossibleColor.splittext.ToString());
        /// <summary>
        /// Scratch colours that every GetView call refills from the current row before using them,
        /// so values from a previously drawn row never carry over.
        /// </summary>
        TCoreLib.TColor TextCol = new TCoreLib.TColor();
        TCoreLib.TColor BackCol = new TCoreLib.TColor();
        /// <summary>
        /// Middle-cell colour written by GetTextAndColorForSplitItem for the row being drawn.
        /// </summary>
        TCoreLib.TColor EintragColor;

        OsIndependentGuiLib.OsIndependentListView.PossibleCellStyle m_ListCellStyle;




        /// <summary>
        /// Only the parent list view is kept; rows are always read through Parent.ItemList.
        /// </summary>
        public Android_TableSource(OsIndependentGuiLib.OsIndependentListView parent, List<OsIndependentGuiLib.ListViewItemClass> items)
        {
            Parent = parent;


        }

        public string FontName
        {

            get
            {
                return m_FontName;
            }
            set
            {
                m_FontName = value;
            }
        }

        /// <summary>
        /// Text size in points (ComplexUnitType.Pt) for every cell text view; it defaults to 24.
        /// </summary>
        public float FontSize { 

            get
            {
                return m_Fontsize;
            }
            set
            {
                m_Fontsize = value;
            }
                
                
            
            }

        /// <summary>
        /// Rebuilt on every getStateListDrawable call, so these hold only the drawables of the
        /// single-select row drawn most recently.
        /// </summary>
        GradientDrawable GradPressed;
        GradientDrawable GradNormal;
        private OsIndependentListView m_parent;

        public OsIndependentListView Parent
        {
            get => m_parent;
            set => m_parent = value;
        }
        /// <summary>
        /// Uses the non-proportional font named by FontName. If that lookup yields no typeface, it
        /// falls back to the Courier-Bold lookup, so an empty or unknown FontName still gives a
        /// cell font.
        /// </summary>
        private Android.Graphics.Typeface CellFont
        {
            get
            {
                if (Android_MainEngine.GetFont(this.FontName, TFont.PossibleFonts.NonProportional).Typeface != null)
                {
                    return Android_MainEngine.GetFont(this.FontName, TFont.PossibleFonts.NonProportional).Typeface;
                }
                else
                {
                    return Android_MainEngine.GetFont("Courier-Bold", TFont.PossibleFonts.NonProportional).Typeface;
                }
            }
            set
            {

            }
        }

        /// <summary>
        /// Read live from the parent list, so the row count follows ItemList without this adapter
        /// holding any copy.
        /// </summary>
        public override int Count
        {
            get { return Parent.ItemList.Count; }

        }

        public override ListViewItemClass this[int position]
        {
            get { return Parent.ItemList[position]; }
        }

        /// <summary>
        /// The row position doubles as the id, so an item's id changes when rows are inserted or
        /// removed above it.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Builds the background for a single-select cell, with a pressed look and a normal look,
        /// both derived from the row's back and text colours.
        /// </summary>
        StateListDrawable getStateListDrawable(TColor BackColor, TColor TextColor, View view)
        {
            var drawable = new StateListDrawable();
            // Darkening factors: the pressed fill uses two thirds of the text colour, the pressed
            // border 0.75 of the back colour and the normal border 0.9 of it. With back
            // (200,100,40), the pressed back is (100,50,20), the pressed border (150,75,30) and
            // the normal border (180,90,36). Text (240,240,240) becomes (160,160,160) when
            // pressed.
            float Faktor=2.0f/3.0f;
            float faktor2 = 0.75f;
            float faktor3 = 0.9f;
            TColor TextPressedCol;TColor BackPressedCol;TColor ColBorderPressed;TColor ColBorderNormal;

            BackPressedCol = new TColor(
(byte)TConvertClass.FloatToInt(BackColor.Red /2),
(byte)TConvertClass.FloatToInt(BackColor.Green / 2),
(byte)TConvertClass.FloatToInt(BackColor.Blue  / 2));

            TextPressedCol = new TColor(
(byte)TConvertClass.FloatToInt((float)TextColor.Red * Faktor),
(byte)TConvertClass.FloatToInt((float)TextColor.Green * Faktor),
(byte)TConvertClass.FloatToInt((float)TextColor.Blue * Faktor));

            ColBorderPressed = new TColor(
(byte)TConvertClass.FloatToInt((float)BackColor.Red *faktor2),
(byte)TConvertClass.FloatToInt((float)BackColor.Green*faktor2),
(byte)TConvertClass.FloatToInt((float)BackColor.Blue*faktor2));

            ColBorderNormal = new TColor(
(byte)TConvertClass.FloatToInt((float)BackColor.Red * faktor3),
(byte)TConvertClass.FloatToInt((float)BackColor.Green * faktor3),
(byte)TConvertClass.FloatToInt((float)BackColor.Blue * faktor3));


            int[] normcolors = { (int)BackColor.getIntFromColor(), (int)ColBorderNormal.getIntFromColor() };
            int[] presscolors = { (int)BackPressedCol.getIntFromColor(), (int)ColBorderPressed.getIntFromColor() };
            GradPressed = new GradientDrawable(GradientDrawable.Orientation.BottomTop, presscolors);
            GradNormal = new GradientDrawable(GradientDrawable.Orientation.BottomTop, normcolors);
            GradNormal.SetShape(ShapeType.Rectangle);
            GradPressed.SetShape(ShapeType.Rectangle);

            // SetColor gives each drawable a solid fill that replaces the gradient colours passed
            // to the constructor. A normal cell therefore shows the plain back colour and a
            // pressed cell the darkened text colour.
            GradNormal.SetColor(BackColor.getIntFromColor());
            GradPressed.SetColor(TextPressedCol.getIntFromColor());

            GradNormal.SetCornerRadius(0);
            GradPressed.SetCornerRadius(0);
            // Only the pressed look draws a 1-pixel border in the text colour; the normal look has
            // a zero-width stroke.
            GradPressed.SetStroke(1,new Android.Graphics.Color(TextColor.Red,TextColor.Green,TextColor.Blue));
            GradNormal.SetStroke(0, new Android.Graphics.Color(TextColor.Red, TextColor.Green, TextColor.Blue));
            // Set up the StateListDrawable
            
            drawable.AddState(new int[] { Android.Resource.Attribute.StatePressed }, GradPressed);
            // Added after the pressed entry because a StateListDrawable uses the first entry that
            // matches, and this empty state set matches every state.
            drawable.AddState(new int[] { }, GradNormal);

            return drawable;
        }


        /// <summary>
        /// Fills a recycled or newly inflated row view for position. A recycled view keeps the
        /// typeface and size it got when inflated, so changes to FontName and FontSize reach only
        /// views inflated afterwards.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View cellView = convertView; // re-use an existing view, if one is available
            if (ListCellStyle == OsIndependentListView.PossibleCellStyle.NormalCellStyle)
            {
                // Font and size are set only here, on inflation. The text, colours and Tag below
                // are set on every call because a recycled view still shows its previous row.
                if (cellView == null || cellView.FindViewById<TextView>(Resource.Id.Matrix_Dark_List_Cell_Textview) == null)
                { // otherwise create a new one
                    cellView = MainActivity.CurrentActivity.LayoutInflater.Inflate(Resource.Layout.Matrix_List_Cell_Dark_With_Image_Layout, null);
                    cellView.FindViewById<TextView>(Resource.Id.Matrix_Dark_List_Cell_Textview).SetTypeface(CellFont, TypefaceStyle.Normal);
                    cellView.FindViewById<TextView>(Resource.Id.Matrix_Dark_List_Cell_Textview).SetTextSize(Android.Util.ComplexUnitType.Pt, FontSize);

                }

                // The text comes from the item's GetDisplayString. The row's text and back colours
                // are then copied into the shared scratch colours before they are applied.
                cellView.FindViewById<TextView>(Resource.Id.Matrix_Dark_List_Cell_Textview).Text = this.Parent.ItemList[position].Item.GetDisplayString();
                TextCol.FillColorWith(this.Parent.ItemList[position].TextColor);
                cellView.FindViewById<TextView>(Resource.Id.Matrix_Dark_List_Cell_Textview).SetTextColor(Android.Graphics.Color.Rgb(TextCol.Red, TextCol.Green, TextCol.Blue));
                BackCol.FillColorWith(this.Parent.ItemList[position].BackColor);
                cellView.FindViewById<TextView>(Resource.Id.Matrix_Dark_List_Cell_Textview).SetBackgroundDrawable(getStateListDrawable(BackCol, TextCol, cellView.FindViewById<TextView>(Resource.Id.Matrix_Dark_List_Cell_Textview)));

                // Stores the row index on the text view, replacing the index left there by a
                // recycled row.
                cellView.FindViewById<TextView>(Resource.Id.Matrix_Dark_List_Cell_Textview).Tag = position;


            }
            else
            {
                if (cellView == null || cellView.FindViewById<TextView>(Resource.Id.Split_Left_Textview) == null)
                { // otherwise create a new one
                    cellView = MainActivity.CurrentActivity.LayoutInflater.Inflate(Resource.Layout.Split_Item, null);
                    cellView.FindViewById<TextView>(Resource.Id.Split_Left_Textview).Typeface = CellFont;
                    cellView.FindViewById<TextView>(Resource.Id.Split_Left_Textview).SetTextSize(Android.Util.ComplexUnitType.Pt,FontSize);
                    cellView.FindViewById<TextView>(Resource.Id.Split_Right_Textview).Typeface = CellFont;
                    cellView.FindViewById<TextView>(Resource.Id.Split_Right_Textview).SetTextSize(Android.Util.ComplexUnitType.Pt, FontSize);
                    cellView.FindViewById<TextView>(Resource.Id.Split_Null_Textview).Typeface = CellFont;
                    cellView.FindViewById<TextView>(Resource.Id.Split_Null_Textview).SetTextSize(Android.Util.ComplexUnitType.Pt, FontSize);

                }


                string Left;
                string Right;
                // Splits the item into left and right texts and the middle-cell colour; the middle
                // cell itself shows the item's full display string.
                OsIndependentGuiLib.ListViewItemClass.GetTextAndColorForSplitItem(this.Parent.ItemList[position].Item, out Left, out Right, out EintragColor);

                TextCol.FillColorWith(this.Parent.ItemList[position].TextColor);


                // The left cell uses the fixed SourceColor background, the middle cell the
                // per-item EintragColor and the right cell the fixed DestColor. All three take the
                // row's text colour and carry the row index in their Tag.
                cellView.FindViewById<TextView>(Resource.Id.Split_Left_Textview).Tag = position;
                cellView.FindViewById<TextView>(Resource.Id.Split_Left_Textview).SetBackgroundColor(Android.Graphics.Color.Rgb(SourceColor.Red, SourceColor.Green, SourceColor.Blue));
                cellView.FindViewById<TextView>(Resource.Id.Split_Left_Textview).SetTextColor(Android.Graphics.Color.Rgb(TextCol.Red, TextCol.Green, TextCol.Blue));
                cellView.FindViewById<TextView>(Resource.Id.Split_Left_Textview).Text = Left;

                cellView.FindViewById<TextView>(Resource.Id.Split_Null_Textview).Tag = position;
                cellView.FindViewById<TextView>(Resource.Id.Split_Null_Textview).SetBackgroundColor(Android.Graphics.Color.Rgb(EintragColor.Red, EintragColor.Green, EintragColor.Blue));
                cellView.FindViewById<TextView>(Resource.Id.Split_Null_Textview).SetTextColor(Android.Graphics.Color.Rgb(TextCol.Red, TextCol.Green, TextCol.Blue));
                cellView.FindViewById<TextView>(Resource.Id.Split_Null_Textview).Text = this.Parent.ItemList[position].Item.GetDisplayString();

                cellView.FindViewById<TextView>(Resource.Id.Split_Right_Textview).Tag = position;
                cellView.FindViewById<TextView>(Resource.Id.Split_Right_Textview).SetBackgroundColor(Android.Graphics.Color.Rgb(DestColor.Red, DestColor.Green, DestColor.Blue));
                cellView.FindViewById<TextView>(Resource.Id.Split_Right_Textview).SetTextColor(Android.Graphics.Color.Rgb(TextCol.Red, TextCol.Green, TextCol.Blue));
                cellView.FindViewById<TextView>(Resource.Id.Split_Right_Textview).Text = Right;


            }


            return cellView;
        }

        public void DoReloadData()
        {
            
            // NotifyDataSetChanged is run through StaticInvokeUI because Android list views must
            // be updated on the UI thread, which lets callers on other threads trigger the reload.
            Android_MainEngine.StaticInvokeUI(() => {
                
                NotifyDataSetChanged(); 
                
            
            });
            

        }
    }

}
