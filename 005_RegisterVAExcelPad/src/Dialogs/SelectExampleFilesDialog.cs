using System.Windows.Forms;

namespace RegisterVAExcelPad.Dialogs
{
    /// <summary>
    /// Väljer en av modulens exempelfiler.
    /// </summary>
    public class SelectExampleFilesDialog : Form
    {
        private readonly ListBox lbFiles = new ListBox { Dock = DockStyle.Fill };

        public SelectExampleFilesDialog()
        {
            Text = "Välj exempelfil";
            Size = new System.Drawing.Size(400, 300);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Avbryt", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "Öppna", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(lbFiles);
            Controls.Add(buttons);
        }

        public string[] DataSource
        {
            set { lbFiles.DataSource = value; }
        }

        /// <summary>Den valda filens namn, null om ingen är vald.</summary>
        public string FileName => lbFiles.SelectedItem as string;
    }
}
