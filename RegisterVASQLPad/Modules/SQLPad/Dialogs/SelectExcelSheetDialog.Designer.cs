namespace RegisterVASQLPad.Modules.SQLPad.Dialogs
{
    partial class SelectExcelSheetDialog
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
            this.components = new System.ComponentModel.Container();
            this.SheetListLabel = new System.Windows.Forms.Label();
            this.SheetsLB = new System.Windows.Forms.ListBox();
            this.DoneBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.SheetsBS = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.SheetsBS)).BeginInit();
            this.SuspendLayout();
            // 
            // SheetListLabel
            // 
            this.SheetListLabel.AutoSize = true;
            this.SheetListLabel.Location = new System.Drawing.Point(12, 12);
            this.SheetListLabel.Name = "SheetListLabel";
            this.SheetListLabel.Size = new System.Drawing.Size(95, 15);
            this.SheetListLabel.TabIndex = 0;
            this.SheetListLabel.Text = "&Tillgängliga blad";
            // 
            // SheetsLB
            // 
            this.SheetsLB.FormattingEnabled = true;
            this.SheetsLB.ItemHeight = 15;
            this.SheetsLB.Location = new System.Drawing.Point(15, 30);
            this.SheetsLB.Name = "SheetsLB";
            this.SheetsLB.Size = new System.Drawing.Size(218, 169);
            this.SheetsLB.TabIndex = 1;
            // 
            // DoneBtn
            // 
            this.DoneBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DoneBtn.Location = new System.Drawing.Point(77, 205);
            this.DoneBtn.Name = "DoneBtn";
            this.DoneBtn.Size = new System.Drawing.Size(75, 23);
            this.DoneBtn.TabIndex = 2;
            this.DoneBtn.Text = "&Välj";
            this.DoneBtn.UseVisualStyleBackColor = true;
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(158, 205);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 3;
            this.CancelBtn.Text = "Avbryt";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // SelectExcelSheetDialog
            // 
            this.AcceptButton = this.DoneBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(247, 236);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.DoneBtn);
            this.Controls.Add(this.SheetsLB);
            this.Controls.Add(this.SheetListLabel);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SelectExcelSheetDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Välj blad";
            this.Load += new System.EventHandler(this.SelectExcelSheetDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.SheetsBS)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label SheetListLabel;
        private System.Windows.Forms.ListBox SheetsLB;
        private System.Windows.Forms.Button DoneBtn;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.BindingSource SheetsBS;
    }
}
