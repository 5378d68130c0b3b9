namespace RegisterVASQLPad.Modules.SQLPad.Dialogs
{
    partial class MoveFieldDataDialog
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
            this.SourceLabel = new System.Windows.Forms.Label();
            this.SourceCB = new System.Windows.Forms.ComboBox();
            this.DestLabel = new System.Windows.Forms.Label();
            this.DestCB = new System.Windows.Forms.ComboBox();
            this.LeaveDataCB = new System.Windows.Forms.CheckBox();
            this.DoneBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // SourceLabel
            // 
            this.SourceLabel.AutoSize = true;
            this.SourceLabel.Location = new System.Drawing.Point(12, 12);
            this.SourceLabel.Name = "SourceLabel";
            this.SourceLabel.Text = "&Flytta data från fältet";
            // 
            // SourceCB
            // 
            this.SourceCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SourceCB.Location = new System.Drawing.Point(15, 30);
            this.SourceCB.Name = "SourceCB";
            this.SourceCB.Size = new System.Drawing.Size(218, 23);
            this.SourceCB.TabIndex = 0;
            // 
            // DestLabel
            // 
            this.DestLabel.AutoSize = true;
            this.DestLabel.Location = new System.Drawing.Point(12, 62);
            this.DestLabel.Name = "DestLabel";
            this.DestLabel.Text = "&till fältet";
            // 
            // DestCB
            // 
            this.DestCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DestCB.Location = new System.Drawing.Point(15, 80);
            this.DestCB.Name = "DestCB";
            this.DestCB.Size = new System.Drawing.Size(218, 23);
            this.DestCB.TabIndex = 1;
            // 
            // LeaveDataCB
            // 
            this.LeaveDataCB.AutoSize = true;
            this.LeaveDataCB.Location = new System.Drawing.Point(15, 112);
            this.LeaveDataCB.Name = "LeaveDataCB";
            this.LeaveDataCB.TabIndex = 2;
            this.LeaveDataCB.Text = "&Lämna kvar data i källfältet";
            // 
            // DoneBtn
            // 
            this.DoneBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DoneBtn.Location = new System.Drawing.Point(77, 145);
            this.DoneBtn.Name = "DoneBtn";
            this.DoneBtn.Size = new System.Drawing.Size(75, 23);
            this.DoneBtn.TabIndex = 3;
            this.DoneBtn.Text = "&Flytta";
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(158, 145);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 4;
            this.CancelBtn.Text = "Avbryt";
            // 
            // MoveFieldDataDialog
            // 
            this.AcceptButton = this.DoneBtn;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(247, 180);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.DoneBtn);
            this.Controls.Add(this.LeaveDataCB);
            this.Controls.Add(this.DestCB);
            this.Controls.Add(this.DestLabel);
            this.Controls.Add(this.SourceCB);
            this.Controls.Add(this.SourceLabel);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MoveFieldDataDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Flytta data mellan fält";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label SourceLabel;
        private System.Windows.Forms.ComboBox SourceCB;
        private System.Windows.Forms.Label DestLabel;
        private System.Windows.Forms.ComboBox DestCB;
        private System.Windows.Forms.CheckBox LeaveDataCB;
        private System.Windows.Forms.Button DoneBtn;
        private System.Windows.Forms.Button CancelBtn;
    }
}
