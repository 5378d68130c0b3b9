/*
 * Lets the user pick one name from a list: the caller sets DataSource, shows the form as a dialog
 * and, if it returns OK, reads FileName.
 */
using System.Windows.Forms;

namespace RegisterVAExcelPad.Dialogs
{
    /// <summary>
    /// Picks one of the module's example files.
    /// </summary>
    public class SelectExampleFilesDialog : Form
    {
        private readonly ListBox lbFiles = new ListBox { Dock = DockStyle.Fill };

        public SelectExampleFilesDialog()
        {
            Text = "Välj exempelfil";
            Size = new System.Drawing.Size(400, 300);
            // RightToLeft puts the first added button, Avbryt, at the right edge and Öppna to its
            // left.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Avbryt", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "Öppna", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            // Enter and Escape press Öppna and Avbryt, and both buttons close the dialog through
            // their DialogResult.
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(lbFiles);
            Controls.Add(buttons);
        }

        public string[] DataSource
        {
            set { lbFiles.DataSource = value; }
        }

        /// <summary>The chosen file's name, null if none is chosen.</summary>
        public string FileName => lbFiles.SelectedItem as string;
    }
}
