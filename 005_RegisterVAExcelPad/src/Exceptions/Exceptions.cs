using System;

namespace RegisterVAExcelPad.Exceptions
{
    /// <summary>Filen saknar kolumnerna som behövs.</summary>
    public class ColumnsMissingException : Exception
    {
        public ColumnsMissingException(string message) : base(message)
        {
        }

        public ColumnsMissingException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>Det finns inga rader att exportera.</summary>
    public class EmptyDataException : Exception
    {
        public EmptyDataException(string message) : base(message)
        {
        }
    }

    /// <summary>Användaren avbröt; meddelandet visas som det är.</summary>
    public class CancelException : Exception
    {
        public CancelException(string message) : base(message)
        {
        }
    }
}
