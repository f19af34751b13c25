/*
 * Exercises TIniFileCore as lines grouped into sections. Values are set and read by section and
 * key, saved to disk and loaded back, and converted to int, long or bool with a caller default.
 * Lines can also be edited by position. Section and key names match regardless of case. A missing
 * file, section or key, or a value that does not parse, leaves the caller's default.
 */
using System;
using System.IO;
using TCoreLib;
using Xunit;

namespace OrderClient.Tests.TCoreLib
{
    public class TIniFileCoreTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temporary directory, and Dispose deletes it recursively,
        /// so files from one test cannot reach another.
        /// </summary>
        readonly string dir = Directory.CreateTempSubdirectory("ini").FullName;

        public void Dispose() { Directory.Delete(dir, true); }

        [Fact]
        public void WrittenValuesReadBackFromFile()
        {
            var ini = new TIniFileCore();
            ini.SetEntryValue("Main", "Name", "Kasse");
            ini.SetEntryValue("Main", "Port", "80");
            // The differently cased section and key overwrite the earlier Port entry instead of
            // adding a line, which is why Main holds two entries and Port reads 8080.
            ini.SetEntryValue("main", "PORT", "8080");
            ini.SetEntryValue("Flags", "On", "ja");
            Assert.True(ini.Save(Path.Combine(dir, "cfg.ini")));

            var back = new TIniFileCore();
            // With both flags set, the bare path cfg finds the cfg.ini written above.
            Assert.True(back.Load(Path.Combine(dir, "cfg"), true, true));
            // Sections come back in the order they were first written, not sorted.
            Assert.Equal(new[] { "Main", "Flags" }, back.GetSections());
            Assert.Equal(2, back.GetSectionContent("Main").Count);
            Assert.Equal("Kasse", back.GetEntryValue("MAIN", "name", ""));
            Assert.Equal(8080, back.GetEntryValue("Main", "Port", 0));
            Assert.Equal(8080L, back.GetEntryValue("Main", "Port", 0L));
            // The text ja reads as true for a bool lookup.
            Assert.True(back.GetEntryValue("Flags", "On", false));
        }

        [Fact]
        public void CommentsAreStrippedAndSectionsKeepTheirEntries()
        {
            string file = Path.Combine(dir, "c.ini");
            // The file holds a trailing comment after a value, a comment-only line and a value
            // that looks like a section header.
            File.WriteAllText(file, "[A]\r\nx=1 ;note\r\n;only a comment\r\n[B]\r\nt=[x]\r\ny=2");
            var ini = new TIniFileCore();
            Assert.True(ini.Load(file));
            Assert.Equal("1", ini.GetEntryValue("A", "x", ""));
            Assert.Equal("1 ;note", ini.GetEntryValueWithComments("A", "x", ""));
            // The comment-only line is dropped and the inline comment is cut, but the space before
            // the semicolon stays.
            Assert.Equal(new[] { "x=1 " }, ini.GetSectionContent("A"));
            // x exists only in A, so B's lookup falls back to its default and entries do not leak
            // across sections.
            Assert.Equal("d", ini.GetEntryValue("B", "x", "d"));
            Assert.Equal("2", ini.GetEntryValue("B", "y", ""));
            Assert.Equal("[x]", ini.GetEntryValue("B", "t", ""));
        }

        [Fact]
        public void MissingFileSectionOrKeyGivesDefaults()
        {
            var ini = new TIniFileCore();
            Assert.False(ini.Load(Path.Combine(dir, "none.ini")));
            ini.SetEntryValue("A", "k", "v");
            // v does not parse as a number, so both numeric lookups return their default of 7.
            Assert.Equal(7, ini.GetEntryValue("A", "k", 7));
            Assert.Equal(7L, ini.GetEntryValue("A", "k", 7L));
            Assert.Equal("def", ini.GetEntryValue("A", "missing", "def"));
            Assert.Equal(7, ini.GetEntryValue("Nope", "k", 7));
            Assert.True(ini.GetEntryValue("Nope", "k", true));
            Assert.False(ini.DeleteEntry("A", "missing"));
            Assert.True(ini.DeleteEntry("A", "k"));
            Assert.Equal("gone", ini.GetEntryValue("A", "k", "gone"));
        }

        [Fact]
        public void AppendLineGoesToSectionEndAndInsertLineToItsStart()
        {
            var ini = new TIniFileCore();
            ini.SetEntryValue("A", "b", "2");
            ini.SetEntryValue("Z", "z", "9");
            ini.AppendLine("A", "c=3");
            // InsertLine puts a=1 before A's first entry and AppendLine puts c=3 after its last,
            // and neither spills into the following section Z.
            ini.InsertLine("A", "a=1");
            Assert.Equal(new[] { "a=1", "b=2", "c=3" }, ini.GetSectionContent("A"));
            Assert.Equal(new[] { "z=9" }, ini.GetSectionContent("Z"));
        }

        [Fact]
        public void SetLineWritesTheLineGetLineReads()
        {
            var ini = new TIniFileCore();
            ini.SetLine(0, "first");
            ini.SetLine(2, "third");
            Assert.Equal(3, ini.LineCount());
            Assert.Equal("first", ini.GetLine(0));
            Assert.Equal("third", ini.GetLine(2));
        }
    }
}
