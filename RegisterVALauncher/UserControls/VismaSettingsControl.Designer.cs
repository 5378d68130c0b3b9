namespace RegisterVALauncher.UserControls
{
    partial class VismaSettingsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AdminSettingsGB = new System.Windows.Forms.GroupBox();
            this.TBCompanyName = new System.Windows.Forms.TextBox();
            this.CompanyFolderLabel = new System.Windows.Forms.Label();
            this.TBCompanyPath = new System.Windows.Forms.TextBox();
            this.TBPassword = new System.Windows.Forms.TextBox();
            this.TBUsername = new System.Windows.Forms.TextBox();
            this.AdkPwLabel = new System.Windows.Forms.Label();
            this.AdkUserLabel = new System.Windows.Forms.Label();
            this.bindingsource = new System.Windows.Forms.BindingSource(this.components);
            this.CommonFilesLabel = new System.Windows.Forms.Label();
            this.SelectCommonPathBtn = new System.Windows.Forms.Button();
            this.TBCommonFiles = new System.Windows.Forms.TextBox();
            this.btnInstallIntegrationMenu = new System.Windows.Forms.Button();
            this.btnTestConnection = new System.Windows.Forms.Button();
            this.TBIntegrationPath = new System.Windows.Forms.TextBox();
            this.AdkPathLabel = new System.Windows.Forms.Label();
            this.btnSelectAdkDLLPath = new System.Windows.Forms.Button();
            this.btnSelectVismaPath = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.SqlGB = new System.Windows.Forms.GroupBox();
            this.tbSQLResult = new System.Windows.Forms.TextBox();
            this.buttonTESTSQL = new System.Windows.Forms.Button();
            this.SqlAuthModeLabel = new System.Windows.Forms.Label();
            this.CBSQLAuthMode = new System.Windows.Forms.ComboBox();
            this.TBSQLPassword = new System.Windows.Forms.TextBox();
            this.TBSQLUsername = new System.Windows.Forms.TextBox();
            this.SqlPwLabel = new System.Windows.Forms.Label();
            this.SqlUserLabel = new System.Windows.Forms.Label();
            this.AdminSettingsGB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingsource)).BeginInit();
            this.SqlGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // AdminSettingsGB
            // 
            this.AdminSettingsGB.Controls.Add(this.CompanyFolderLabel);
            this.AdminSettingsGB.Controls.Add(this.TBCompanyPath);
            this.AdminSettingsGB.Controls.Add(this.btnSelectVismaPath);
            this.AdminSettingsGB.Controls.Add(this.AdkUserLabel);
            this.AdminSettingsGB.Controls.Add(this.TBUsername);
            this.AdminSettingsGB.Controls.Add(this.AdkPwLabel);
            this.AdminSettingsGB.Controls.Add(this.TBPassword);
            this.AdminSettingsGB.Controls.Add(this.btnTestConnection);
            this.AdminSettingsGB.Controls.Add(this.TBCompanyName);
            this.AdminSettingsGB.Controls.Add(this.CommonFilesLabel);
            this.AdminSettingsGB.Controls.Add(this.TBCommonFiles);
            this.AdminSettingsGB.Controls.Add(this.SelectCommonPathBtn);
            this.AdminSettingsGB.Controls.Add(this.btnInstallIntegrationMenu);
            this.AdminSettingsGB.Controls.Add(this.AdkPathLabel);
            this.AdminSettingsGB.Controls.Add(this.TBIntegrationPath);
            this.AdminSettingsGB.Controls.Add(this.btnSelectAdkDLLPath);
            this.AdminSettingsGB.Location = new System.Drawing.Point(3, 3);
            this.AdminSettingsGB.Name = "AdminSettingsGB";
            this.AdminSettingsGB.Size = new System.Drawing.Size(404, 407);
            this.AdminSettingsGB.TabIndex = 3;
            this.AdminSettingsGB.TabStop = false;
            this.AdminSettingsGB.Text = "Visma Administration";
            // 
            // TBCompanyName
            // 
            this.TBCompanyName.Location = new System.Drawing.Point(22, 115);
            this.TBCompanyName.Name = "TBCompanyName";
            this.TBCompanyName.Size = new System.Drawing.Size(267, 20);
            this.TBCompanyName.TabIndex = 8;
            // 
            // TBPassword
            // 
            this.TBPassword.Location = new System.Drawing.Point(86, 89);
            this.TBPassword.Name = "TBPassword";
            this.TBPassword.PasswordChar = '*';
            this.TBPassword.Size = new System.Drawing.Size(203, 20);
            this.TBPassword.TabIndex = 6;
            // 
            // TBUsername
            // 
            this.TBUsername.Location = new System.Drawing.Point(86, 67);
            this.TBUsername.Name = "TBUsername";
            this.TBUsername.Size = new System.Drawing.Size(203, 20);
            this.TBUsername.TabIndex = 4;
            // 
            // AdkPwLabel
            // 
            this.AdkPwLabel.AutoSize = true;
            this.AdkPwLabel.Location = new System.Drawing.Point(22, 92);
            this.AdkPwLabel.Name = "AdkPwLabel";
            this.AdkPwLabel.Size = new System.Drawing.Size(51, 13);
            this.AdkPwLabel.TabIndex = 5;
            this.AdkPwLabel.Text = "Lösenord";
            // 
            // AdkUserLabel
            // 
            this.AdkUserLabel.AutoSize = true;
            this.AdkUserLabel.Location = new System.Drawing.Point(22, 70);
            this.AdkUserLabel.Name = "AdkUserLabel";
            this.AdkUserLabel.Size = new System.Drawing.Size(59, 13);
            this.AdkUserLabel.TabIndex = 3;
            this.AdkUserLabel.Text = "Användare";
            // 
            // TBCompanyPath
            // 
            this.TBCompanyPath.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingsource, "CompanyPath", true));
            this.TBCompanyPath.Location = new System.Drawing.Point(22, 41);
            this.TBCompanyPath.Name = "TBCompanyPath";
            this.TBCompanyPath.Size = new System.Drawing.Size(365, 20);
            this.TBCompanyPath.TabIndex = 1;
            // 
            // bindingsource
            // 
            this.bindingsource.DataSource = typeof(RegisterVACommon.DataTypes.StdAppSettings);
            // 
            // CommonFilesLabel
            // 
            this.CommonFilesLabel.AutoSize = true;
            this.CommonFilesLabel.Location = new System.Drawing.Point(22, 193);
            this.CommonFilesLabel.Name = "CommonFilesLabel";
            this.CommonFilesLabel.Size = new System.Drawing.Size(239, 13);
            this.CommonFilesLabel.TabIndex = 10;
            this.CommonFilesLabel.Text = "Visma Administrations mapp för gemensamma filer";
            // 
            // SelectCommonPathBtn
            // 
            this.SelectCommonPathBtn.BackColor = System.Drawing.SystemColors.Control;
            this.SelectCommonPathBtn.Location = new System.Drawing.Point(295, 235);
            this.SelectCommonPathBtn.Name = "SelectCommonPathBtn";
            this.SelectCommonPathBtn.Size = new System.Drawing.Size(92, 42);
            this.SelectCommonPathBtn.TabIndex = 12;
            this.SelectCommonPathBtn.Text = "Bl&äddra";
            this.SelectCommonPathBtn.UseVisualStyleBackColor = false;
            this.SelectCommonPathBtn.Click += new System.EventHandler(this.Button1_Click);
            // 
            // TBCommonFiles
            // 
            this.TBCommonFiles.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingsource, "CommonFiles", true));
            this.TBCommonFiles.Location = new System.Drawing.Point(22, 209);
            this.TBCommonFiles.Name = "TBCommonFiles";
            this.TBCommonFiles.Size = new System.Drawing.Size(365, 20);
            this.TBCommonFiles.TabIndex = 11;
            // 
            // btnInstallIntegrationMenu
            // 
            this.btnInstallIntegrationMenu.Location = new System.Drawing.Point(22, 347);
            this.btnInstallIntegrationMenu.Name = "btnInstallIntegrationMenu";
            this.btnInstallIntegrationMenu.Size = new System.Drawing.Size(144, 42);
            this.btnInstallIntegrationMenu.TabIndex = 16;
            this.btnInstallIntegrationMenu.Text = "Installera integrationsmeny";
            this.btnInstallIntegrationMenu.UseVisualStyleBackColor = true;
            this.btnInstallIntegrationMenu.Visible = false;
            this.btnInstallIntegrationMenu.Click += new System.EventHandler(this.BtnInstallIntegrationMenu_Click);
            // 
            // btnTestConnection
            // 
            this.btnTestConnection.Location = new System.Drawing.Point(295, 115);
            this.btnTestConnection.Name = "btnTestConnection";
            this.btnTestConnection.Size = new System.Drawing.Size(92, 42);
            this.btnTestConnection.TabIndex = 7;
            this.btnTestConnection.Text = "Hämta namn\r\npå företag";
            this.btnTestConnection.UseVisualStyleBackColor = true;
            this.btnTestConnection.Click += new System.EventHandler(this.BtnTestConnection_Click);
            // 
            // TBIntegrationPath
            // 
            this.TBIntegrationPath.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingsource, "ProgramPath", true));
            this.TBIntegrationPath.Location = new System.Drawing.Point(22, 288);
            this.TBIntegrationPath.Name = "TBIntegrationPath";
            this.TBIntegrationPath.Size = new System.Drawing.Size(365, 20);
            this.TBIntegrationPath.TabIndex = 14;
            // 
            // AdkPathLabel
            // 
            this.AdkPathLabel.AutoSize = true;
            this.AdkPathLabel.Location = new System.Drawing.Point(22, 270);
            this.AdkPathLabel.Name = "AdkPathLabel";
            this.AdkPathLabel.Size = new System.Drawing.Size(240, 13);
            this.AdkPathLabel.TabIndex = 13;
            this.AdkPathLabel.Text = "Visma Integration - Används om Integration strular";
            // 
            // btnSelectAdkDLLPath
            // 
            this.btnSelectAdkDLLPath.BackColor = System.Drawing.SystemColors.Control;
            this.btnSelectAdkDLLPath.Location = new System.Drawing.Point(295, 312);
            this.btnSelectAdkDLLPath.Name = "btnSelectAdkDLLPath";
            this.btnSelectAdkDLLPath.Size = new System.Drawing.Size(92, 42);
            this.btnSelectAdkDLLPath.TabIndex = 15;
            this.btnSelectAdkDLLPath.Text = "Bl&äddra";
            this.btnSelectAdkDLLPath.UseVisualStyleBackColor = false;
            this.btnSelectAdkDLLPath.Click += new System.EventHandler(this.BtnSelectAdkDLLPath_Click);
            // 
            // CompanyFolderLabel
            // 
            this.CompanyFolderLabel.AutoSize = true;
            this.CompanyFolderLabel.Location = new System.Drawing.Point(22, 25);
            this.CompanyFolderLabel.Name = "CompanyFolderLabel";
            this.CompanyFolderLabel.Size = new System.Drawing.Size(179, 13);
            this.CompanyFolderLabel.TabIndex = 0;
            this.CompanyFolderLabel.Text = "Visma Administration - Företagsmapp";
            // 
            // btnSelectVismaPath
            // 
            this.btnSelectVismaPath.BackColor = System.Drawing.SystemColors.Control;
            this.btnSelectVismaPath.Location = new System.Drawing.Point(295, 67);
            this.btnSelectVismaPath.Name = "btnSelectVismaPath";
            this.btnSelectVismaPath.Size = new System.Drawing.Size(92, 42);
            this.btnSelectVismaPath.TabIndex = 2;
            this.btnSelectVismaPath.Text = "Bl&äddra";
            this.btnSelectVismaPath.UseVisualStyleBackColor = false;
            this.btnSelectVismaPath.Click += new System.EventHandler(this.BtnSelectVismaPath_Click);
            // 
            // SqlGB
            // 
            this.SqlGB.Controls.Add(this.tbSQLResult);
            this.SqlGB.Controls.Add(this.buttonTESTSQL);
            this.SqlGB.Controls.Add(this.SqlAuthModeLabel);
            this.SqlGB.Controls.Add(this.CBSQLAuthMode);
            this.SqlGB.Controls.Add(this.TBSQLPassword);
            this.SqlGB.Controls.Add(this.TBSQLUsername);
            this.SqlGB.Controls.Add(this.SqlPwLabel);
            this.SqlGB.Controls.Add(this.SqlUserLabel);
            this.SqlGB.Location = new System.Drawing.Point(3, 416);
            this.SqlGB.Name = "SqlGB";
            this.SqlGB.Size = new System.Drawing.Size(404, 146);
            this.SqlGB.TabIndex = 20;
            this.SqlGB.TabStop = false;
            this.SqlGB.Text = "SQL";
            // 
            // tbSQLResult
            // 
            this.tbSQLResult.Location = new System.Drawing.Point(16, 92);
            this.tbSQLResult.Name = "tbSQLResult";
            this.tbSQLResult.Size = new System.Drawing.Size(265, 20);
            this.tbSQLResult.TabIndex = 28;
            // 
            // buttonTESTSQL
            // 
            this.buttonTESTSQL.Location = new System.Drawing.Point(297, 14);
            this.buttonTESTSQL.Name = "buttonTESTSQL";
            this.buttonTESTSQL.Size = new System.Drawing.Size(92, 42);
            this.buttonTESTSQL.TabIndex = 27;
            this.buttonTESTSQL.Text = "Hämta namn\r\npå företag";
            this.buttonTESTSQL.UseVisualStyleBackColor = true;
            this.buttonTESTSQL.Click += new System.EventHandler(this.ButtonTESTSQL_Click);
            // 
            // SqlAuthModeLabel
            // 
            this.SqlAuthModeLabel.AutoSize = true;
            this.SqlAuthModeLabel.Location = new System.Drawing.Point(19, 16);
            this.SqlAuthModeLabel.Name = "SqlAuthModeLabel";
            this.SqlAuthModeLabel.Size = new System.Drawing.Size(68, 13);
            this.SqlAuthModeLabel.TabIndex = 21;
            this.SqlAuthModeLabel.Text = "Autentisering";
            // 
            // CBSQLAuthMode
            // 
            this.CBSQLAuthMode.FormattingEnabled = true;
            this.CBSQLAuthMode.Location = new System.Drawing.Point(99, 13);
            this.CBSQLAuthMode.Name = "CBSQLAuthMode";
            this.CBSQLAuthMode.Size = new System.Drawing.Size(182, 21);
            this.CBSQLAuthMode.TabIndex = 22;
            // 
            // TBSQLPassword
            // 
            this.TBSQLPassword.Location = new System.Drawing.Point(99, 66);
            this.TBSQLPassword.Name = "TBSQLPassword";
            this.TBSQLPassword.PasswordChar = '*';
            this.TBSQLPassword.Size = new System.Drawing.Size(182, 20);
            this.TBSQLPassword.TabIndex = 26;
            // 
            // TBSQLUsername
            // 
            this.TBSQLUsername.Location = new System.Drawing.Point(99, 40);
            this.TBSQLUsername.Name = "TBSQLUsername";
            this.TBSQLUsername.Size = new System.Drawing.Size(182, 20);
            this.TBSQLUsername.TabIndex = 24;
            // 
            // SqlPwLabel
            // 
            this.SqlPwLabel.AutoSize = true;
            this.SqlPwLabel.Location = new System.Drawing.Point(27, 69);
            this.SqlPwLabel.Name = "SqlPwLabel";
            this.SqlPwLabel.Size = new System.Drawing.Size(51, 13);
            this.SqlPwLabel.TabIndex = 25;
            this.SqlPwLabel.Text = "Lösenord";
            // 
            // SqlUserLabel
            // 
            this.SqlUserLabel.AutoSize = true;
            this.SqlUserLabel.Location = new System.Drawing.Point(19, 43);
            this.SqlUserLabel.Name = "SqlUserLabel";
            this.SqlUserLabel.Size = new System.Drawing.Size(59, 13);
            this.SqlUserLabel.TabIndex = 23;
            this.SqlUserLabel.Text = "Användare";
            // 
            // VismaSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMargin = new System.Drawing.Size(0, 60);
            this.Controls.Add(this.SqlGB);
            this.Controls.Add(this.AdminSettingsGB);
            this.Name = "VismaSettingsControl";
            this.Size = new System.Drawing.Size(431, 572);
            this.Load += new System.EventHandler(this.VismaSettingsControl_Load);
            this.AdminSettingsGB.ResumeLayout(false);
            this.AdminSettingsGB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingsource)).EndInit();
            this.SqlGB.ResumeLayout(false);
            this.SqlGB.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox AdminSettingsGB;
        private System.Windows.Forms.Label CommonFilesLabel;
        private System.Windows.Forms.Button SelectCommonPathBtn;
        private System.Windows.Forms.TextBox TBCommonFiles;
        private System.Windows.Forms.Button btnInstallIntegrationMenu;
        private System.Windows.Forms.Button btnTestConnection;
        private System.Windows.Forms.TextBox TBIntegrationPath;
        private System.Windows.Forms.Label AdkPathLabel;
        private System.Windows.Forms.Button btnSelectAdkDLLPath;
        private System.Windows.Forms.Label CompanyFolderLabel;
        private System.Windows.Forms.Button btnSelectVismaPath;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        public System.Windows.Forms.BindingSource bindingsource;
        private System.Windows.Forms.TextBox TBCompanyPath;
        private System.Windows.Forms.TextBox TBPassword;
        private System.Windows.Forms.TextBox TBUsername;
        private System.Windows.Forms.Label AdkPwLabel;
        private System.Windows.Forms.Label AdkUserLabel;
        private System.Windows.Forms.TextBox TBCompanyName;
        private System.Windows.Forms.GroupBox SqlGB;
        private System.Windows.Forms.TextBox tbSQLResult;
        private System.Windows.Forms.Button buttonTESTSQL;
        private System.Windows.Forms.Label SqlAuthModeLabel;
        private System.Windows.Forms.ComboBox CBSQLAuthMode;
        private System.Windows.Forms.TextBox TBSQLPassword;
        private System.Windows.Forms.TextBox TBSQLUsername;
        private System.Windows.Forms.Label SqlPwLabel;
        private System.Windows.Forms.Label SqlUserLabel;
    }
}
