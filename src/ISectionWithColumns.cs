namespace Sage.Business.CRE
{
	/// <summary>
	/// The section renderer with columns used in journal that is repeated for each row until all rows are displayed.
	/// </summary>
    public interface ISectionWithColumns
	{
        /// <summary>
        /// Add a column to the section with a width percentage.
        /// </summary>
        /// <param name="id">ID of the column to identify.</param>
        /// <param name="percentage">Width in percentage, this should be proportional to all other columns.</param>
        void AddColumn(string id, float percentage);
        /// <summary>
        /// Add a column to the section with a width percentage.
        /// </summary>
        /// <param name="id">ID of the column to identify.</param>
        /// <param name="percentage">Width in percentage, this should be proportional to all other columns.</param>
        /// <param name="format">Format to use with the column heading.</param>
        void AddColumn(string id, float percentage, JournalStringFormat format);
        /// <summary>
        /// Collection of columns in the section.
        /// </summary>
        IColumnCollection Columns { get; }
	}
}
