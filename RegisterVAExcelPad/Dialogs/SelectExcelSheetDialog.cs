/*
 * Shows the sheet names of an Excel file in a list, with the file's path above it. The caller sets
 * DataSource and Path, shows the dialog and, on OK, reads Sheet in single mode or Sheets in multi
 * mode.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RegisterVAExcelPad.Dialogs
{
    /// <summary>
    /// Picks a sheet (or several, with multiSelect) among an Excel file's sheets.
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
            // MultiExtended allows Shift and Ctrl selection, while One keeps a single choice, so
            // Sheets then holds at most one name.
            lbSheets.SelectionMode = multiSelect ? SelectionMode.MultiExtended : SelectionMode.One;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Avbryt", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            AcceptButton = ok;
            CancelButton = cancel;
            // The list is added first so that its Fill dock takes the space left over by the path
            // label at the top and the button strip at the bottom.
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

        /// <summary>The chosen sheet, null if none is chosen.</summary>
        public string Sheet => lbSheets.SelectedItem as string;

        /// <summary>The chosen sheets.</summary>
        public IEnumerable<string> Sheets => lbSheets.SelectedItems.Cast<string>().ToArray();
    }
}
