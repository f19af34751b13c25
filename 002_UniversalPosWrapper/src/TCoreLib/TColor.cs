/*
 * Stores a colour as one int with red in the lowest byte, green in the next and blue in the third,
 * and every channel property reads or rewrites its own byte of that int. The brightness helpers
 * rest on one routine that finds the largest channel and which channel holds it; scaling, gradient
 * shades and mixing all build new instances from the channel values. Colours are saved as
 * comma-separated text that the string constructor reads back, converted to an opaque ARGB
 * integer, built from console colour names, or turned into a black or white text colour chosen by
 * luminance.
 */
using System;

namespace TCoreLib
{
    public class TColor
    {

        public enum ColorComponent
        {
            Red,
            Green,
            Blue
        }

        /// <summary>
        /// Packed as 0xBBGGRR, so the default 0 is black; only bits 0 to 23 carry colour.
        /// </summary>
        int m_Value = 0;

        /// <summary>
        /// The setter stores any int unchanged, including bits above 23, which the channel getters
        /// mask away.
        /// </summary>
        public int Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public byte Red
        {
            get
            {
                int current24Bit = Value;
                return (byte)(current24Bit & 0x0000FF);
            }
            set
            {
                // Masking with 0xFFFF00 keeps green and blue and also clears any bits above 23
                // before the new low byte is ORed in.
                Value = (Value & 0xFFFF00) | value;

            }
        }

        public byte Green
        {
            get
            {
                // The masked value is never negative, so dividing by 256 shifts green down by
                // eight bits.
                return (byte)((Value & 0x00FF00) / 256);
            }
            set
            {
                // Multiplying by 256 places the byte in bits 8 to 15, at most 255 * 256 = 0xFF00.
                Value = (Value & 0xFF00FF) | (value * 256);
            }
        }

        public byte Blue
        {
            get
            {
                // Division by 65536 shifts the third byte down by sixteen bits.
                return (byte)((Value & 0xFF0000) / 65536);
            }
            set
            {
                Value = (Value & 0x00FFFF) | (value * 65536);
            }
        }

        /// <summary>
        /// Comparisons are strict, so ties keep the earlier channel in the order red, green, blue;
        /// (200, 200, 50) gives Red with brightness 200.
        /// </summary>
        public static void GetDominantComponent(TColor color, out byte Helligkeit, out ColorComponent DominantComponent)
        {
            DominantComponent = ColorComponent.Red;
            Helligkeit = color.Red;
            if (color.Green > Helligkeit)
            {
                Helligkeit = color.Green;
                DominantComponent = ColorComponent.Green;
            }
            if (color.Blue > Helligkeit)
            {
                Helligkeit = color.Blue;
                DominantComponent = ColorComponent.Blue;
            }
        }

        /// <summary>
        /// Gibt die ermittelte Helligkeit und die dominante Komponente zurück.
        /// </summary>
        /// <param name="Helligkeit">Out Helligkeit: Max-Wert der einzelnen Farben.</param>
        /// <param name="DominantComponent">Out DominantComponent: Dominante Komponente, die den größten Anteil hat.</param>
        public void GetHelligkeit(out byte Helligkeit, out ColorComponent DominantComponent)
        {
            TColor.GetDominantComponent(this, out Helligkeit, out DominantComponent);
        }

        /// <summary>
        /// Prüft auf dominante Komponenten.
        /// Gibt die dominante Komponente zurück.
        /// </summary>
        /// <param name="color">zu prüfende Farbe</param>
        public static ColorComponent GetDominantComponent(TColor color)
        {
            byte Helligkeit;
            ColorComponent DominantComponent;
            GetDominantComponent(color, out Helligkeit, out DominantComponent);
            return DominantComponent;
        }

        /// <summary>
        /// Prüft auf dominante Komponenten.
        /// Gibt die dominante Komponente zurück.
        /// </summary>
        public ColorComponent GetDominantComponent()
        {
            return GetDominantComponent(this);
        }

        /// <summary>
        /// Gibt den Max-Wert der einzelnen Farben für die Farbe zurück.
        /// </summary>
        /// <param name="color">zu prüfende Farbe</param>
        public static byte GetHelligkeit(TColor color)
        {
            byte Helligkeit;
            ColorComponent DominantComponent;
            TColor.GetDominantComponent(color, out Helligkeit, out DominantComponent);
            return Helligkeit;
        }

