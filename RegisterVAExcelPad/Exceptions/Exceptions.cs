using System;

namespace RegisterVAExcelPad.Exceptions
{
    /// <summary>The file lacks the columns that are needed.</summary>
    public class ColumnsMissingException : Exception
    {
        public ColumnsMissingException(string message) : base(message)
        {
        }

        public ColumnsMissingException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>There are no rows to export.</summary>
    public class EmptyDataException : Exception
    {
        public EmptyDataException(string message) : base(message)
        {
        }
    }

    /// <summary>The user cancelled; the message is shown as it is.</summary>
    public class CancelException : Exception
    {
        public CancelException(string message) : base(message)
        {
        }
    }
}
