namespace Sage.Business.CRE
{
	/// <summary>
	/// The section or row renderer used in journal.
	/// </summary>
	public interface ISection
	{
        /// <summary>
        /// Collection of columns in the section.
        /// </summary>
        IColumnCollection Columns { get; }
        /// <summary>
        /// Count the number of rows in the section or return 0 if the section is empty.
        /// </summary>
        /// <returns>Number of rows in the section.</returns>
        int GetRowCount();
	}
}
