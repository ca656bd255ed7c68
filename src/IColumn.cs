namespace Sage.Business.CRE
{
	/// <summary>
	/// Column in a section.
	/// </summary>
	public interface IColumn
	{
        /// <summary>
        /// Set a title for the column to be displayed at the top of the section on the report.
        /// </summary>
        /// <param name="heading">Title for the column.</param>
        /// <param name="setContinueHeading">Set the continued title for the column.</param>
        void SetHeading(string heading, bool setContinueHeading);
        /// <summary>
        /// Set a title for the column to be displayed at the top of the section on the report.
        /// </summary>
        /// <param name="heading">Title for the column.</param>
        /// <param name="setContinueHeading">Set the continued title for the column.</param>
        /// <param name="format">Format to use with the title.</param>
        void SetHeading(string heading, bool setContinueHeading, JournalStringFormat format);
        /// <summary>
        /// Set a continued title for the column to be displayed at the top of a section continuing on a new page.
        /// </summary>
        /// <param name="heading">Title for the column.</param>
        void SetContinueHeading(string heading);
        /// <summary>
        /// Set a continued title for the column to be displayed at the top of a section continuing on a new page.
        /// </summary>
        /// <param name="heading">Title for the column.</param>
        /// <param name="format">Format to use with the title.</param>
        void SetContinueHeading(string heading, JournalStringFormat format);
        /// <summary>
        /// Add a single line of text to the section.
        /// </summary>
        /// <param name="text">Text to add to the column, this may include embedded format tags.</param>
        void AddText(string text);
        /// <summary>
        /// Add a single line of text to the section.
        /// </summary>
        /// <param name="text">Text to display in the column.</param>
        /// <param name="format">Format to use with the text.</param>
        void AddText(string text, JournalStringFormat format);
        /// <summary>
        /// Add text to the section.
        /// </summary>
        /// <param name="index">Index of the row to insert the text in.</param>
        /// <param name="text">Text to add to the column, this may include embedded format tags.</param>
        void InsertText(int index, string text);
        /// <summary>
        /// Add text to the section.
        /// </summary>
        /// <param name="index">Index of the row to insert the text in.</param>
        /// <param name="text">Text to add to the column, this may include embedded format tags.</param>
        /// <param name="format">Format to use with the text.</param>
        void InsertText(int index, string text, JournalStringFormat format);
	}
}
