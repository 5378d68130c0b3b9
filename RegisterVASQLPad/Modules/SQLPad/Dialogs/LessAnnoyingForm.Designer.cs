namespace RegisterVASQLPad.Modules.SQLPad.Dialogs
{
    partial class LessAnnoyingForm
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
            this.ParamsBS = new System.Windows.Forms.BindingSource(this.components);
            this.UpdateExistingCB = new System.Windows.Forms.CheckBox();
            this.AddNewCB = new System.Windows.Forms.CheckBox();
            this.ImportBlanksCB = new System.Windows.Forms.CheckBox();
            this.UpdateEveryColumnCB = new System.Windows.Forms.CheckBox();
            this.RelaxForeignKeysCB = new System.Windows.Forms.CheckBox();
            this.DoneBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ParamsBS)).BeginInit();
            this.SuspendLayout();
            // 
            // UpdateExistingCB
            // 
            this.UpdateExistingCB.AutoSize = true;
            this.UpdateExistingCB.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.ParamsBS, "UpdateExistingRecs", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.UpdateExistingCB.Location = new System.Drawing.Point(15, 12);
            this.UpdateExistingCB.Name = "UpdateExistingCB";
            this.UpdateExistingCB.TabIndex = 0;
            this.UpdateExistingCB.Text = "&Uppdatera befintliga poster";
            // 
            // AddNewCB
            // 
            this.AddNewCB.AutoSize = true;
            this.AddNewCB.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.ParamsBS, "AddNewRecs", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.AddNewCB.Location = new System.Drawing.Point(15, 38);
            this.AddNewCB.Name = "AddNewCB";
            this.AddNewCB.TabIndex = 1;
            this.AddNewCB.Text = "&Lägg till nya poster";
            // 
            // ImportBlanksCB
            // 
            this.ImportBlanksCB.AutoSize = true;
            this.ImportBlanksCB.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.ParamsBS, "ImportBlanks", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ImportBlanksCB.Location = new System.Drawing.Point(15, 64);
            this.ImportBlanksCB.Name = "ImportBlanksCB";
            this.ImportBlanksCB.TabIndex = 2;
            this.ImportBlanksCB.Text = "Importera &tomma celler";
            // 
            // UpdateEveryColumnCB
            // 
            this.UpdateEveryColumnCB.AutoSize = true;
            this.UpdateEveryColumnCB.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.ParamsBS, "UpdateAfterEveryColumn", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.UpdateEveryColumnCB.Location = new System.Drawing.Point(15, 90);
            this.UpdateEveryColumnCB.Name = "UpdateEveryColumnCB";
            this.UpdateEveryColumnCB.TabIndex = 3;
            this.UpdateEveryColumnCB.Text = "&Spara efter varje kolumn (i en transaktion)";
            // 
            // RelaxForeignKeysCB
            // 
            this.RelaxForeignKeysCB.AutoSize = true;
            this.RelaxForeignKeysCB.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.ParamsBS, "RelaxForeignKeys", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.RelaxForeignKeysCB.Location = new System.Drawing.Point(15, 116);
            this.RelaxForeignKeysCB.Name = "RelaxForeignKeysCB";
            this.RelaxForeignKeysCB.TabIndex = 4;
            this.RelaxForeignKeysCB.Text = "Stäng av &kontrollen av främmande nycklar under importen";
            // 
            // DoneBtn
            // 
            this.DoneBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DoneBtn.Location = new System.Drawing.Point(227, 150);
            this.DoneBtn.Name = "DoneBtn";
            this.DoneBtn.Size = new System.Drawing.Size(75, 23);
            this.DoneBtn.TabIndex = 5;
            this.DoneBtn.Text = "&Importera";
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(308, 150);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 6;
            this.CancelBtn.Text = "Avbryt";
            // 
            // LessAnnoyingForm
            // 
            this.AcceptButton = this.DoneBtn;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(395, 185);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.DoneBtn);
            this.Controls.Add(this.RelaxForeignKeysCB);
            this.Controls.Add(this.UpdateEveryColumnCB);
            this.Controls.Add(this.ImportBlanksCB);
            this.Controls.Add(this.AddNewCB);
            this.Controls.Add(this.UpdateExistingCB);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "LessAnnoyingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Importera data till sql-resultatet";
            ((System.ComponentModel.ISupportInitialize)(this.ParamsBS)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.BindingSource ParamsBS;
        private System.Windows.Forms.CheckBox UpdateExistingCB;
        private System.Windows.Forms.CheckBox AddNewCB;
        private System.Windows.Forms.CheckBox ImportBlanksCB;
        private System.Windows.Forms.CheckBox UpdateEveryColumnCB;
        private System.Windows.Forms.CheckBox RelaxForeignKeysCB;
        private System.Windows.Forms.Button DoneBtn;
        private System.Windows.Forms.Button CancelBtn;
    }
}
