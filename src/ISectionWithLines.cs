namespace Sage.Business.CRE
{
	/// <summary>
	/// Section that contains one column called 'line'.
	/// </summary>
	public interface ISectionWithLines
	{
		/// <summary>
		/// Add a line to the section.
		/// </summary>
		/// <param name="line">Line of text.</param>
		void AddLine(string line);
		/// <summary>
		/// Add a line to the section.
		/// </summary>
		/// <param name="line">Line of text.</param>
		/// <param name="format">Format to use with the line of text.</param>
		void AddLine(string line, JournalStringFormat format);
		/// <summary>
		/// Insert a line to the section at row index.
		/// </summary>
		/// <param name="index">Index of the row to insert the line in.</param>
		/// <param name="line">Line of text.</param>
        void InsertLine(int index, string line);
		/// <summary>
		/// Insert a line to the section at row index.
		/// </summary>
		/// <param name="index">Index of the row to insert the line in.</param>
		/// <param name="line">Line of text.</param>
		/// <param name="format">Format to use with the line of text.</param>
        void InsertLine(int index, string line, JournalStringFormat format);
		/// <summary>
		/// Add a new blank line to the section.
		/// </summary>
		void AddBlankLine();
		/// <summary>
		/// Insert a blank line to the section at the row index.
		/// </summary>
		/// <param name="index">Index of the row to insert the new line in.</param>
		void InsertBlankLine(int index);
		/// <summary>
		/// Set a title for the column to be displayed at the top of the section on the report.
		/// </summary>
		/// <param name="title">Title for the column.</param>
        /// <param name="setContinueTitle">Set the continued title for the column.</param>
		void SetTitle(string title, bool setContinueTitle);
		/// <summary>
		/// Set a title for the column to be displayed at the top of the section on the report.
		/// </summary>
		/// <param name="title">Title for the column.</param>
		/// <param name="setContinueTitle">Set the continued title for the column.</param>
		/// <param name="format">Format to use with the title.</param>
        void SetTitle(string title, bool setContinueTitle, JournalStringFormat format);
		/// <summary>
		/// Set a continued title for the column to be displayed at the top of a section continuing on a new page.
		/// </summary>
		/// <param name="title">Title for the column.</param>
        void SetContinueTitle(string title);
		/// <summary>
		/// Set a continued title for the column to be displayed at the top of a section continuing on a new page.
		/// </summary>
		/// <param name="title">Title for the column.</param>
		/// <param name="format">Format to use with the title.</param>
        void SetContinueTitle(string title, JournalStringFormat format);
	}
}