        /// <summary>
        /// Scales all channels by the same factor so the brightest one becomes the requested value
        /// and the ratio between channels is kept.
        /// </summary>
        public static TColor SetHelligkeit(TColor Quellfarbe, byte Helligkeit)
        {
            TColor resultColor = new TColor();

            // A black source has no channel to scale from and would divide by zero, so it becomes
            // a grey with every channel set to the requested value.
            if (Quellfarbe.GetHelligkeit() == 0)
            {
                resultColor.Red = Helligkeit;
                resultColor.Green = Helligkeit;
                resultColor.Blue = Helligkeit;
            }
            else
            {
                byte maxHelligkeit = GetHelligkeit(Quellfarbe);
                // For a source of (100, 50, 0) and a target of 200 the factor is 2, giving about
                // (200, 100, 0); no channel exceeds the brightest, so results stay near the byte
                // range.
                float Faktor = (float)Helligkeit / (float)maxHelligkeit;
                resultColor.Red = (byte)TConvertClass.FloatToInt((float)Quellfarbe.Red * Faktor);
                resultColor.Green = (byte)TConvertClass.FloatToInt((float)Quellfarbe.Green * Faktor);
                resultColor.Blue = (byte)TConvertClass.FloatToInt((float)Quellfarbe.Blue * Faktor);
            }
            return resultColor;
        }

        public void FillColorWith(TColor NewColor)
        {
            // A null argument leaves this colour unchanged; copying goes through the channel
            // setters, so bits above 23 in this value are cleared.
            if (NewColor != null)
            {
                this.Red = NewColor.Red;
                this.Green = NewColor.Green;
                this.Blue = NewColor.Blue;
            }
        }

        public UInt32 getIntFromColor()
        {
            return getIntFromColor(this);
        }

        /// <summary>
        /// Reorders the channels into ARGB with full alpha; a value with red 255 only (0x0000FF)
        /// yields 0xFFFF0000.
        /// </summary>
        public static UInt32 getIntFromColor(TColor F)
        {
            UInt32 retValue;
            UInt32 Red = (uint)F.Red;
            UInt32 Green = (uint)F.Green;
            UInt32 Blue = (uint)F.Blue;
            Red = (Red << 16) & 0x00FF0000;
            Green = (Green << 8) & 0x0000FF00;
            Blue = Blue & 0x000000FF;
            retValue = 0xFF000000 | Red | Green | Blue;
            return retValue;
        }

        public byte GetHelligkeit()
        {
            return GetHelligkeit(this);
        }

        public bool HasSameValues(TColor col)
        {
            return HasSameValues(this, col);
        }

        public static bool HasSameValues(TColor col1, TColor col2)
        {
            // Two nulls count as equal, while one null and one colour do not.
            if (col1 == null)
            {
                if (col2 == null)
                    return true;
                else
                    return false;
            }
            else
            {
                if (col2 == null)
                    return false;
            }
            // Only the three channels are compared, so values that differ just above bit 23 still
            // match.
            if (col1.Red == col2.Red && col1.Green == col2.Green && col1.Blue == col2.Blue)
                return true;
            else
                return false;
        }

        public TColor()
        {
            Value = 0;
        }

        public TColor(int InitValue)
        {
            Value = InitValue;
        }

        /// <summary>
        /// The value starts at 0, so each setter fills its own byte and the result is exactly
        /// 0xBBGGRR.
        /// </summary>
        public TColor(byte r, byte g, byte b)
        {
            Red = r;
            Green = g;
            Blue = b;
        }

        /// <summary>
        /// Reads the "r,g,b" text that ToSaveString writes; the argument must not be null.
        /// </summary>
        public TColor(string ColorString)
        {
            Value = 0;
            // An empty string, or text that does not split into exactly three parts, leaves the
            // colour black.
            if (ColorString.Length > 0)
            {
                string[] components = ColorString.Split(new char[] { ',' });
                if (components.Length == 3)
                {
                    this.Red = (Byte)TConvertClass.StringToByte(components[0]);
                    this.Green = (Byte)TConvertClass.StringToByte(components[1]);
                    this.Blue = (Byte)TConvertClass.StringToByte(components[2]);
                }
            }
        }

        /// <summary>
        /// ToString Funktion, welche eine neutrale Zeichenkette ohne kulturelle Trennzeichen erzeugt.
        /// Diese ToString Funktion ist geschaffen um persistente Speicherung auch im Zusammenhang mit dem String-Konstruktor zu gewährleisten.
        /// </summary>
        public string ToSaveString()
        {
            // Produces "12,34,56" for red 12, green 34 and blue 56, which the string constructor
            // turns back into the same colour.
            string Result = System.Convert.ToString(Red) + "," +
                  System.Convert.ToString(Green) + "," +
                  System.Convert.ToString(Blue);
            return Result;
        }

        public override string ToString()
        {
            // Human-readable form such as "Red:12 Green:34 Blue:56", not meant to be read back.
            return "Red:" + System.Convert.ToString(Red) +
                         " Green:" + System.Convert.ToString(Green) +
                         " Blue:" + System.Convert.ToString(Blue);
        }

