/*
 * Adds an extension method that turns on double buffering for a DataGridView by setting its
 * non-public DoubleBuffered property through reflection; a null grid is ignored.
 */
using System.Reflection;
using System.Windows.Forms;

namespace RegisterVASQLPad.Modules.SQLPad.Helpers
{
    public static class DataGridViewHelper
    {
        public static void DoubleBuffer(this DataGridView dgv)
        {
            if (dgv == null)
            {
                return;
            }

            typeof(DataGridView).InvokeMember("DoubleBuffered",
               BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.NonPublic,
               null, dgv, new object[] { true });
        }
    }
}
