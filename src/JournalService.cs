/*
 * Lays out a journal made of an optional header, body sections and an optional footer, each a grid
 * of columns whose widths are percentages of the page. It renders the journal to a printer, to a
 * PDF file or to a fixed-width text file. AddHeader, AddFooter and AddSection fill shared fields
 * before any output call. Print drives a PrintDocument whose OnPrintPage handler measures the
 * header and footer, then draws body rows from the saved section and row cursors until space runs
 * out, and those cursors carry on to the next page. SaveToFile picks the output by extension: PDF
 * sends Print through a PDF print driver, and TXT writes padded lines through the WriteText
 * methods. Most methods log an exception through ErrorTrace and rethrow it.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using Sage.Diagnostics;
using Sage.Formatting;
using CDIntf;
using Sage.LinkedSourceCodeFiles;

namespace Sage.Business.CRE
{
    public sealed class JournalService : IJournalService
    {
        #region ctor and dtor

        public JournalService()
        {
        }

        #endregion
    
        #region IJournalService Implementation

        /// <summary>
        /// Only the text output uses this value: each column's width in characters is this value
        /// times the column's percentage. It is write-only, starts at 80, and is validated against
        /// a minimum of 1 before it is stored.
        /// </summary>
        public int PageWidthInCharacters
        {
            set
            {
                ArgumentValidator.ValidateMinIntegerValue(value, "PageWidthInCharacters", GetType().Name, 1);
                _pageWidthInChars = value;
            }
        }

        /// <summary>
        /// Prints the whole journal with the given settings, on the calling thread. The three
        /// handlers share the cursor and page fields of this instance, so one instance should not
        /// run two print jobs at the same time.
        /// </summary>
        public void Print( PrinterSettings settings )
        {
            ArgumentValidator.ValidateNonNullReference(settings, "settings", GetType().Name);
            
            try
            {
                using (PrintDocument printDocument = new PrintDocument())
                {
                    // A StandardPrintController sends the pages to the printer without a progress
                    // dialog.
                    printDocument.PrintController = new StandardPrintController();
                
                    printDocument.PrinterSettings = settings;

                    printDocument.BeginPrint += new PrintEventHandler(OnBeginPrint);
                    printDocument.PrintPage += new PrintPageEventHandler(OnPrintPage);
                    printDocument.EndPrint += new PrintEventHandler(OnEndPrint);
                
                    // Print raises BeginPrint once, then PrintPage for as long as the handler sets
                    // HasMorePages, then EndPrint. The using block disposes the document
                    // afterwards.
                    printDocument.Print();
                }
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// Sequential layout with byte packing, filled by the native call below. Field order, types
        /// and fixed array sizes decide the byte layout, so changing any of them changes what the
        /// marshaller reads. face_name is an inline string of 32 characters.
        /// </summary>
        [StructLayout( LayoutKind.Sequential, Pack = 1 )]
        private struct font_spec
        {
            private short originating_os;
            private short os_version;
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32 )]
            public string face_name;
            public short point_size;
            public short point_width;
            public short baseline;
            public short char_set;
            public short ave_width;
            public short attributes;
            public short modifiers;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.I2 )]
            private short[] user_data;
            [MarshalAs( UnmanagedType.ByValArray, SizeConst = 2, ArraySubType = UnmanagedType.I2 )]
            private short[] filler;
            private int color;
        }

        /// <summary>
        /// Native function found by its decorated export name and called with cdecl. It fills the
        /// struct passed by ref with the default font that OnPrintPage uses.
        /// </summary>
        [DllImport(@"tsCommon.dll", EntryPoint = "?xpf_font_ts_default@@YAFPAU_font_spec@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int xpf_font_ts_default(ref font_spec font);

        /// <summary>
        /// Returns the path that was written, which differs from the argument when renameWhenInUse
        /// chose a numbered name. For example, a locked "out\j.pdf" becomes "out\j 1.pdf". The
        /// extension is matched without regard to case, and a path with no extension or any other
        /// extension throws ApplicationException.
        /// </summary>
        public string SaveToFile(string path, bool renameWhenInUse)
        {
            try
            {
                ArgumentValidator.ValidateNonEmptyString(path, "path", GetType().Name);
                
                // The path is resolved before the format is chosen, so the returned path is the
                // one that was generated. Renaming keeps the extension.
                path = GetFileName(path, renameWhenInUse);
                
                string ext = Path.GetExtension(path).TrimStart('.');
                
                switch (ext.ToUpper())
                {
                    case "PDF":
                        GeneratePDFFile(path);
                        break;
                    case "TXT":
                        GenerateTextFile(path);
                        break;
                    default:
                        throw new ApplicationException("Invalid file type");                        
                }

                return path;
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        public void AddHeader( ISection header )
        {
            ArgumentValidator.ValidateNonNullReference(header, "header", GetType().Name);

            _header = header;
        }

        public void AddFooter( ISection footer )
        {
            ArgumentValidator.ValidateNonNullReference(footer, "footer", GetType().Name);
            _footer = footer;
        }            

        public void AddSection( ISection section )
        {
            ArgumentValidator.ValidateNonNullReference(section, "section", GetType().Name);

            _sections.Add(section);
        }

        #endregion

        /// <summary>
        /// Tests an existing file by opening it for exclusive read/write and closing it at once. An
        /// IOException counts as "in use", and then either a numbered path is returned or the
        /// exception is rethrown. A path that does not exist is returned unchanged. Exceptions
        /// other than IOException are not caught by the inner handler.
        /// </summary>
        private string GetFileName(string path, bool renameWhenInUse)
        {
            try
            {
                if (File.Exists(path))
                {
                    try
                    {
                        FileStream fs = File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                        fs.Close();
                    }
                    catch (IOException)
                    {
                        if (renameWhenInUse)
                            path = NewUniquePath(path);
                        else
                            throw;
                    }
                }
                
                return path;
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// Inserts " n" before the extension, with n starting at 1 and rising until the name is not
        /// on disk. For example, with "r.txt" and "r 1.txt" present, the result is "r 2.txt". The
        /// file is not created here.
        /// </summary>
        public string NewUniquePath(string path)
        {
            try
            {
                string directory = GetDirectory(path);
                string fileName = Path.GetFileNameWithoutExtension(path);
                string extension = Path.GetExtension(path);
                string uniquePath = string.Empty;
                int index = 1;

                do
                {
                    uniquePath = string.Format("{0}{1} {2}{3}", directory, fileName, index.ToString(), extension);
                    index++;

                } while (System.IO.File.Exists(uniquePath));

                return uniquePath;
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// Returns the directory of the path with a trailing separator, so NewUniquePath can append
        /// a file name directly. For example, "C:\out\j.pdf" gives "C:\out" and then "C:\out\". A
        /// directory that already ends in the alternate separator is left as it is.
        /// </summary>
        private string GetDirectory(string path)
        {
            string directory;
            
            try
            {
                directory = Path.GetDirectoryName(path);
                if (!directory.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    if (!directory.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                        directory = string.Format("{0}{1}", directory, Path.DirectorySeparatorChar.ToString());
                }

                return directory;
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// Produces a PDF by printing the journal to a virtual PDF printer that writes to the given
        /// path. The layout is the same as on paper because the work goes through Print.
        /// </summary>
        private void GeneratePDFFile(string path)
        {
            try
            {
                CDIntfControl printDriver = new CDIntfControl();
                // The driver is initialised and enabled before its file options are set.
                printDriver.DriverInit(SagePdf.PdfPrintDriverName);
                printDriver.EnablePrinter(SagePdf.PdfCompanyName, SagePdf.PdfActivationCode);

                // The flags tell the driver not to prompt, to use DefaultFileName as the output
                // path and to embed fonts.
                printDriver.FileNameOptions = SagePdf.NoPrompt | SagePdf.UseFileName | SagePdf.EmbedFonts;
                printDriver.DefaultFileName = path;

                PrinterSettings settings = new PrinterSettings();
                // Choosing the driver by printer name is what sends this print job to the PDF file
                // and not to a physical printer.
                settings.PrinterName = SagePdf.PdfPrintDriverName;
                
                try
                {
                    Print(settings);
                }
                finally
                {
                    // Options are cleared after printing, even when it fails, so later jobs sent
                    // to this printer do not silently reuse the path.
                    printDriver.FileNameOptions = 0;
                    printDriver.DriverEnd();
                }
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        // Write a text representation to the file.

        private void GenerateTextFile(string path)
        {
            try
            {
                // Text output has no page breaks, so every #PageNumber# token in the file becomes
                // 1.
                _pageNumber = 1;

                // StreamWriter overwrites any existing file at the path.
                using (StreamWriter writer = new StreamWriter(path))
                {
                    // Header first, then the body sections in the order they were added, then the
                    // footer. A null header or footer is skipped inside WriteTextSection.
                    WriteTextSection(_header, writer);
                    WriteTextSections(writer);
                    WriteTextSection(_footer, writer);
                }
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        private void WriteTextSections(StreamWriter writer)
        {
            try
            {
                for (int loop = 0; loop < _sections.Count; loop++)
                {
                    ISection section = (ISection)_sections[loop];
                    WriteTextSection(section, writer);
                }
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// Writes the heading row, then body rows 0, 1, 2 and so on while any column still has a
        /// cell at that index. Continuation headings are not used in text output.
        /// </summary>
        private void WriteTextSection(ISection section, StreamWriter writer)
        {
            try
            {
                if (section == null)
                    return;

                IColumnCollection columns = section.Columns;

                WriteTextRow(columns, 0, RowType.Heading, writer);

                int rowLoop = 0;
                bool hasTextForRow = DoesTextExistForRow(columns, rowLoop);

                while (hasTextForRow)
                {
                    WriteTextRow(columns, rowLoop, RowType.Row, writer);
                    hasTextForRow = DoesTextExistForRow(columns, ++rowLoop);
                }
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// Each non-last column is padded to its width with WriteTextCell, and the last column is
        /// written as is and ends the line. An empty cell in a non-last column writes nothing and
        /// does not set textExistsOnLine. A row whose cells are all empty therefore writes no line
        /// at all, while text in an earlier column followed by an empty last cell still ends the
        /// line.
        /// </summary>
        private void WriteTextRow(IColumnCollection columns, int currentRow, RowType type, 
                                  StreamWriter writer)
        {
            try
            {
                float columnOverlap = 0.0f;
                bool textExistsOnLine = false;

                for (int loop = 0; loop < columns.Count; loop++)
                {
                    Column column = (Column)columns[loop];

                    bool last = false;
                    if (loop == columns.Count - 1)
                        last = true;

                    string text = string.Empty;

                    switch (type)
                    {
                        case RowType.Heading:
                            text = column.GetHeading().Text;
                            break;
                        case RowType.Row:
                            if (currentRow < column.Cells.Count)
                                text = column.Cells[currentRow].Text;
                            break;
                    }

                    // The token is replaced before the length is measured, so padding uses the
                    // substituted text.
                    text = ReplaceSpecialStrings(text);

                    if (last)
                    {
                        // do not write an empty line unless an earlier column had text
                        if (text != string.Empty || textExistsOnLine)
                            writer.WriteLine(text);
                    }
                    else
                    {
                        if (text != string.Empty)
                        {
                            WriteTextCell(text, ref columnOverlap, column, writer);
                            textExistsOnLine = true;
                        }
                    }
                    
                }
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        // text (I): the string to write
        // columnOverlap (IO): the number of columns that the previous string overlapped onto this column
        // column (I): the column to fit the string into
        private void WriteTextCell(string text, ref float columnOverlap, 
                                   Column column, StreamWriter writer)
        {
            try
            {
                StringBuilder sb = new StringBuilder(text);

                // The width in characters comes from the page width and the percentage, less what
                // the previous cell overran. With 80 characters and 25%, the width is 20, or 17
                // after an overrun of 3. A 12-character text then gets 5 spaces and clears the
                // overrun. A 20-character text sets the overrun to 3 for the next column. The
                // space count is truncated: with a width of 26.4 and 10 characters, 16 spaces are
                // added.
                float columnWidth = _pageWidthInChars * (column.Percentage / 100.0f);
                columnWidth -= columnOverlap;

                if (text.Length < columnWidth)
                {
                    // pad it with spaces

                    float numSpaces = columnWidth - text.Length;
                    sb.Insert(sb.Length, " ", (int)numSpaces);

                    columnOverlap = 0.0f;
                }

                if (text.Length > columnWidth)
                {
                    // it'll eat into another column
                    columnOverlap = text.Length - columnWidth;
                }

                writer.Write(sb.ToString());
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// Returns true if any column has a cell at this index, even one with empty text. This is
        /// the loop test that decides how many rows a section has: the most cells in any one
        /// column.
        /// </summary>
        private bool DoesTextExistForRow(IColumnCollection columns, int index)
        {
            try
            {
                bool textExistsForRow = false;

                // at least one column must contain a cell for this row

                for (int loop = 0; loop < columns.Count; loop++)
                {
                    Column column = (Column)columns[loop];
                    if (index < column.Cells.Count)
                    {
                        textExistsForRow = true;
                        break;
                    }
                }

                return textExistsForRow;
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// Only the #PageNumber# token is replaced, in headings and cells alike. The value is the
        /// current _pageNumber: 1 in text output, and the page being drawn when printing.
        /// </summary>
        private string ReplaceSpecialStrings(string text)
        {
            try
            {
                return text.Replace("#PageNumber#", _pageNumber.ToString());
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// Every print job starts at the first section and row 0. The page counter starts at 0
        /// because OnPrintPage increments it before it draws.
        /// </summary>
        private void OnBeginPrint(object sender, PrintEventArgs eventArgs)
        {
            try
            {
                _currentSection = 0;
                _currentRowIndex = 0;
                _pageNumber = 0;
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// Draws one page. It gets the font, converts the margins to inches and measures the full
        /// header and footer. The header is drawn at the top, body rows fill the gap from the saved
        /// cursors, and the footer is anchored to the bottom margin. HasMorePages is set only when
        /// body rows remain and the page had room for both header and footer.
        /// </summary>
        private void OnPrintPage(object sender, PrintPageEventArgs eventArgs)
        {
            try
            {
                eventArgs.Graphics.PageUnit = GraphicsUnit.Inch;

                // get default font size from tsCommon
                font_spec xpf_font = new font_spec();
                xpf_font_ts_default(ref xpf_font);
                // The fallback font, Courier New at 12 points and regular style, is used when the
                // native call gives no face name or a zero size.
                if (xpf_font.face_name == string.Empty || xpf_font.point_size == 0)
                {
                    xpf_font.face_name = "Courier New";
                    xpf_font.point_size = 12;
                    xpf_font.modifiers = 0;
                }

                Font font = new Font(xpf_font.face_name, xpf_font.point_size, TranslateToFontStyle(xpf_font.modifiers));

                // MarginBounds is in hundredths of an inch, so dividing by 100 matches the Inch
                // page unit. For example, 650 becomes 6.5 inches.
                float width = eventArgs.MarginBounds.Width / 100.0f;
                float height = eventArgs.MarginBounds.Height / 100.0f;
                float left = eventArgs.MarginBounds.Left / 100.0f;
                float hTop = eventArgs.MarginBounds.Top / 100.0f;
                float fBottom = eventArgs.MarginBounds.Bottom / 100.0f;

                SizeF hSize = GetSectionSize(eventArgs.Graphics, font, width, _header);
                SizeF fSize = GetSectionSize(eventArgs.Graphics, font, width, _footer);

                SizeF bSize = new SizeF(width, height - hSize.Height - fSize.Height);

                bool noRoomForHeader = false;
                bool noRoomForFooter = false;

                // A header taller than the printable height is drawn alone and the job ends. A
                // header and footer that together exceed the height still get a body and footer on
                // this page, but no further pages. For example, with a height of 9, a header of 2
                // and a footer of 7.5, noRoomForFooter is set.
                if (hSize.Height > height)
                    noRoomForHeader = true;
                else if (fSize.Height + hSize.Height > height)
                    noRoomForFooter = true;

                PointF headerTopLeft = new PointF(left, hTop);
                PointF bodyTopLeft = new PointF(left, hTop + hSize.Height);
                // The footer's top is its height above the bottom margin.
                float fTop = fBottom - fSize.Height;
                PointF footerTopLeft = new PointF(left, fTop);

                // The counter is incremented before drawing, so header and footer tokens show this
                // page's number, starting at 1.
                _pageNumber++;

                // The header and footer use local row counters starting at 0, so they are drawn in
                // full with their main headings on every page and never move the body cursors.
                int hRow = 0;

                // This flag is cleared before the header, body and footer so PrintSection forces
                // at least one row into each part. A row taller than the space left then still
                // prints and the job moves on.
                _printedPortionOfBody = false;
                PrintSection(eventArgs.Graphics, font, ref headerTopLeft, 
                             ref hSize, _header, ref hRow);
                if (noRoomForHeader)
                {
                    font.Dispose();
                    eventArgs.HasMorePages = false;
                    return;
                }

                _printedPortionOfBody = false;
                // Returns true when the body ran out of room. _currentSection and _currentRowIndex
                // then hold the place where the next page resumes.
                bool morePages = PrintSections(eventArgs.Graphics, font, bodyTopLeft, bSize);

                int fRow = 0;
                _printedPortionOfBody = false;
                PrintSection(eventArgs.Graphics, font, ref footerTopLeft, 
                             ref fSize, _footer, ref fRow);
                font.Dispose();
                if (noRoomForFooter)
                {
                    eventArgs.HasMorePages = false;
                    return;
                }

                if (morePages)
                    eventArgs.HasMorePages = true;
                else
                    eventArgs.HasMorePages = false;
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// Maps the bits of the native modifiers field to FontStyle flags. For example, 5 (BOLD |
        /// ITALIC) gives Bold | Italic, and 0 gives Regular.
        /// </summary>
        private FontStyle TranslateToFontStyle(int xpf_modifier)
        {
            FontStyle fs = FontStyle.Regular;
            
            if ((xpf_modifier & BOLD) == BOLD)
            {
                fs = fs | FontStyle.Bold;
            }

            if ((xpf_modifier & ITALIC) == ITALIC)
            {
                fs = fs | FontStyle.Italic;
            }

            if ((xpf_modifier & UNDERLINE) == UNDERLINE)
            {
                fs = fs | FontStyle.Underline;
            }

            if ((xpf_modifier & STRIKEOUT) == STRIKEOUT)
            {
                fs = fs | FontStyle.Strikeout;
            }

            return fs;
        }

        /// <summary>
        /// Returns the full height of a section: its heading row plus every body row, each row as
        /// tall as its tallest wrapped cell. A null section gives 0 by 0, so a missing header or
        /// footer takes no space.
        /// </summary>
        private SizeF GetSectionSize(System.Drawing.Graphics graphics, Font font, float width, 
                                     ISection section)
        {
            try
            {
                if (section == null)
                    return new SizeF(0, 0);

                float totalHeight = 0.0f;

                int currentRow = 0;
                IColumnCollection columns = section.Columns;

                totalHeight += GetRowHeight(graphics, font, columns, 0, RowType.Heading, width);

                bool hasTextForRow = DoesTextExistForRow(columns, currentRow);
                while (hasTextForRow)
                {
                    totalHeight += GetRowHeight(graphics, font, columns, currentRow, RowType.Row, width);
                    hasTextForRow = DoesTextExistForRow(columns, ++currentRow);
                }

                return new SizeF(width, totalHeight);
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// Measures every column's text in its format-adjusted font, wrapped at the column's share
        /// of the width, and returns the largest height. A column with no cell at this row is
        /// measured as an empty string with a default format. Each temporary font is disposed
        /// straight after it is measured.
        /// </summary>
        private float GetRowHeight(System.Drawing.Graphics graphics, Font font, IColumnCollection columns, 
                                   int currentRow, RowType type, float width)
        {
            try
            {
                float height = 0;

                for (int loop = 0; loop < columns.Count; loop++)
                {
                    Column column = (Column)columns[loop];

                    string text = string.Empty;

                    JournalStringFormat format = new JournalStringFormat();

                    switch (type)
                    {
                        case RowType.Heading:
                            text = column.GetHeading().Text;
                            format = column.GetHeading().Format;
                            break;
                        case RowType.ContinueHeading:
                            text = column.GetContinueHeading().Text;
                            format = column.GetContinueHeading().Format;
                            break;
                        case RowType.Row:
                            if (currentRow < column.Cells.Count)
                            {
                                text = column.Cells[currentRow].Text;
                                format = column.Cells[currentRow].Format;
                            }
                            break;
                    }

                    text = ReplaceSpecialStrings(text);
                    Font fontToUse = FormatFont(font, format);

                    // determine the pixel width for the column relative to page width
                    float widthPixels = width * (column.Percentage / 100.0f);

                    SizeF rowSize = graphics.MeasureString(text, fontToUse, (int)widthPixels);
                    fontToUse.Dispose();

                    if (rowSize.Height > height)
                        height = rowSize.Height;
                }

                return height;
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// Walks the sections from _currentSection onward with the shared _currentRowIndex.
        /// PrintSection resets that index to 0 when a section finishes. topLeft and size are passed
        /// on by ref, so each section starts below the previous one and uses the height that is
        /// left. When room runs out, the section index is stored so the next page continues there.
        /// </summary>
        private bool PrintSections(Graphics graphics, Font font, PointF topLeft, SizeF size)
        {
            try
            {
                bool morePages = false;

                int loop = 0;

                for (loop = _currentSection; loop < _sections.Count; loop++)
                {
                    ISection section = (ISection)_sections[loop];
                    morePages = PrintSection(graphics, font, ref topLeft, ref size, 
                                             section, ref _currentRowIndex);
                    if (morePages)
                        break;
                }

                if (morePages)
                    _currentSection = loop;

                return morePages;
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        // graphics (I): graphical interface to print (PrintPageEventArgs param)
        // topLeft (I): current starting point
        // size (I): remaining space
        // section (I): section to print
        private bool PrintSection(Graphics graphics, Font font, ref PointF topLeft, ref SizeF size, 
                                  ISection section, ref int currentRow)
        {
            try
            {
                // Returns true when the page filled up partway through this section and false when
                // the section finished or is null. currentRow is advanced by ref past each row
                // drawn.
                if (section == null)
                    return false;

                IColumnCollection columns = section.Columns;

                bool roomOnPage = true;

                // display column headings

                if (currentRow == 0)
                {
                    roomOnPage = PrintColumnHeadings(graphics, font, columns, 
                                                     RowType.Heading, ref topLeft, ref size);
                }
                else
                {
                    roomOnPage = PrintColumnHeadings(graphics, font, columns, 
                                                     RowType.ContinueHeading, ref topLeft, ref size);
                }

                // If the heading does not fit and body rows are already on this page, the whole
                // section moves to the next page. If nothing has been drawn yet, the heading is
                // skipped and the rows are drawn anyway.
                if (!roomOnPage && _printedPortionOfBody)
                    return !roomOnPage;

                // add text until either there's no room or we are done

                bool hasTextForRow = DoesTextExistForRow(columns, currentRow);
                while (hasTextForRow)
                {
                    roomOnPage = IsThereRoomOnThePage(graphics, font, columns, currentRow, 
                                                      RowType.Row, size);
                    // The first row of a part is always drawn even when it does not fit, which
                    // keeps the job moving forward. The flag is not cleared between sections in
                    // PrintSections, so once any body row is on the page, every later row must
                    // fit.
                    if (roomOnPage || !_printedPortionOfBody)
                    {
                        PrintRow(graphics, font, columns, currentRow, RowType.Row, ref topLeft, ref size);
                        hasTextForRow = DoesTextExistForRow(columns, ++currentRow);
                        _printedPortionOfBody = true;
                    }
                    else
                        return !roomOnPage;
                }

                // A finished section clears the row cursor, so the next section starts with its
                // main heading.
                currentRow = 0;

                return false;
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// Draws the heading row only if it fits and reports whether it did. The row index of 0 is
        /// ignored for heading types. Drawing a heading does not set _printedPortionOfBody.
        /// </summary>
        private bool PrintColumnHeadings(Graphics graphics, Font font, IColumnCollection columns, 
                                         RowType type, ref PointF topLeft, ref SizeF size)
        {
            try
            {
                bool roomOnPage = IsThereRoomOnThePage(graphics, font, columns, 0, type, size);
                if (roomOnPage)
                    PrintRow(graphics, font, columns, 0, type, ref topLeft, ref size);

                return roomOnPage;
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// A row fits when the remaining height is at least the height of its tallest cell, so an
        /// exact fit counts as room.
        /// </summary>
        private bool IsThereRoomOnThePage(Graphics graphics, Font font, 
                                          IColumnCollection columns, int currentRow, 
                                          RowType type, SizeF size)
        {
            try
            {
                float rowHeight = GetRowHeight(graphics, font, columns, currentRow, type, size.Width);

                if (size.Height >= rowHeight)
                    return true;

                return false;
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// Draws each cell left to right in a rectangle as wide as its column and as tall as its
        /// measured text, with the cell's StringFormat. X is then reset to the row start, Y moves
        /// down by the tallest cell and the remaining height shrinks by the same amount. Callers
        /// pass the position and size by ref so the next row continues below.
        /// </summary>
        private void PrintRow(Graphics graphics, Font font, IColumnCollection columns,
                              int currentRow, RowType type, ref PointF colTopLeft, ref SizeF size)
        {
            try
            {
                float maxHeight = 0;
                
                float topLeftX = colTopLeft.X;

                for (int loop = 0; loop < columns.Count; loop++)
                {
                    Column column = (Column)columns[loop];

                    string text = string.Empty;

                    JournalStringFormat format = new JournalStringFormat();

                    switch (type)
                    {
                        case RowType.Heading:
                            text = column.GetHeading().Text;
                            format = column.GetHeading().Format;
                            break;
                        case RowType.ContinueHeading:
                            text = column.GetContinueHeading().Text;
                            format = column.GetContinueHeading().Format;
                            break;
                        case RowType.Row:
                            if (currentRow < column.Cells.Count)
                            {
                                text = column.Cells[currentRow].Text;
                                format = column.Cells[currentRow].Format;
                            }
                            break;
                    }

                    text = ReplaceSpecialStrings(text);

                    Font fontToUse = FormatFont(font, format);

                    // determine the pixel width for the column relative to page width
                    float widthPixels = size.Width * (column.Percentage / 100.0f);

                    SizeF rowSize = graphics.MeasureString(text, fontToUse, (int)widthPixels);
                    // The width is set to the full column so the alignment in the StringFormat
                    // applies across the whole column.
                    rowSize.Width = widthPixels;

                    // topLeft is a topLeft drawing position, not a pixel value
                    RectangleF rect = new RectangleF(colTopLeft, rowSize);
                    
                    graphics.DrawString(text, fontToUse, Brushes.Black, rect, format.Format);
                    fontToUse.Dispose();

                    // move to the following column
                    colTopLeft.X += widthPixels;

                    if (rowSize.Height > maxHeight)
                        maxHeight = rowSize.Height; // allocate the max height required for this row
                }

                colTopLeft.X = topLeftX;
                colTopLeft.Y += maxHeight;
                size.Height -= maxHeight;
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        private Font FormatFont(Font font, JournalStringFormat format)
        {
            try
            {
                FontStyle style = font.Style;

                if (format.Bold)
                    style = style | FontStyle.Bold;

                if (format.Italics)
                    style = style | FontStyle.Italic;

                if (format.Underline)
                    style = style | FontStyle.Underline;

                // Styles add to the base font's style and never remove from it; a new Font is made
                // on each call, and the caller disposes it.
                return new Font(font.FontFamily, font.Size, style);
            }
            catch (Exception ex)
            {
                ErrorTrace.WriteLine(this, ex.Message);
                
                throw;
            }
        }

        /// <summary>
        /// Nothing is cleaned up here. The cursors keep their last values until the next
        /// OnBeginPrint resets them.
        /// </summary>
        private void OnEndPrint(object sender, PrintEventArgs eventArgs)
        {
        }


        #region Private Member Variables and Enums

        /// <summary>
        /// Bit masks for the modifiers field of font_spec, each tested on its own in
        /// TranslateToFontStyle.
        /// </summary>
        private const int BOLD = 1;
        private const int UNDERLINE = 2;
        private const int ITALIC = 4;
        private const int STRIKEOUT = 8;

        private int _pageWidthInChars = 80;

        private ISection _header = null;
        private ISection _footer = null;
        /// <summary>
        /// Body sections in the order they were added. The ArrayList is untyped, and entries are
        /// cast back to ISection when read.
        /// </summary>
        private System.Collections.ArrayList _sections = new System.Collections.ArrayList();

        /// <summary>
        /// Print cursors that carry from page to page: the body section to resume and the row
        /// within it. _pageNumber also feeds the #PageNumber# replacement.
        /// </summary>
        private int _currentSection;
        private int _currentRowIndex;
        private int _pageNumber;

        /// <summary>
        /// Set once a body row has been drawn in the current part of the page, and checked by
        /// PrintSection to decide whether a row that does not fit must still be drawn.
        /// </summary>
        private bool _printedPortionOfBody;

        /// <summary>
        /// Selects which text a row takes from each column: the main heading, the continuation
        /// heading used on later pages, or the cell at a given index.
        /// </summary>
        private enum RowType
        {
            Heading,
            ContinueHeading,
            Row
        }
        #endregion
    }
}