        public static TColor FromConsoleColor(ConsoleColor color)
        {
            switch (color)
            {
                case ConsoleColor.Black:
                    return new TColor(0, 0, 0);
                case ConsoleColor.Blue:
                    return new TColor(0, 0, 255);
                case ConsoleColor.Cyan:
                    return new TColor(0, 255, 255);
                case ConsoleColor.DarkBlue:
                    return new TColor(0, 0, 100);
                case ConsoleColor.DarkGray:
                    return new TColor(100, 100, 100);
                case ConsoleColor.DarkGreen:
                    return new TColor(0, 100, 0);
                case ConsoleColor.DarkMagenta:
                    return new TColor(100, 0, 100);
                case ConsoleColor.DarkRed:
                    return new TColor(100, 0, 0);
                case ConsoleColor.DarkYellow:
                    return new TColor(100, 100, 0);
                case ConsoleColor.Gray:
                    return new TColor(150, 150, 150);
                case ConsoleColor.Green:
                    return new TColor(0, 255, 0);
                case ConsoleColor.Magenta:
                    return new TColor(150, 0, 150);
                case ConsoleColor.Red:
                    return new TColor(255, 0, 0);
                case ConsoleColor.White:
                    return new TColor(255, 255, 255);
                // Every console colour without its own case, such as Yellow or DarkCyan, maps to
                // black.
                default:
                    return new TColor(0, 0, 0);
            }
        }

        public static bool GetColorByName(string name, out TColor resultcolor)
        {
            bool Result = true;
            System.ConsoleColor color;
            // Matching ignores case; on failure the method returns false and still hands back
            // black, and a name that parses but has no mapping returns true with black.
            if (!Enum.TryParse<ConsoleColor>(name, true, out color))
            {
                color = ConsoleColor.Black;
                Result = false;
            }
            resultcolor = TColor.FromConsoleColor(color);
            return Result;
        }

        /// <summary>
        /// All four shades are fixed fractions of the background: StartColor1 one half, Color1 two
        /// thirds, EndColor1 three quarters and EndColor2 nine tenths.
        /// </summary>
        public static void CalcGradientColors(TColor BackColor, out TColor Color1, out TColor StartColor1, out TColor EndColor1, out TColor EndColor2)
        {
            float Faktor1 = 0.66667f;
            float Faktor2 = 0.75f;
            float Faktor3 = 0.9f;
            // The halving is integer division before FloatToInt, so it truncates; a channel of 200
            // gives 100 here, about 133, 150 and 180 in the shades below.
            StartColor1 = new TColor((byte)TConvertClass.FloatToInt(BackColor.Red / 2), (byte)TConvertClass.FloatToInt(BackColor.Green / 2), (byte)TConvertClass.FloatToInt(BackColor.Blue / 2));
            Color1 = new TColor((byte)TConvertClass.FloatToInt(BackColor.Red * Faktor1), (byte)TConvertClass.FloatToInt(BackColor.Green * Faktor1), (byte)TConvertClass.FloatToInt(BackColor.Blue * Faktor1));
            EndColor1 = new TColor((byte)TConvertClass.FloatToInt(BackColor.Red * Faktor2), (byte)TConvertClass.FloatToInt(BackColor.Green * Faktor2), (byte)TConvertClass.FloatToInt(BackColor.Blue * Faktor2));
            EndColor2 = new TColor((byte)TConvertClass.FloatToInt(BackColor.Red * Faktor3), (byte)TConvertClass.FloatToInt(BackColor.Green * Faktor3), (byte)TConvertClass.FloatToInt(BackColor.Blue * Faktor3));
        }

        public static TColor GetReadableTextColor(TColor BackColor)
        {
            return GetReadableTextColor(BackColor.Red, BackColor.Green, BackColor.Blue);
        }

        public static TColor GetReadableTextColor(byte Red, byte Green, byte Blue)
        {
            double R1 = Red;
            double G1 = Green;
            double B1 = Blue;
            // Each channel is scaled to the range 0 to 1 so that the power and weights below work
            // on fractions.
            R1 = R1 / 255.0;
            G1 = G1 / 255.0;
            B1 = B1 / 255.0;

            // Raising to 2.2 approximates linear light and the weights favour green; mid grey 128
            // gives about 0.502^2.2 ≈ 0.22.
            double luminance = 0.2126 * System.Math.Pow(R1, 2.2) + 0.7151
            * System.Math.Pow(G1, 2.2) + 0.0721 * System.Math.Pow(B1, 2.2);

            // Above 0.18 the background counts as light and gets black text, so pure red (0.2126)
            // and mid grey get black while pure blue (0.0721) gets white.
            if (luminance > 0.18)
            {
                return new TColor((byte)0, (byte)0, (byte)0);
            }
            else
            {
                return new TColor((byte)255, (byte)255, (byte)255);
            }
        }

        public static TColor MixColor(TColor Col1, TColor Col2)
        {
            // Channels are added as int before halving, so the sum cannot overflow a byte; the
            // average truncates, so 255 and 0 mix to 127.
            TColor Result = new TColor((byte)((Col1.Red + Col2.Red) / 2), (byte)((Col1.Green + Col2.Green) / 2), (byte)((Col1.Blue + Col2.Blue) / 2));
            return Result;
        }

    }
}
