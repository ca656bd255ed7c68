using System;
namespace Sage.Business.CRE
{
	/// <summary>
	/// Collection of columns used in journal.
	/// </summary>
	public interface IColumnCollection
	{
		/// <summary>
		/// Get the number of columns in the collection.
		/// </summary>
		int Count
		{ get; }
		/// <summary>
		/// Get the column with the specified ID.
		/// </summary>
		/// <param name="id">ID of the column to identify.</param>
		IColumn this[string id]
		{ get; }
		/// <summary>
		/// Get the column at the specified index.
		/// </summary>
		/// <param name="index">Index of the column to identify.</param>
		IColumn this[int index]
		{ get; }
	}
}
