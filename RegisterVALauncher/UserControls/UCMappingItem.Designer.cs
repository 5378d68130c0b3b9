namespace RegisterVALauncher.UserControls
{
    partial class UCMappingItem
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCMappingItem));
            this.btnDelete = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.excelcombo = new System.Windows.Forms.ComboBox();
            this.val3 = new System.Windows.Forms.ComboBox();
            this.val2 = new System.Windows.Forms.ComboBox();
            this.val1 = new System.Windows.Forms.ComboBox();
            this.bs = new System.Windows.Forms.BindingSource(this.components);
            this.val4 = new System.Windows.Forms.ComboBox();
            this.tbSheet = new System.Windows.Forms.TextBox();
            this.tbColName = new System.Windows.Forms.TextBox();
            this.tbHardCodedValue = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbSelected = new System.Windows.Forms.CheckBox();
            this.labelRownumber = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bs)).BeginInit();
            this.SuspendLayout();
            // 
            // btnDelete
            // 
            this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
            this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDelete.Location = new System.Drawing.Point(1080, 6);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Padding = new System.Windows.Forms.Padding(1);
            this.btnDelete.Size = new System.Drawing.Size(109, 21);
            this.btnDelete.TabIndex = 8;
            this.btnDelete.Text = "Ta bort";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(644, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(19, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "=>";
            // 
            // excelcombo
            // 
            this.excelcombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.excelcombo.FormattingEnabled = true;
            this.excelcombo.Location = new System.Drawing.Point(881, 6);
            this.excelcombo.Name = "excelcombo";
            this.excelcombo.Size = new System.Drawing.Size(87, 21);
            this.excelcombo.TabIndex = 3;
            // 
            // val3
            // 
            this.val3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.val3.FormattingEnabled = true;
            this.val3.Location = new System.Drawing.Point(348, 7);
            this.val3.Name = "val3";
            this.val3.Size = new System.Drawing.Size(142, 21);
            this.val3.TabIndex = 4;
            // 
            // val2
            // 
            this.val2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.val2.FormattingEnabled = true;
            this.val2.Location = new System.Drawing.Point(200, 7);
            this.val2.Name = "val2";
            this.val2.Size = new System.Drawing.Size(142, 21);
            this.val2.TabIndex = 5;
            // 
            // val1
            // 
            this.val1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.val1.FormattingEnabled = true;
            this.val1.Location = new System.Drawing.Point(52, 7);
            this.val1.Name = "val1";
            this.val1.Size = new System.Drawing.Size(142, 21);
            this.val1.TabIndex = 6;
            // 
            // val4
            // 
            this.val4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.val4.FormattingEnabled = true;
            this.val4.Location = new System.Drawing.Point(496, 7);
            this.val4.Name = "val4";
            this.val4.Size = new System.Drawing.Size(142, 21);
            this.val4.TabIndex = 4;
            // 
            // tbSheet
            // 
            this.tbSheet.Location = new System.Drawing.Point(669, 7);
            this.tbSheet.Name = "tbSheet";
            this.tbSheet.Size = new System.Drawing.Size(100, 20);
            this.tbSheet.TabIndex = 9;
            // 
            // tbColName
            // 
            this.tbColName.Location = new System.Drawing.Point(775, 7);
            this.tbColName.Name = "tbColName";
            this.tbColName.Size = new System.Drawing.Size(100, 20);
            this.tbColName.TabIndex = 10;
            // 
            // tbHardCodedValue
            // 
            this.tbHardCodedValue.Location = new System.Drawing.Point(974, 7);
            this.tbHardCodedValue.Name = "tbHardCodedValue";
            this.tbHardCodedValue.Size = new System.Drawing.Size(100, 20);
            this.tbHardCodedValue.TabIndex = 11;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Info;
            this.panel1.Location = new System.Drawing.Point(49, 35);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1137, 31);
            this.panel1.TabIndex = 12;
            this.panel1.Visible = false;
            // 
            // cbSelected
            // 
            this.cbSelected.AutoSize = true;
            this.cbSelected.Location = new System.Drawing.Point(28, 9);
            this.cbSelected.Name = "cbSelected";
            this.cbSelected.Size = new System.Drawing.Size(15, 14);
            this.cbSelected.TabIndex = 13;
            this.cbSelected.UseVisualStyleBackColor = true;
            // 
            // labelRownumber
            // 
            this.labelRownumber.AutoSize = true;
            this.labelRownumber.Font = new System.Drawing.Font("Segoe UI", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRownumber.Location = new System.Drawing.Point(4, 10);
            this.labelRownumber.Name = "label2";
            this.labelRownumber.Size = new System.Drawing.Size(18, 12);
            this.labelRownumber.TabIndex = 14;
            this.labelRownumber.Text = "#-1";
            // 
            // UCMappingItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelRownumber);
            this.Controls.Add(this.cbSelected);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tbHardCodedValue);
            this.Controls.Add(this.tbColName);
            this.Controls.Add(this.tbSheet);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.excelcombo);
            this.Controls.Add(this.val4);
            this.Controls.Add(this.val3);
            this.Controls.Add(this.val2);
            this.Controls.Add(this.val1);
            this.DoubleBuffered = true;
            this.Name = "UCMappingItem";
            this.Size = new System.Drawing.Size(1201, 33);
            this.Load += new System.EventHandler(this.UCMappingItem_Load);
            ((System.ComponentModel.ISupportInitialize)(this.bs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox excelcombo;
        private System.Windows.Forms.ComboBox val3;
        private System.Windows.Forms.ComboBox val2;
        private System.Windows.Forms.ComboBox val1;
        private System.Windows.Forms.BindingSource bs;
        private System.Windows.Forms.ComboBox val4;
        private System.Windows.Forms.TextBox tbSheet;
        private System.Windows.Forms.TextBox tbColName;
        private System.Windows.Forms.TextBox tbHardCodedValue;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox cbSelected;
        private System.Windows.Forms.Label labelRownumber;
    }
}
