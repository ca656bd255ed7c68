using System;
using Sage.Formatting;
using Sage.Diagnostics;
namespace Sage.Business.CRE
{
	/// <summary>
	/// Section that contains one column called 'line'.
	/// </summary>
    public class SectionWithLines : ISection, ISectionWithLines
    {
        /// <summary>
        /// Every member looks up the one column by this ID. It must stay the same as the ID passed
        /// to AddColumn in both constructors, or the lookups no longer find the column.
        /// </summary>
        private const string COLUMN_NAME = "line";
        /// <summary>
        /// All work is delegated to this wrapped section, which holds only the one column added in
        /// the constructor.
        /// </summary>
        private SectionWithColumns section;
        /// <summary>
        /// Initializes a new instance of the SectionWithLines class.
        /// </summary>
		public SectionWithLines()
        {
            section = new SectionWithColumns();
            // The width is relative to the other columns, so with this single column 100 gives it
            // the whole width. The null format leaves the heading without a format of its own.
            section.AddColumn(COLUMN_NAME, 100, null);
        }
        /// <summary>
        /// Initializes a new instance of the SectionWithLines class.
        /// </summary>
        /// <param name="formattingService">Formatting service.</param>
        [CLSCompliant(false)]
        public SectionWithLines(IFormattingService formattingService)
        {
            section = new SectionWithColumns(formattingService);
            section.AddColumn(COLUMN_NAME, 100, null);
        }
        /// <summary>
        /// Collection of columns in the section.
        /// </summary>
        public IColumnCollection Columns
        { 
            // Returns the wrapped section's collection, so callers can also reach the column
            // directly as Columns["line"] and bypass the line methods.
            get{ return section.Columns; } 
        }
        /// <summary>
        /// Count the number of rows in the section or return 0 if the section is empty.
        /// </summary>
        /// <returns>Number of rows in the section.</returns>
        public int GetRowCount()
        {
            // Rows are counted by the wrapped section, so lines added through Columns["line"] are
            // included too.
            return section.GetRowCount();
        }
        /// <summary>
        /// Add a line to the section.
        /// </summary>
        /// <param name="line">Line of text.</param>
        public void AddLine(string line)
        {
            section.Columns[COLUMN_NAME].AddText(line);
        }
        /// <summary>
        /// Add a line to the section.
        /// </summary>
        /// <param name="line">Line of text.</param>
        /// <param name="format">Format to use with the line of text.</param>
        public void AddLine(string line, JournalStringFormat format)
        {
            section.Columns[COLUMN_NAME].AddText(line, format);
        }
        /// <summary>
        /// Add a new blank line to the section.
        /// </summary>
        public void AddBlankLine()
        {
            // A blank line is a row holding a single space.
            AddLine(" ");
        }
        /// <summary>
        /// Insert a line to the section at row index.
        /// </summary>
        /// <param name="index">Index of the row to insert the line in.</param>
        /// <param name="line">Line of text.</param>
        public void InsertLine(int index, string line)
        {
            // Only the lower bound is checked here, so negative indexes are rejected before
            // reaching the column. Any upper limit is left to InsertText.
            ArgumentValidator.ValidateMinIntegerValue(index, "index", GetType().Name, 0);
            section.Columns[COLUMN_NAME].InsertText(index, line);
        }
        /// <summary>
        /// Insert a line to the section at row index.
        /// </summary>
        /// <param name="index">Index of the row to insert the line in.</param>
        /// <param name="line">Line of text.</param>
        /// <param name="format">Format to use with the line of text.</param>
        public void InsertLine(int index, string line, JournalStringFormat format)
        {
            // Same lower-bound check as the other InsertLine overload, applied before the format
            // is passed on.
            ArgumentValidator.ValidateMinIntegerValue(index, "index", GetType().Name, 0);
            section.Columns[COLUMN_NAME].InsertText(index, line, format);
        }
        /// <summary>
        /// Insert a blank line to the section at the row index.
        /// </summary>
        /// <param name="index">Index of the row to insert the new line in.</param>
        public void InsertBlankLine(int index)
        {
            // Goes through InsertLine, so a negative index is rejected here as well.
            InsertLine(index, " ");
        }
        /// <summary>
        /// Set a title for the column to be displayed at the top of the section on the report.
        /// </summary>
        /// <param name="title">Title for the column.</param>
        /// <param name="setContinueTitle">Set the continued title for the column.</param>
        public void SetTitle(string title, bool setContinueTitle)
        {
            // The flag is passed straight to the column. Whether the continued heading is also set
            // depends on the column's handling of it.
            section.Columns[COLUMN_NAME].SetHeading(title, setContinueTitle);
        }
        /// <summary>
        /// Set a title for the column to be displayed at the top of the section on the report.
        /// </summary>
        /// <param name="title">Title for the column.</param>
        /// <param name="setContinueTitle">Set the continued title for the column.</param>
        /// <param name="format">Format to use with the title.</param>
        public void SetTitle(string title, bool setContinueTitle, JournalStringFormat format)
        {
            section.Columns[COLUMN_NAME].SetHeading(title, setContinueTitle, format);
        }
        /// <summary>
        /// Set a continued title for the column to be displayed at the top of a section continuing on a new page.
        /// </summary>
        /// <param name="title">Title for the column.</param>
        public void SetContinueTitle(string title)
        {
            section.Columns[COLUMN_NAME].SetContinueHeading(title);
        }
        /// <summary>
        /// Set a continued title for the column to be displayed at the top of a section continuing on a new page.
        /// </summary>
        /// <param name="title">Title for the column.</param>
        /// <param name="format">Format to use with the title.</param>
        public void SetContinueTitle(string title, JournalStringFormat format)
        {
            section.Columns[COLUMN_NAME].SetContinueHeading(title, format);
        }
    }
}
