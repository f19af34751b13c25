/*
 * Converts template text lines into the byte stream sent to a receipt printer.
 * ZeileReplaceSequences walks a line tag by tag. Plain text is encoded with the printer's
 * Encoding, a toqrcode tag becomes a QR command block built by EncodeQrCode, and any other tag is
 * replaced by the bytes of a named sequence from PrinterSequencesClass. Those sequences are loaded
 * first from configuration lines through FillFromContentLines and
 * PrinterSequenceClass.FillFromString. The static QrEncodeType is shared by all callers and picks
 * the command layout EncodeQrCode emits, so it must be set before lines with QR tags are
 * converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TCoreLib;

namespace TDeviceLib
{
    public class PrinterHelper
    {
        public enum PossibleQRCodeEncoders { BluetoothStarPrinter, IpPrinter };

        /// <summary>
        /// Static and shared process-wide; until a caller assigns it, it holds
        /// BluetoothStarPrinter, the first enum member.
        /// </summary>
        public static PossibleQRCodeEncoders QrEncodeType;

        private const string TagStartSequence = "<";
        private const string TagEndSequence = ">";
        /// <summary>
        /// Written into both QR command layouts, as Five in the Bluetooth layout and as the last
        /// byte of ThirdMessage in the IP layout.
        /// </summary>
        private const int SizeOfQrCode = 5;
        
        private static byte[] StringToByteArray(string Text, Encoding PrinterEncoding)
        {
            return PrinterEncoding.GetBytes(Text);
        }

        /// <summary>
        /// Assembles up to five optional command blocks around the encoded content in a fixed
        /// order: first, second, third, fourth, content, fifth. A null block is skipped. An
        /// unrecognised QrEncodeType returns an empty list, so no QR bytes are added.
        /// </summary>
        private static List<byte> EncodeQrCode(string Input, Encoding QrEncoder)
        {
            const byte Esc = 0x1B;
            const byte Gs = 0x1D;
            const byte Lf = 0x0A;
            const byte Two = 0x02;

            var OutArray = new List<byte>();
            // The content uses the same Encoding as the surrounding text, and its byte count, not
            // its character count, goes into the length fields.
            var QrContentInBytes = QrEncoder.GetBytes(Input).ToList();

            byte[] FirstMessage, SecondMessage, ThirdMessage, FourthMessage, FifthMessage;

            switch (QrEncodeType)
            {
                case PossibleQRCodeEncoders.BluetoothStarPrinter:
                    FirstMessage = new byte[] { Gs, 90, Two };
                    SecondMessage = null;
                    ThirdMessage = null;
                    byte Zero = 0;
                    byte Code = 81;
                    byte Five = SizeOfQrCode;
                    // The length follows as low byte then high byte of the raw content length; for
                    // 300 bytes that is 44 and 1.
                    FourthMessage = new byte[]
                                        {
                                            Esc, 90, Zero, Code, Five, (byte)(QrContentInBytes.Count % 256),
                                            (byte)(QrContentInBytes.Count / 256)
                                        };
                    FifthMessage = new[] { Lf };
                    break;

                case PossibleQRCodeEncoders.IpPrinter:
                    // Here the length also counts the two bytes 49 and 80 that follow it in
                    // FourthMessage, so 3 content bytes give a low byte of 5 and a high byte of 0.
                    int ContentLen = QrContentInBytes.Count + 2;
                    byte ContentLowByte = (byte)(ContentLen % 256);
                    byte ContentHighByte = (byte)(ContentLen / 256);
                    FirstMessage = null;
                    SecondMessage = null;
                    ThirdMessage = new byte[] { Gs, 40, 107, 3, 0, 49, 67, SizeOfQrCode };
                    FourthMessage = new byte[] { Gs, 40, 107, ContentLowByte, ContentHighByte, 49, 80 };
                    // Appended after the content bytes and closes the sequence for this layout.
                    FifthMessage = new byte[] { Gs, 40, 107, 3, 0, 49, 81, 48 };
                    break;

                default:
                    return OutArray;
            }

            if (FirstMessage != null)
                OutArray.AddRange(FirstMessage);

            if (SecondMessage != null)
                OutArray.AddRange(SecondMessage);

            if (ThirdMessage != null)
                OutArray.AddRange(ThirdMessage);

            if (FourthMessage != null)
                OutArray.AddRange(FourthMessage);

            // In both layouts the content sits between the block that carries the length and the
            // closing block.
            OutArray.AddRange(QrContentInBytes);

            if (FifthMessage != null)
                OutArray.AddRange(FifthMessage);

            return OutArray;
        }

        /// <summary>
        /// Forwards with TagStartSequence and TagEndSequence; see the overload for how Input is
        /// consumed.
        /// </summary>
        public static bool GetTag(ref string Input, out string TagName, out string Content)
        {
            return GetTag(ref Input, out TagName, out Content, TagStartSequence, TagEndSequence);
        }


        /// <summary>
        /// Reads one tag per call and rewrites Input so that repeated calls walk through a string.
        /// TagName is the part BetweenDelimiters returns between the delimiters, and Content is the
        /// text after the tag up to the next start sequence; any text before the tag is dropped.
        /// Returns false and leaves Input unchanged when no tag is found or an exception is caught
        /// and logged.
        /// </summary>
        public static bool GetTag(ref string Input, out string TagName, out string Content, string tagStartSequence, string tagEndSequence)
        {
            bool bRet = false;

            // The out parameters are set before the try, so they hold a value even when
            // BetweenDelimiters throws.
            TagName = "";
            Content = "";
            try
            {
                bool found;
                string vor;
                string nach;
                TConvertClass.BetweenDelimiters(Input, tagStartSequence, tagEndSequence, out found, out vor, out TagName, out nach);
                if (found)
                {
                    // More tags follow, so Input is rebuilt to begin with the start sequence and
                    // the next call finds the next tag at once.
                    if (nach.Contains(tagStartSequence))
                    {
                        Content = TConvertClass.VorKomma(nach, tagStartSequence);
                        Input = tagStartSequence + TConvertClass.NachKomma(nach, tagStartSequence);
                    }
                    else
                    {
                        // This is the last tag: everything after it is its content, and Input is
                        // emptied so that a following call returns false.
                        Content = nach;
                        Input = "";
                    }
                    bRet = true;

                }
            }
            catch (Exception e)
            {
                TLog.ErrorException("Exception in GetTag", e);
            }

            return bRet;           
        }

        /// <summary>
        /// Appends one template line to OutputArray, consuming it tag by tag from the left. The
        /// list is only appended to, so a caller can collect several lines in one buffer. Tags that
        /// are neither a QR tag nor a known sequence name produce no output.
        /// </summary>
        public static void ZeileReplaceSequences(string InputZeile, ref List<byte> OutputArray, PrinterSequencesClass Sequences, Encoding PrinterEncoding)
        {
            byte[] LinefeedSequence = { 13, 10 };
            // The loop ends when no start sequence is left, or through the break when
            // BetweenDelimiters reports no complete tag; in both cases the remaining text is
            // printed literally below.
            while (InputZeile.Contains(TagStartSequence))
            {
                string vor;
                string nach;
                string nach2;
                bool found;
                TConvertClass.BetweenDelimiters(InputZeile, TagStartSequence, TagEndSequence, out found, out vor, out nach, out nach2);
                if (found)
                {
                    if (vor.Length > 0)
                        OutputArray.AddRange(StringToByteArray(vor, PrinterEncoding));

                    // QR tags match by case-insensitive prefix and need an "@" before the content.
                    // A QR tag without "@", or with empty content, adds no bytes.
                    if (nach.ToLower().StartsWith("toqrcode"))
                    {
                        if (nach.Contains("@"))
                        {
                            string QrContent = TConvertClass.NachKomma(nach, "@");
                            if (QrContent.Length > 0)
                                OutputArray.AddRange(EncodeQrCode(QrContent, PrinterEncoding));
                        }
                    }
                    else
                    {
                        // FillFromString stores names lowercased, while the tag text is passed
                        // here as written.
                        var InsertValue = Sequences.GetSequence(nach);
                        if (InsertValue != null)
                            OutputArray.AddRange(InsertValue.ToList());
                    }

                    InputZeile = nach2;
                }
                else
                    break;
            }

            if (InputZeile.Length > 0)
              OutputArray.AddRange(StringToByteArray(InputZeile, PrinterEncoding));

            // A "crlf" entry in the sequence table overrides the default CR LF line ending.
            var crlf = Sequences.GetSequence("crlf");
            if (crlf == null)
                crlf = LinefeedSequence;

            if (crlf.Length > 0)
               OutputArray.AddRange(crlf);
        }
    }

    /// <summary>
    /// One named byte sequence parsed from a configuration line that contains "=".
    /// </summary>
    public class PrinterSequenceClass
    {
        char[] Semicolon = {';'};
        public string Name = "";
        public byte[] Content = { };
        /// <summary>
        /// Values are separated by ";" and may be hex with a 0x prefix or decimal, so "0x1B" gives
        /// 27 and "64" gives 64. Name and Content are assigned only after every value parses. A
        /// non-numeric value or one outside 0..255 makes Convert.ToByte throw, and the method
        /// returns false with the object unchanged. An empty value list fails the same way, because
        /// splitting an empty string yields one empty item.
        /// </summary>
        public bool FillFromString(string str)
        {
            bool bRet = false;
            var content = new List<byte>();

            if (str.Contains("="))
            {
                // Trimmed and lowercased, so every stored name is lowercase.
                string seqname = TConvertClass.VorKomma(str, "=").Trim().ToLower();
                string seqcontent = TConvertClass.NachKomma(str, "=").Trim();

                if (seqname.Length>0)
                {
                  foreach (string s in seqcontent.Split(Semicolon).ToList())
                  {
                      string seq = s.Trim().ToLower();
                      byte newPoint;
                      if (seq.StartsWith("0x"))
                        try { newPoint = Convert.ToByte(seq.Substring(2),16);
                              bRet = true;
                        }
                        catch (Exception) { return false; }
                      else
                        try { newPoint = Convert.ToByte(seq);
                              bRet = true;
                        }
                        catch (Exception) { return false; }

                      content.Add(newPoint);
                  }

                  Name = seqname;
                  Content = content.ToArray();
                }
            }

            return bRet;
        }
    }

    public class PrinterSequencesClass
    {
        /// <summary>
        /// Keyed by the lowercased sequence names.
        /// </summary>
        TCache<PrinterSequenceClass> Sequences = new TCache<PrinterSequenceClass>();
        /// <summary>
        /// Returns null when no entry exists; otherwise it returns the stored array itself.
        /// </summary>
        public byte[] GetSequence(string Name)
        {
            byte[] bRet = null;
            PrinterSequenceClass item = Sequences.GetItem(Name);
            if (item != null)
                bRet = item.Content;

            return bRet;
        }

        /// <summary>
        /// Replaces the whole table: it is cleared first, then each line with "=" that parses and
        /// has a non-empty name is stored. Lines that fail to parse are skipped without logging.
        /// </summary>
        public void FillFromContentLines(List<string> ContentLines)
        {
            Sequences.Clear();
            foreach (string zeile in ContentLines)
            {
                if (zeile.Contains("=")) //Seqeunz
                {
                    var Seq = new PrinterSequenceClass();
                    if (Seq.FillFromString(zeile))
                        if (Seq.Name != "")
                            Sequences.SetItem(Seq.Name, Seq);
                }
            }
        }
    }
}
