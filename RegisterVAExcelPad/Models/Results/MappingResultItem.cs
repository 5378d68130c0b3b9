/*
 * Pairs an old and a new name; "abc" and "Def" give Key "ABC_DEF" and display text "abc -> Def".
 */
namespace RegisterVAExcelPad.Models.Results
{
    public class MappingResultItem
    {
        public string OldName { get; set; }
        public string NewName { get; set; }

        public string Key => $"{this.OldName.ToUpper()}_{this.NewName.ToUpper()}";

        public string Display => ToString();

        public override string ToString()
        {
            return $"{OldName} -> {NewName}";
        }
    }
}
