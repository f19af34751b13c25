// Stand-in for the Android platform (host): the few Java library classes the app calls (Java.Util UUID and Locale,
// Java.IO.File, Java.Net.URLEncoder, Java.Nio.Charset.Charset) and Kotlin.Text.Charsets.
using System;
using System.Globalization;
using System.Text;

namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        readonly Guid value;

        UUID(Guid value)
        {
            this.value = value;
        }

        /// <summary>
        /// Guid.Parse throws FormatException where Java throws IllegalArgumentException, and it
        /// also accepts forms such as braces or no dashes that Java rejects.
        /// </summary>
        public static UUID FromString(string name)
        {
            return new UUID(Guid.Parse(name));
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    public sealed class Locale : Java.Lang.Object
    {
        readonly CultureInfo culture;

        Locale(CultureInfo culture)
        {
            this.culture = culture;
        }

        public enum Category { Display, Format }

        // The host's default: the UI culture for display texts, the current culture for formats.
        public static Locale GetDefault(Category category)
        {
            return new Locale(category == Category.Display ? CultureInfo.CurrentUICulture : CultureInfo.CurrentCulture);
        }

        public string Language
        {
            get { return culture.TwoLetterISOLanguageName; }
        }

        public override string ToString()
        {
            return culture.Name.Replace('-', '_');
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            Path = pathname;
        }

        public string Path { get; }

        public string AbsolutePath
        {
            get { return System.IO.Path.GetFullPath(Path); }
        }

        public override string ToString()
        {
            return Path;
        }
    }
}

namespace Java.Net
{
    public static class URLEncoder
    {
        // application/x-www-form-urlencoded: letters, digits and ".-*_" stay, a space becomes '+', every other byte
        // of the named encoding becomes %XX.
        public static string Encode(string s, string enc)
        {
            StringBuilder result = new StringBuilder();
            foreach (byte b in Encoding.GetEncoding(enc).GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || ".-*_".IndexOf(c) >= 0)
                    result.Append(c);
                else if (c == ' ')
                    result.Append('+');
                else
                    result.Append('%').Append(b.ToString("X2"));
            }
            return result.ToString();
        }
    }
}

namespace Java.Nio.Charset
{
    public sealed class Charset : Java.Lang.Object
    {
        readonly string name;

        internal Charset(string name)
        {
            this.name = name;
        }

        public string Name()
        {
            return name;
        }

        public override string ToString()
        {
            return name;
        }
    }
}

namespace Kotlin.Text
{
    public static class Charsets
    {
        public static Java.Nio.Charset.Charset Utf8 { get; } = new Java.Nio.Charset.Charset("UTF-8");
    }
}
