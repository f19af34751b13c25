// Stand-in for the Android platform (host): Android.Graphics and Android.Graphics.Drawables. Colours, rectangles,
// typefaces (a font asset must exist to be loaded) and drawables keep what they were given; a Bitmap is an ARGB
// pixel array that Compress writes as a PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Android.Graphics
{
    public struct Color
    {
        int argb;

        public Color(byte r, byte g, byte b)
        {
            argb = (255 << 24) | (r << 16) | (g << 8) | b;
        }

        Color(int argb)
        {
            this.argb = argb;
        }

        public static Color Black { get { return Rgb(0, 0, 0); } }
        public static Color White { get { return Rgb(255, 255, 255); } }

        public static Color Rgb(int red, int green, int blue)
        {
            return new Color((255 << 24) | ((red & 255) << 16) | ((green & 255) << 8) | (blue & 255));
        }

        public byte A { get { return (byte)(argb >> 24); } set { argb = (argb & 0x00FFFFFF) | (value << 24); } }
        public byte R { get { return (byte)(argb >> 16); } set { argb = (argb & unchecked((int)0xFF00FFFF)) | (value << 16); } }
        public byte G { get { return (byte)(argb >> 8); } set { argb = (argb & unchecked((int)0xFFFF00FF)) | (value << 8); } }
        public byte B { get { return (byte)argb; } set { argb = (argb & unchecked((int)0xFFFFFF00)) | value; } }

        public int ToArgb()
        {
            return argb;
        }

        public override string ToString()
        {
            return "#" + argb.ToString("X8");
        }
    }

    public class Rect : Java.Lang.Object
    {
        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Set(left, top, right, bottom);
        }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Typeface : Java.Lang.Object
    {
        readonly string family;

        Typeface(string family, TypefaceStyle style)
        {
            this.family = family;
            Style = style;
        }

        public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);
        public static Typeface Monospace { get; } = new Typeface("monospace", TypefaceStyle.Normal);

        public TypefaceStyle Style { get; }

        // The font file must be readable from the assets.
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
        {
            using (mgr.Open(path)) { }
            return new Typeface(path, TypefaceStyle.Normal);
        }

        public static Typeface Create(Typeface family, TypefaceStyle style)
        {
            return family.Style == style ? family : new Typeface(family.family, style);
        }

        public override string ToString()
        {
            return family + " " + Style;
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        readonly int[] pixels;

        Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
            pixels = new int[width * height];
        }

        public enum Config { Argb8888 }
        public enum CompressFormat { Png }

        public int Width { get; }
        public int Height { get; }

        /// <summary>
        /// Width and height are not checked in this stub, unlike Android, which throws
        /// IllegalArgumentException when either is zero or less.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height);
        }

        // Nearest neighbour.
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            Bitmap result = new Bitmap(dstWidth, dstHeight);
            for (int y = 0; y < dstHeight; y++)
                for (int x = 0; x < dstWidth; x++)
                    result.pixels[y * dstWidth + x] = src.pixels[(y * src.Height / dstHeight) * src.Width + x * src.Width / dstWidth];
            return result;
        }

        /// <summary>
        /// Coordinates are not checked in this stub: Android throws IllegalArgumentException for x
        /// or y outside the bitmap, while here an x past the width but inside the array reads a
        /// pixel from the next row.
        /// </summary>
        public int GetPixel(int x, int y) { return pixels[y * Width + x]; }
        public void SetPixel(int x, int y, int color) { pixels[y * Width + x] = color; }
        public void EraseColor(int color) { Array.Fill(pixels, color); }

        // A PNG (8-bit RGBA) of the pixels.
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            MemoryStream data = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < Height; y++)
                {
                    zlib.WriteByte(0);
                    for (int x = 0; x < Width; x++)
                    {
                        int argb = pixels[y * Width + x];
                        zlib.Write(new[] { (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb, (byte)(argb >> 24) }, 0, 4);
                    }
                }
            }
            stream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            MemoryStream header = new MemoryStream();
            WriteInt(header, Width);
            WriteInt(header, Height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            WriteChunk(stream, "IHDR", header.ToArray());
            WriteChunk(stream, "IDAT", data.ToArray());
            WriteChunk(stream, "IEND", new byte[0]);
            return true;
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] chunk = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 0);
            data.CopyTo(chunk, 4);
            WriteInt(stream, data.Length);
            stream.Write(chunk, 0, chunk.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in chunk)
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(stream, (int)~crc);
        }

        static void WriteInt(Stream stream, int value)
        {
            stream.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public enum ShapeType { Rectangle = 0, Oval = 1 }

    public class GradientDrawable : Drawable
    {
        int[] colors;
        Orientation orientation;

        public GradientDrawable(Orientation orientation, int[] colors)
        {
            this.orientation = orientation;
            this.colors = colors;
        }

        public enum Orientation { TopBottom, TrBl, RightLeft, BrTl, BottomTop, BlTr, LeftRight, TlBr }

        public ShapeType Shape { get; private set; }
        public float CornerRadius { get; private set; }
        public int StrokeWidth { get; private set; }
        public Color StrokeColor { get; private set; }
        // The solid fill colour; null while the gradient colours are used.
        public int? SolidColor { get; private set; }

        public Orientation GetOrientation() { return orientation; }
        public int[] GetColors() { return colors; }
        public void SetShape(ShapeType shape) { Shape = shape; }
        public void SetCornerRadius(float radius) { CornerRadius = radius; }

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }

        public void SetColor(int argb)
        {
            SolidColor = argb;
            colors = null;
        }

        // An ARGB value as TColor.getIntFromColor() gives it.
        public void SetColor(uint argb)
        {
            SetColor(unchecked((int)argb));
        }
    }

    public class StateListDrawable : Drawable
    {
        readonly List<KeyValuePair<int[], Drawable>> states = new List<KeyValuePair<int[], Drawable>>();

        public void AddState(int[] stateSet, Drawable drawable)
        {
            states.Add(new KeyValuePair<int[], Drawable>(stateSet, drawable));
        }

        public int StateCount
        {
            get { return states.Count; }
        }
    }
}
