/*
 * Exercises the journal library end to end: filling sections, replacing tags when text is stored,
 * laying out and saving text, the rename-or-throw handling of locked targets, the refused PDF
 * path, printing to a PostScript file and argument checks. Each test gets its own temporary
 * folder, which the constructor creates and Dispose deletes with all its contents. Texts reads
 * cell text back through the concrete Column type. JournalWithOneLine supplies a minimal journal
 * for the save and print tests.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using Xunit;

namespace Sage.Business.CRE.Tests
{
    public class JournalTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets a fresh random folder and
        /// tests cannot see each other's files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public JournalTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private string PathOf(string name)
        {
            return Path.Combine(_folder, name);
        }

        private static string[] Texts(IColumn column)
        {
            // Cells is only reachable on the concrete Column, not on IColumn, hence the cast.
            Cells cells = ((Column)column).Cells;
            return Enumerable.Range(0, cells.Count).Select(i => cells[i].Text).ToArray();
        }

        private static JournalService JournalWithOneLine()
        {
            SectionWithLines lines = new SectionWithLines();
            lines.AddLine("entry");
            JournalService journal = new JournalService();
            journal.AddSection(lines);
            return journal;
        }

        [Fact]
        public void ColumnedSectionHoldsHeadingsAndCellsPerColumn()
        {
            SectionWithColumns section = new SectionWithColumns();
            section.AddColumn("name", 50);
            section.AddColumn("qty", 50);
            IColumn name = section.Columns["name"];
            name.SetHeading("Name", true);
            // A false flag replaces only the heading, so the continue heading keeps "Name" from
            // the call above.
            name.SetHeading("Item", false);
            section.Columns[1].SetHeading("Qty", false);
            section.Columns[1].SetContinueHeading("Qty (cont.)");
            name.AddText("b");
            name.InsertText(0, "a");
            section.Columns[1].AddText("1");

            Assert.Equal(2, section.Columns.Count);
            Assert.Same(name, section.Columns[0]);
            Assert.Null(section.Columns["missing"]);
            // The result is 2 even though qty holds a single cell, because name holds two.
            Assert.Equal(2, section.GetRowCount());
            Assert.Equal("Item", ((Column)name).GetHeading().Text);
            Assert.Equal("Name", ((Column)name).GetContinueHeading().Text);
            Assert.Equal("Qty (cont.)", ((Column)section.Columns["qty"]).GetContinueHeading().Text);
            Assert.Equal(new[] { "a", "b" }, Texts(name));
        }

        [Fact]
        public void LinesSectionAddsAndInsertsLinesUnderItsTitle()
        {
            SectionWithLines lines = new SectionWithLines();
            lines.SetTitle("Notes", true);
            lines.SetContinueTitle("Notes (cont.)");
            lines.AddLine("second");
            lines.InsertLine(0, "first");
            lines.AddBlankLine();
            // Trace: second → first, second → first, second, blank → first, blank, second, blank;
            // blanks are stored as a single space.
            lines.InsertBlankLine(1);

            Column column = (Column)lines.Columns["line"];
            Assert.Equal(new[] { "first", " ", "second", " " }, Texts(column));
            Assert.Equal(4, lines.GetRowCount());
            Assert.Equal("Notes", column.GetHeading().Text);
            Assert.Equal("Notes (cont.)", column.GetContinueHeading().Text);
            Assert.Throws<ArgumentOutOfRangeException>("index", () => lines.InsertLine(-1, "x"));
        }

        [Fact]
        public void DescribedTagsAreReplacedWhenStored()
        {
            SectionWithLines lines = new SectionWithLines();
            lines.SetTitle("#Company# journal", true);
            lines.AddLine("#Company#, page #PageNumber# of #Unknown#");

            Column column = (Column)lines.Columns["line"];
            Assert.Equal("Acme Ltd journal", column.GetHeading().Text);
            Assert.Equal("Acme Ltd journal", column.GetContinueHeading().Text);
            Assert.Equal(new[] { "Acme Ltd, page #PageNumber# of #Unknown#" }, Texts(column));
        }

        [Fact]
        public void SaveToTextWritesHeaderSectionsInColumnsThenFooter()
        {
            SectionWithLines header = new SectionWithLines();
            header.AddLine("Page #PageNumber#");
            SectionWithColumns section = new SectionWithColumns();
            section.AddColumn("a", 25);
            section.AddColumn("b", 25);
            section.AddColumn("c", 50);
            section.Columns["a"].SetHeading("A", true);
            section.Columns["b"].SetHeading("B", true);
            section.Columns["c"].SetHeading("C", true);
            section.Columns["a"].AddText("Overlong-name");
            section.Columns["a"].AddText("c");
            section.Columns["b"].AddText("ab");
            section.Columns["c"].AddText("x");
            section.Columns["c"].AddText("y");
            JournalService journal = new JournalService();
            // Page width 40 with widths 25/25/50 gives columns of 10, 10 and 20 characters.
            journal.PageWidthInCharacters = 40;
            journal.AddHeader(header);
            journal.AddSection(section);
            journal.AddFooter(header);

            string path = PathOf("journal.txt");
            Assert.Equal(path, journal.SaveToFile(path, false));
            // The 13-character name is not cut to its 10 characters; ab follows it directly and is
            // padded so that x still starts at position 20. Header and footer share one section,
            // so Page 1 appears twice.
            Assert.Equal(new[] { "Page 1", "A         B         C", "Overlong-nameab     x", "c         y", "Page 1" },
                         File.ReadAllLines(path));
        }

        [Fact]
        public void SaveOverFileInUseRenamesOrThrows()
        {
            JournalService journal = JournalWithOneLine();
            string path = PathOf("journal.txt");
            // With journal 1.txt already present, the numbered rename must skip to journal 2.txt.
            File.WriteAllText(PathOf("journal 1.txt"), "kept");

            // FileShare.None keeps journal.txt locked for both saves inside this block.
            using (new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                Assert.Equal(PathOf("journal 2.txt"), journal.SaveToFile(path, true));
                // With false, the locked target is not renamed and the IOException propagates.
                Assert.Throws<IOException>(() => journal.SaveToFile(path, false));
            }

            Assert.Equal(new[] { "entry" }, File.ReadAllLines(PathOf("journal 2.txt")));
            // The existing numbered file is left untouched.
            Assert.Equal("kept", File.ReadAllText(PathOf("journal 1.txt")));
            ApplicationException ex = Assert.Throws<ApplicationException>(
                () => journal.SaveToFile(PathOf("journal.doc"), false));
            // Any extension other than .txt or .pdf is refused with this exact message.
            Assert.Equal("Invalid file type", ex.Message);
        }

        [Fact]
        public void SaveToPdfIsRefusedByTheDriverLicence()
        {
            string path = PathOf("journal.pdf");

            Exception ex = Assert.Throws<InvalidOperationException>(
                () => JournalWithOneLine().SaveToFile(path, false));

            Assert.Contains("activation", ex.Message);
            // After the refusal, no partial PDF is left behind.
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void PrintWritesPostScriptToFile()
        {
            JournalService journal = JournalWithOneLine();
            SectionWithLines header = new SectionWithLines();
            header.AddLine("Page #PageNumber#");
            SectionWithLines footer = new SectionWithLines();
            footer.AddLine("End");
            journal.AddHeader(header);
            journal.AddFooter(footer);
            PrinterSettings settings = new PrinterSettings();
            settings.PrintToFile = true;
            settings.PrintFileName = PathOf("journal.ps");

            journal.Print(settings);

            // The check needs a default printer whose driver writes PostScript to the print file.
            Assert.StartsWith("%!PS", File.ReadAllText(settings.PrintFileName));
        }

        [Fact]
        public void InvalidArgumentsAreRefused()
        {
            JournalService journal = new JournalService();
            SectionWithColumns section = new SectionWithColumns();
            section.AddColumn("a", 100);

            Assert.Throws<ArgumentNullException>("header", () => journal.AddHeader(null));
            Assert.Throws<ArgumentNullException>("footer", () => journal.AddFooter(null));
            Assert.Throws<ArgumentNullException>("section", () => journal.AddSection(null));
            Assert.Throws<ArgumentNullException>("path", () => journal.SaveToFile(null, false));
            Assert.Throws<ArgumentException>("path", () => journal.SaveToFile("", false));
            // Zero is below the accepted width; the exception names the property, not value.
            Assert.Throws<ArgumentOutOfRangeException>("PageWidthInCharacters",
                                                       () => journal.PageWidthInCharacters = 0);
            Assert.Throws<ArgumentNullException>("settings", () => journal.Print(null));
            // The two-argument AddText overload refuses a null format under the name format.
            Assert.Throws<ArgumentNullException>("format", () => section.Columns["a"].AddText("x", null));
        }
    }
}
