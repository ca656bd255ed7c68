/*
 * Data model that a journal section is built from. SectionWithColumns owns a Columns collection,
 * and each Column holds a heading, a continuation heading and a list of Cells, each pairing text
 * with a JournalStringFormat. Text entering a column passes through the formatting service's
 * ReplaceDescriptions before it is stored, and all columns of a section share one service
 * instance. Rows are implicit: row n is the nth cell of each column, so columns can differ in
 * length. JournalService reads the model through the internal members Percentage, GetHeading,
 * GetContinueHeading and Cells.
 */
namespace Sage.Business.CRE
{
    public class SectionWithColumns : ISection, ISectionWithColumns
    {
        #region Constructors

        /// <summary>
        /// Without an injected service, the section creates its own FormattingService for its
        /// columns.
        /// </summary>
        public SectionWithColumns()
        {
            Sage.Formatting.IFormattingService formattingService =
                new Sage.Business.CRE.FormattingService();

            _columns = new Columns(formattingService);
        }

        [System.CLSCompliant(false)]
        public SectionWithColumns(Sage.Formatting.IFormattingService formattingService)
        {
            Sage.Diagnostics.ArgumentValidator.ValidateNonNullReference(
                formattingService, "IFormattingService", GetType().Name);
            
            _columns = new Columns(formattingService);
        }

        #endregion

        #region Interface ISection Implementation

        public IColumnCollection Columns
        {
            get
            {
                return _columns;
            }
        }

        #endregion

        #region Public Member Functions

        /// <summary>
        /// Returns the longest column's cell count. For example, columns with 3 and 5 cells give 5.
        /// </summary>
        public int GetRowCount()
        {
            int count = 0;
            for (int loop = 0; loop < _columns.Count; loop++)
            {
                Column column = (Column)_columns[loop];
                if (count < column.Cells.Count)
                    count = column.Cells.Count;
            }

            return count;
        }
        
        /// <summary>
        /// Uses a new default format. The percentage is stored unchecked, and each column gets that
        /// share of the page width in both text and printed output.
        /// </summary>
        public void AddColumn(string id, float percentage)
        {
            _columns.Add(id, percentage, new JournalStringFormat());
        }

        public void AddColumn(string id, float percentage, JournalStringFormat format)
        {
            _columns.Add(id, percentage, format);
        }

        #endregion

        #region Private Member Variables

        private Columns _columns = null;
        
        #endregion
    }

    public class Columns : IColumnCollection
    {
        #region Constructors

        [System.CLSCompliant(false)]
        public Columns(Sage.Formatting.IFormattingService formattingService)
        {
            _formattingService = formattingService;
        }

        #endregion

        #region Private Member Functions

        internal void Add(string id, float percentage, JournalStringFormat format)
        {
            _columns.Add(new Column(id, percentage, format, _formattingService));
        }

        #endregion

        #region Private Member Variables

        System.Collections.ArrayList _columns = new System.Collections.ArrayList();
        Sage.Formatting.IFormattingService _formattingService;
        #endregion

        #region Interface IColumnCollection Implementation

        /// <summary>
        /// Linear search that returns the first column with a matching id, or null when none
        /// matches. Duplicate ids are accepted by Add, and only the first is reachable by id.
        /// </summary>
        public IColumn this[string id]
        {
            get
            {
                Column found = null;

                foreach (object o in _columns)
                {
                    Column column = o as Column;
                    if (id == column.ID)
                    {
                        found = column;
                        break;
                    }
                }

                return found;
            }
        }

        /// <summary>
        /// The index goes straight to ArrayList, which throws on an index out of range.
        /// </summary>
        public IColumn this[int index]
        {
            get
            {
                return _columns[index] as Column;
            }
        }
  
        public int Count
        {
            get	
            {
                return _columns.Count;
            }
        }
        #endregion
    }

    public class Column : IColumn
    {
        #region Constructors

        /// <summary>
        /// A null format keeps the column's default. Both headings start empty and share the column
        /// format object with cells added without a format.
        /// </summary>
        internal Column(string id, float percentage, 
            JournalStringFormat columnFormat, Sage.Formatting.IFormattingService formattingService)
        {
            _id = id;
            _percentage = percentage;
            if (columnFormat != null)
                _columnFormat = columnFormat;

            _heading = new Cell(string.Empty, _columnFormat);
            _continueHeading = new Cell(string.Empty, _columnFormat);

            _formattingService = formattingService;
        }

        #endregion Constructors

        #region Interface IColumn

