/*
 * Holds a start index and an end index, with no checks on their range or order.
 */
namespace RegisterVAExcelPad
{
    class Position
    {
        public int StartIdx { get; set; }
        public int EndIdx { get; set; }
    }
}
