namespace RegisterVADataRenamer.Modules.DataRenamer.Dialogs
{
    partial class SearchFieldNameDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SearchForLabel = new System.Windows.Forms.Label();
            this.SearchForTB = new System.Windows.Forms.TextBox();
            this.MatchWholeNameCB = new System.Windows.Forms.CheckBox();
            this.DoneBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // SearchForLabel
            // 
            this.SearchForLabel.AutoSize = true;
            this.SearchForLabel.Location = new System.Drawing.Point(12, 12);
            this.SearchForLabel.Name = "SearchForLabel";
            this.SearchForLabel.Text = "&Fältnamn";
            // 
            // SearchForTB
            // 
            this.SearchForTB.Location = new System.Drawing.Point(15, 30);
            this.SearchForTB.Name = "SearchForTB";
            this.SearchForTB.Size = new System.Drawing.Size(218, 23);
            this.SearchForTB.TabIndex = 1;
            // 
            // MatchWholeNameCB
            // 
            this.MatchWholeNameCB.AutoSize = true;
            this.MatchWholeNameCB.Location = new System.Drawing.Point(15, 59);
            this.MatchWholeNameCB.Name = "MatchWholeNameCB";
            this.MatchWholeNameCB.TabIndex = 2;
            this.MatchWholeNameCB.Text = "&Hela namnet";
            // 
            // DoneBtn
            // 
            this.DoneBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DoneBtn.Location = new System.Drawing.Point(77, 88);
            this.DoneBtn.Name = "DoneBtn";
            this.DoneBtn.Size = new System.Drawing.Size(75, 23);
            this.DoneBtn.TabIndex = 3;
            this.DoneBtn.Text = "&Sök";
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(158, 88);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 4;
            this.CancelBtn.Text = "Avbryt";
            // 
            // SearchFieldNameDialog
            // 
            this.AcceptButton = this.DoneBtn;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(247, 121);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.DoneBtn);
            this.Controls.Add(this.MatchWholeNameCB);
            this.Controls.Add(this.SearchForTB);
            this.Controls.Add(this.SearchForLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SearchFieldNameDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Hitta fält i databasen";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label SearchForLabel;
        private System.Windows.Forms.TextBox SearchForTB;
        private System.Windows.Forms.CheckBox MatchWholeNameCB;
        private System.Windows.Forms.Button DoneBtn;
        private System.Windows.Forms.Button CancelBtn;
    }
}
