using System.Drawing.Printing;
namespace Sage.Business.CRE
{
	/// <summary>
	/// Journal report builder service.
	/// This service enables the creation of journals that are printed and/or saved to file.
	/// The content of the journals is handled by sections 
	/// and they can be divided into any number of sections and optionally have headers and footers.
	/// </summary>
	public interface IJournalService
	{
		/// <summary>
		/// Print the journal.
		/// </summary>
		/// <param name="settings">Printer settings.</param>
		void Print(PrinterSettings settings);
		/// <summary>
		/// Save the journal to file.
		/// </summary>
		/// <param name="path">Path of the file to save.</param>
		/// <param name="renameWhenInUse">Rename the file if it is being used by another process.</param>
		/// <returns>The file name used to save the report if the file was renamed.</returns>
		string SaveToFile(string path, bool renameWhenInUse);
        /// <summary>
        /// Set the number of characters available on a page.
        /// </summary>
        int PageWidthInCharacters { set; }
        /// <summary>
        /// Add a header to the report.
        /// </summary>
        /// <param name="section">Section to add to the report.</param>
        void AddHeader(ISection section);
        /// <summary>
        /// Add a footer to the report.
        /// </summary>
        /// <param name="section">Section to add to the report.</param>
        void AddFooter(ISection section);
		/// <summary>
		/// Add a section to the report.
		/// </summary>
		/// <param name="section">Section to add to the report.</param>
		void AddSection(ISection section);
	}
}
