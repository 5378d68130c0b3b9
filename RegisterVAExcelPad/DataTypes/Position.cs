/*
 * Holds a start and an end index; the one-argument constructor sets both to the same value.
 */
namespace RegisterVAExcelPad.DataTypes
{
    public class Position
    {
        public Position(int pos)
        {
            this.StartIdx = pos;
            this.EndIdx = pos;
        }

        public Position(int start, int end)
        {
            this.StartIdx = start;
            this.EndIdx = end;
        }

        public int StartIdx { get; set; }
        public int EndIdx { get; set; }
    }
}