        public void SetHeading(string heading, bool setContinueHeading)
        {
            SetHeading(heading, setContinueHeading, _columnFormat);
        }

        /// <summary>
        /// When setContinueHeading is true, the continuation heading gets the already-replaced
        /// text, which SetContinueHeading passes through ReplaceDescriptions again.
        /// </summary>
        public void SetHeading(string heading, bool setContinueHeading, JournalStringFormat format)
        {
            Sage.Diagnostics.ArgumentValidator.ValidateNonNullReference(
                format, "format", GetType().Name);

            heading = _formattingService.ReplaceDescriptions(heading);
            
            _heading = new Cell(heading, format);

            if (setContinueHeading)
                SetContinueHeading(heading, format);
        }

        public void SetContinueHeading(string heading)
        {
            SetContinueHeading(heading, _columnFormat);
        }

        public void SetContinueHeading(string heading, JournalStringFormat format)
        {
            Sage.Diagnostics.ArgumentValidator.ValidateNonNullReference(
                format, "format", GetType().Name);
            
            heading = _formattingService.ReplaceDescriptions(heading);
            
            _continueHeading = new Cell(heading, format);
        }

        public void AddText(string text)
        {
            AddText(text, _columnFormat);
        }

        /// <summary>
        /// Appends the text as this column's next row. The row number is its position in this
        /// column alone.
        /// </summary>
        public void AddText(string text, JournalStringFormat format)
        {
            Sage.Diagnostics.ArgumentValidator.ValidateNonNullReference(
                format, "format", GetType().Name);

            text = _formattingService.ReplaceDescriptions(text);
            
            _cells.AddCell(text, format);
        }

        public void InsertText(int index, string text)
        {
            InsertText(index, text, _columnFormat);
        }

        /// <summary>
        /// Inserts at the index and shifts this column's later cells down one row. Other columns
        /// are not shifted, so rows after the index pair up differently across columns.
        /// </summary>
        public void InsertText(int index, string text, JournalStringFormat format)
        {
            Sage.Diagnostics.ArgumentValidator.ValidateNonNullReference(
                format, "format", GetType().Name);

            text = _formattingService.ReplaceDescriptions(text);
            
            _cells.InsertCell(index, text, format);
        }

        #endregion Interface IColumn

        #region Internal Member Functions

        internal string ID
        {
            get
            {
                return _id;
            }
        }

        internal float Percentage
        {
            get
            {
                return _percentage;
            }
        }

        internal Cell GetHeading()
        {
            return _heading;
        }

        internal Cell GetContinueHeading()
        {
            return _continueHeading;
        }

        internal Cells Cells
        {
            get
            {
                return _cells;
            }
        }

        #endregion Internal Member Functions

        #region Member Variables

        string _id = string.Empty;
        float _percentage = 0.0f;
        JournalStringFormat _columnFormat = new JournalStringFormat();
        Cell _heading;
        Cell _continueHeading;
        Cells _cells = new Cells();

        private Sage.Formatting.IFormattingService _formattingService;
        #endregion
    }

    /// <summary>
    /// Ordered list of cells in which the list position is the row number.
    /// </summary>
    class Cells // used internally by Column
    {
        #region Constructors

        internal Cells()
        {
        }

        #endregion

        #region Internal Member Functions

        internal void AddCell(string text, JournalStringFormat format)
        {
            _cells.Add(new Cell(text, format));
        }

        internal void InsertCell(int index, string text, JournalStringFormat format)
        {
            _cells.Insert(index, new Cell(text, format));
        }

        internal Cell this[int index]
        {
            get
            {
                return _cells[index] as Cell;
            }
        }

        internal int Count
        {
            get	
            {
                return _cells.Count;
            }
        }

        #endregion

        #region Private Member Variables

        System.Collections.ArrayList _cells = new System.Collections.ArrayList();
        
        #endregion
    }

    /// <summary>
    /// Text and format that do not change after construction. The format object is held by
    /// reference and can be shared with other cells.
    /// </summary>
    class Cell // used internally by Column
    {
        #region Constructors

        internal Cell(string text, JournalStringFormat format)
        {
            _text = text;
            _format = format;
        }

        #endregion

        #region Internal Member Functions

        internal string Text
        {
            get
            {
                return _text;
            }
        }

        internal JournalStringFormat Format
        {
            get
            {
                return _format;
            }
        }

        #endregion

        #region Private Member Variables

        string _text;
        JournalStringFormat _format;
        
        #endregion
    }
}
