namespace RegisterVAExcelPad.Interfaces
{
    /// <summary>
    /// To be implemented by models builing SQL-conditions used - for example - when loading Varuartiklar.
    /// </summary>
    public interface ICondition
    {
        /// <summary>
        /// Returns the objects content as valid SQL-code that can be used in a WHERE-clause.
        /// </summary>
        /// <returns>The object represented as SQL Code.</returns>
        string ToSQLCondition();
    }
}
