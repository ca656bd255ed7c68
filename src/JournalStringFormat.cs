/*
 * Holds the drawing options for one cell or heading: a StringFormat passed to DrawString for
 * alignment and wrapping, and bold, underline and italic flags that JournalService's FormatFont
 * adds to the base font.
 */
using System.Drawing;
namespace Sage.Business.CRE
{
    public class JournalStringFormat
    {
        /// <summary>
        /// The default constructor gives each instance its own new StringFormat.
        /// </summary>
        private StringFormat _format = new StringFormat();
        private bool _bold = false;
        private bool _underline = false;
        private bool _italics = false;

        public JournalStringFormat()
        {
        }

        /// <summary>
        /// The StringFormat reference is stored as given, so instances built from the same
        /// StringFormat share it.
        /// </summary>
        public JournalStringFormat(StringFormat format, bool bold, bool underline, bool italics)
        {
            _format = format;
            _bold = bold;
            _underline = underline;
            _italics = italics;
        }

        public StringFormat Format
        {
            get
            {
                return _format;
            }
            set
            {
                _format = value;
            }
        }

        public bool Bold
        {
            get
            {
                return _bold;
            }
            set
            {
                _bold = value;
            }
        }

        public bool Underline
        {
            get
            {
                return _underline;
            }
            set
            {
                _underline = value;
            }
        }

        public bool Italics
        {
            get
            {
                return _italics;
            }
            set
            {
                _italics = value;
            }
        }
    }
}
