/*
 * Tests TRtfExporter's template filling. $\{Name\}$ placeholders take global values, and
 * #[tab=...]# ... #[tabend]# blocks repeat once per table row, filling $[Col]$ from that row.
 * #[blockdef=...]# definitions are looked up by line or column. Each test writes its template into
 * a per-instance temporary directory, which Dispose deletes.
 */
using System.IO;
using TCoreLib;
using Xunit;

namespace OrderClient.Tests.TCoreLib
{
    public class TRtfExporterTests : System.IDisposable
    {
        readonly string dir = Directory.CreateTempSubdirectory("rtf").FullName;

        public void Dispose() { Directory.Delete(dir, true); }

        string Template(string content)
        {
            string file = Path.Combine(dir, "t.rtf");
            File.WriteAllText(file, content);
            return file;
        }

        [Fact]
        public void ExportFillsValuesAndRepeatsTableRows()
        {
            // Other has no global value, so its placeholder becomes the bare name; the None table
            // is absent, so its block disappears and leaves only spaces.
            string src = Template(@"{Hi $\{Name\}$ $\{Other\}$\par #[tab=Items]#\par $[Art]$=$[Qty]$;#[tabend]#\par #[tab=None]#\par x#[tabend]#\par End}");
            string dst = Path.Combine(dir, "out.rtf");
            var globals = new TRtfExporter.ValueDict { { "Name", "Müller {A}\\B\nC" } };
            var tables = new TRtfExporter.TableDict { { "Items", new TRtfExporter.TableEntries {
                new TRtfExporter.ValueDict { { "Art", "Tee" }, { "Qty", "2" } },
                new TRtfExporter.ValueDict { { "Art", "Bier" }, { "Qty", "1" } } } } };

            Assert.True(new TRtfExporter().DoExport(src, dst, globals, tables));
            Assert.Equal(@"{Hi M\u252?ller \{A\}\\B\line C Other\par  Tee=2; Bier=1;  End}", File.ReadAllText(dst));
        }

        [Fact]
        public void MissingTemplateExportsNothingAndEmptyTemplateExportsEmpty()
        {
            string dst = Path.Combine(dir, "out.rtf");
            var exporter = new TRtfExporter();
            Assert.False(exporter.DoExport(Path.Combine(dir, "none.rtf"), dst, new TRtfExporter.ValueDict(), new TRtfExporter.TableDict()));
            Assert.False(File.Exists(dst));
            // A missing template returns false and writes no file, while an empty template still
            // succeeds and writes an empty file.
            Assert.True(exporter.DoExport(Template(""), dst, new TRtfExporter.ValueDict(), new TRtfExporter.TableDict()));
            Assert.Equal("", File.ReadAllText(dst));
            Assert.False(exporter.HasBlockContent("col1"));
        }

        [Theory]
        [InlineData(2, 1, "L2")]
        [InlineData(5, 1, "C1")]
        [InlineData(5, 9, "")]
        public void BlockContentPrefersLineThenColumn(int line, int col, string expected)
        {
            var exporter = new TRtfExporter();
            Assert.True(exporter.Load(Template(@"#[blockdef=col1]#\parC1#[blockdefend]# #[blockdef=line2]#\parL2#[blockdefend]#")));
            Assert.Equal(expected, exporter.GetBlockContent(line, col));
        }
    }
}
