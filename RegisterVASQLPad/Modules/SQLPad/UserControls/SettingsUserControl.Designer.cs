namespace RegisterVASQLPad.Modules.SQLPad.UserControls
{
    partial class SettingsUserControl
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
            this.SettingsBS = new System.Windows.Forms.BindingSource(this.components);
            this.OpenExcelAfterExportCB = new System.Windows.Forms.CheckBox();
            this.ExcludeRevColCB = new System.Windows.Forms.CheckBox();
            this.HaltImportOnDataErrorCB = new System.Windows.Forms.CheckBox();
            this.AdjustNegativeStockItemsCB = new System.Windows.Forms.CheckBox();
            this.StockAdjustmentAccountLabel = new System.Windows.Forms.Label();
            this.StockAdjustmentAccountTB = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.SettingsBS)).BeginInit();
            this.SuspendLayout();
            // 
            // OpenExcelAfterExportCB
            // 
            this.OpenExcelAfterExportCB.AutoSize = true;
            this.OpenExcelAfterExportCB.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.SettingsBS, "OpenExcelAfterExport", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.OpenExcelAfterExportCB.Location = new System.Drawing.Point(12, 12);
            this.OpenExcelAfterExportCB.Name = "OpenExcelAfterExportCB";
            this.OpenExcelAfterExportCB.TabIndex = 0;
            this.OpenExcelAfterExportCB.Text = "Öppna filen efter export";
            // 
            // ExcludeRevColCB
            // 
            this.ExcludeRevColCB.AutoSize = true;
            this.ExcludeRevColCB.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.SettingsBS, "Exclude_Rev_Col", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ExcludeRevColCB.Location = new System.Drawing.Point(12, 38);
            this.ExcludeRevColCB.Name = "ExcludeRevColCB";
            this.ExcludeRevColCB.TabIndex = 1;
            this.ExcludeRevColCB.Text = "Visa inte kolumnen Rev i resultatet";
            // 
            // HaltImportOnDataErrorCB
            // 
            this.HaltImportOnDataErrorCB.AutoSize = true;
            this.HaltImportOnDataErrorCB.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.SettingsBS, "HaltImportOnDataError", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.HaltImportOnDataErrorCB.Location = new System.Drawing.Point(12, 64);
            this.HaltImportOnDataErrorCB.Name = "HaltImportOnDataErrorCB";
            this.HaltImportOnDataErrorCB.TabIndex = 2;
            this.HaltImportOnDataErrorCB.Text = "Avbryt importen vid felaktiga data";
            // 
            // AdjustNegativeStockItemsCB
            // 
            this.AdjustNegativeStockItemsCB.AutoSize = true;
            this.AdjustNegativeStockItemsCB.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.SettingsBS, "AdjustNegativeStockItems", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.AdjustNegativeStockItemsCB.Location = new System.Drawing.Point(12, 90);
            this.AdjustNegativeStockItemsCB.Name = "AdjustNegativeStockItemsCB";
            this.AdjustNegativeStockItemsCB.TabIndex = 3;
            this.AdjustNegativeStockItemsCB.Text = "Lagerjustering: gör utleveranser för negativa saldon";
            // 
            // StockAdjustmentAccountLabel
            // 
            this.StockAdjustmentAccountLabel.AutoSize = true;
            this.StockAdjustmentAccountLabel.Location = new System.Drawing.Point(9, 120);
            this.StockAdjustmentAccountLabel.Name = "StockAdjustmentAccountLabel";
            this.StockAdjustmentAccountLabel.Text = "Lagerjustering: konto för artiklar utan kontering";
            // 
            // StockAdjustmentAccountTB
            // 
            this.StockAdjustmentAccountTB.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.SettingsBS, "StockAdjustmentAccount", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.StockAdjustmentAccountTB.Location = new System.Drawing.Point(12, 138);
            this.StockAdjustmentAccountTB.Name = "StockAdjustmentAccountTB";
            this.StockAdjustmentAccountTB.Size = new System.Drawing.Size(100, 20);
            this.StockAdjustmentAccountTB.TabIndex = 4;
            // 
            // SettingsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.StockAdjustmentAccountTB);
            this.Controls.Add(this.StockAdjustmentAccountLabel);
            this.Controls.Add(this.AdjustNegativeStockItemsCB);
            this.Controls.Add(this.HaltImportOnDataErrorCB);
            this.Controls.Add(this.ExcludeRevColCB);
            this.Controls.Add(this.OpenExcelAfterExportCB);
            this.Name = "SettingsUserControl";
            this.Size = new System.Drawing.Size(374, 237);
            this.Load += new System.EventHandler(this.SettingsUserControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.SettingsBS)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.BindingSource SettingsBS;
        private System.Windows.Forms.CheckBox OpenExcelAfterExportCB;
        private System.Windows.Forms.CheckBox ExcludeRevColCB;
        private System.Windows.Forms.CheckBox HaltImportOnDataErrorCB;
        private System.Windows.Forms.CheckBox AdjustNegativeStockItemsCB;
        private System.Windows.Forms.Label StockAdjustmentAccountLabel;
        private System.Windows.Forms.TextBox StockAdjustmentAccountTB;
    }
}
