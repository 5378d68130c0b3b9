using System.Drawing;
using System.Windows.Forms;

namespace BELNOLIOCommonViews.Components
{
    /// <summary>
    /// En TabControl utan synliga flikar: sidorna byts bara genom SelectedIndex.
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
