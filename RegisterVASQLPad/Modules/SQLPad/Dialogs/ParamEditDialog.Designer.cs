namespace RegisterVASQLPad.Modules.SQLPad.Dialogs
{
    partial class ParamEditDialog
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
            this.ParamsLB = new System.Windows.Forms.ListBox();
            this.ValueLabel = new System.Windows.Forms.Label();
            this.ValueTB = new System.Windows.Forms.TextBox();
            this.TypeGB = new RegisterVASQLPad.Modules.SQLPad.Models.DataTypeRadioGroupBox();
            this.TextRB = new System.Windows.Forms.RadioButton();
            this.IntRB = new System.Windows.Forms.RadioButton();
            this.DecimalRB = new System.Windows.Forms.RadioButton();
            this.DateRB = new System.Windows.Forms.RadioButton();
            this.DoneBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ParamsBS)).BeginInit();
            this.TypeGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // ParamsLB
            // 
            this.ParamsLB.DataSource = this.ParamsBS;
            this.ParamsLB.DisplayMember = "ParamName";
            this.ParamsLB.Location = new System.Drawing.Point(12, 12);
            this.ParamsLB.Name = "ParamsLB";
            this.ParamsLB.Size = new System.Drawing.Size(150, 184);
            this.ParamsLB.TabIndex = 0;
            // 
            // ValueLabel
            // 
            this.ValueLabel.AutoSize = true;
            this.ValueLabel.Location = new System.Drawing.Point(175, 12);
            this.ValueLabel.Name = "ValueLabel";
            this.ValueLabel.Text = "&Värde";
            // 
            // ValueTB
            // 
            this.ValueTB.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.ParamsBS, "ParamValue", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ValueTB.Location = new System.Drawing.Point(178, 30);
            this.ValueTB.Name = "ValueTB";
            this.ValueTB.Size = new System.Drawing.Size(200, 23);
            this.ValueTB.TabIndex = 1;
            // 
            // TypeGB (the radio buttons' Tag is the DbType as an int)
            // 
            this.TypeGB.Controls.Add(this.TextRB);
            this.TypeGB.Controls.Add(this.IntRB);
            this.TypeGB.Controls.Add(this.DecimalRB);
            this.TypeGB.Controls.Add(this.DateRB);
            this.TypeGB.DataBindings.Add(new System.Windows.Forms.Binding("SelectedDataType", this.ParamsBS, "DataType", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.TypeGB.Location = new System.Drawing.Point(178, 62);
            this.TypeGB.Name = "TypeGB";
            this.TypeGB.Size = new System.Drawing.Size(200, 134);
            this.TypeGB.TabIndex = 2;
            this.TypeGB.Text = "Datatyp";
            this.TextRB.Location = new System.Drawing.Point(12, 22);
            this.TextRB.Tag = "16";
            this.TextRB.Text = "Text";
            this.IntRB.Location = new System.Drawing.Point(12, 48);
            this.IntRB.Tag = "11";
            this.IntRB.Text = "Heltal";
            this.DecimalRB.Location = new System.Drawing.Point(12, 74);
            this.DecimalRB.Tag = "8";
            this.DecimalRB.Text = "Decimaltal";
            this.DateRB.Location = new System.Drawing.Point(12, 100);
            this.DateRB.Tag = "6";
            this.DateRB.Text = "Datum";
            // 
            // DoneBtn
            // 
            this.DoneBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DoneBtn.Location = new System.Drawing.Point(222, 205);
            this.DoneBtn.Name = "DoneBtn";
            this.DoneBtn.Size = new System.Drawing.Size(75, 23);
            this.DoneBtn.TabIndex = 3;
            this.DoneBtn.Text = "&Kör";
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(303, 205);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 4;
            this.CancelBtn.Text = "Avbryt";
            // 
            // ParamEditDialog
            // 
            this.AcceptButton = this.DoneBtn;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(390, 236);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.DoneBtn);
            this.Controls.Add(this.TypeGB);
            this.Controls.Add(this.ValueTB);
            this.Controls.Add(this.ValueLabel);
            this.Controls.Add(this.ParamsLB);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ParamEditDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Parametrar";
            ((System.ComponentModel.ISupportInitialize)(this.ParamsBS)).EndInit();
            this.TypeGB.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.BindingSource ParamsBS;
        private System.Windows.Forms.ListBox ParamsLB;
        private System.Windows.Forms.Label ValueLabel;
        private System.Windows.Forms.TextBox ValueTB;
        private RegisterVASQLPad.Modules.SQLPad.Models.DataTypeRadioGroupBox TypeGB;
        private System.Windows.Forms.RadioButton TextRB;
        private System.Windows.Forms.RadioButton IntRB;
        private System.Windows.Forms.RadioButton DecimalRB;
        private System.Windows.Forms.RadioButton DateRB;
        private System.Windows.Forms.Button DoneBtn;
        private System.Windows.Forms.Button CancelBtn;
    }
}
