namespace RegisterVADataRenamer.Modules.DataRenamer.Models
{
    /// <summary>
    /// One translation: a key's old value and the value it is renamed to.
    /// </summary>
    public class RenameDataItem
    {
        public RenameDataItem(string originalValue, string newValue)
        {
            OriginalValue = originalValue;
            NewValue = newValue;
        }

        public string OriginalValue { get; }

        public string NewValue { get; }

        /// <summary>
        /// The line shown in the window's list of translations.
        /// </summary>
        public string TextInList { get { return OriginalValue + " -> " + NewValue; } }
    }
}
