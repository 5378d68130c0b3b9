using System.Drawing;
using System.Windows.Forms;

namespace BELNOLIOCommonViews.Components
{
    /// <summary>
    /// A TabControl without visible tabs: the pages are switched only through SelectedIndex.
    /// </summary>
    public class TablessControl : TabControl
    {
        public TablessControl()
        {
            Appearance = TabAppearance.FlatButtons;
            ItemSize = new Size(0, 1);
            SizeMode = TabSizeMode.Fixed;
        }
    }
}
