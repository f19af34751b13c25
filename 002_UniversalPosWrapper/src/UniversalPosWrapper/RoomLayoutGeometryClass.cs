/*
 * Holds the position, size, colours and font of one room-layout element. The default constructor
 * gives a 1024 by 768 area at 0,0 with a black back colour, white text, no font family and size 0.
 * FillFromNode reads attributes with fallbacks of its own, which differ for the size.
 */
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;


namespace UniversalPosWrapper
{
    public class RoomLayoutGeometryClass
    {


        public int Left;
        public int Top;
        public int Width;
        public int Height;
        public TColor BackColor;
        public TColor TextColor;
        public string FontFamily;
        public double FontSize;

        /// <summary>
        /// Default layout: the full 1024 by 768 area, a black background, white text, an empty font
        /// family and size 0.
        /// </summary>
        public RoomLayoutGeometryClass()
        {
            Left = 0;
            Top = 0;
            Width = 1024;
            Height = 768;
            BackColor = new TColor(0, 0, 0);
            TextColor = new TColor(255, 255, 255);
            FontFamily = "";
            FontSize = 0.0;
        }

        /// <summary>
        /// FillFromNode sets every field, so none keeps a language default.
        /// </summary>
        public RoomLayoutGeometryClass(System.Xml.XmlNode Node)
        {
            FillFromNode(Node);
        }

        public RoomLayoutGeometryClass(string name, int left, int top, int width, int height, string display,
            TColor backcolor, TColor textcolor, string fontfamily, double fontsize)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            BackColor = backcolor;
            TextColor = textcolor;
            FontFamily = fontfamily;
            FontSize = fontsize;
        }
        public RoomLayoutGeometryClass(string name, int left, int top, int width, int height, string display)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            BackColor = new TColor(0, 0, 0);
            TextColor = new TColor(255, 255, 255);
            FontFamily = "";
            FontSize = 0.0;
        }

        /// <summary>
        /// Unlike the default constructor, a missing width or height gives 0 here, not 1024 or 768.
        /// A missing colour attribute gives the text 0,0,0 or 255,255,255, which is handed to
        /// TColor to parse.
        /// </summary>
        public void FillFromNode(System.Xml.XmlNode Node)
        {
            Left = XmlHelper.GetIntAttribute(Node, "left", 0);
            Top = XmlHelper.GetIntAttribute(Node, "top", 0);
            Width = XmlHelper.GetIntAttribute(Node, "width", 0);
            Height = XmlHelper.GetIntAttribute(Node, "height", 0);
            string BackcolorString = XmlHelper.GetStringAttribute(Node, "backcolor", "0,0,0");
            BackColor = new TColor(BackcolorString);
            string TextcolorString = XmlHelper.GetStringAttribute(Node, "textcolor", "255,255,255");
            TextColor = new TColor(TextcolorString);
            FontFamily = XmlHelper.GetStringAttribute(Node, "fontfamily", "");
            // The font size is read as a double, 0.0 when absent.
            FontSize = XmlHelper.GetDoubleAttribute(Node, "fontsize", 0.0);
        }


    }

}
