using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RegisterVAExcelPad.Dialogs
{
    /// <summary>
    /// Väljer ett blad (eller flera, med multiSelect) ur en Excelfils blad.
    /// </summary>
    public class SelectExcelSheetDialog : Form
    {
        private readonly ListBox lbSheets = new ListBox { Dock = DockStyle.Fill };
        private readonly Label labelPath = new Label { Dock = DockStyle.Top, AutoEllipsis = true };

        public SelectExcelSheetDialog() : this(false)
        {
        }

        public SelectExcelSheetDialog(bool multiSelect)
        {
            Text = multiSelect ? "Välj blad" : "Välj ett blad";
            Size = new System.Drawing.Size(400, 350);
            lbSheets.SelectionMode = multiSelect ? SelectionMode.MultiExtended : SelectionMode.One;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Avbryt", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(lbSheets);
            Controls.Add(labelPath);
            Controls.Add(buttons);
        }

        public string[] DataSource
        {
            set { lbSheets.DataSource = value; }
        }

        public string Path
        {
            set { labelPath.Text = value; }
        }

        /// <summary>Det valda bladet, null om inget är valt.</summary>
        public string Sheet => lbSheets.SelectedItem as string;

        /// <summary>De valda bladen.</summary>
        public IEnumerable<string> Sheets => lbSheets.SelectedItems.Cast<string>().ToArray();
    }
}
