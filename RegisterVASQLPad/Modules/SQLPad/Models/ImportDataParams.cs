namespace RegisterVASQLPad.Modules.SQLPad.Models
{
    /// <summary>
    /// What to import into the SQL result and how; the options are set in LessAnnoyingForm.
    /// </summary>
    public class ImportDataParams
    {
        public string FileName { get; set; }
        public string SheetName { get; set; }
        public string DataStartCell { get; set; }
        public bool UpdateExistingRecs { get; set; } = true;
        public bool AddNewRecs { get; set; } = true;
        public bool ImportBlanks { get; set; }
        public bool UpdateAfterEveryColumn { get; set; }
        public bool RelaxForeignKeys { get; set; }
    }
}
