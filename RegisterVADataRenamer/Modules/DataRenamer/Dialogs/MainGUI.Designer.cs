namespace RegisterVADataRenamer.Modules.DataRenamer.Dialogs
{
    partial class MainGUI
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
            this.ModuleMenu = new System.Windows.Forms.MenuStrip();
            this.actionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.prepareArtNoRenameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.prepareCustomerNumberRenamingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.prepareSupplierRenamingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.loadRenameDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.utförÖversättningToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.findfieldsInDbToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchForValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TableColTreeLabel = new System.Windows.Forms.Label();
            this.TableColTreeView = new System.Windows.Forms.TreeView();
            this.OpenTranslationsDialog = new System.Windows.Forms.OpenFileDialog();
            this.RenameItemsBS = new System.Windows.Forms.BindingSource(this.components);
            this.RenameItemsLabel = new System.Windows.Forms.Label();
            this.RenameItemsLB = new System.Windows.Forms.ListBox();
            this.InfoLabel = new System.Windows.Forms.Label();
            this.InfoTB = new System.Windows.Forms.TextBox();
            this.ModuleMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RenameItemsBS)).BeginInit();
            this.SuspendLayout();
            // 
            // ModuleMenu
            // 
            this.ModuleMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.actionsToolStripMenuItem});
            this.ModuleMenu.Location = new System.Drawing.Point(0, 0);
            this.ModuleMenu.Name = "ModuleMenu";
            this.ModuleMenu.Padding = new System.Windows.Forms.Padding(7, 2, 0, 2);
            this.ModuleMenu.Size = new System.Drawing.Size(618, 24);
            this.ModuleMenu.TabIndex = 0;
            this.ModuleMenu.Text = "menuStrip1";
            // 
            // actionsToolStripMenuItem
            // 
            this.actionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.prepareArtNoRenameToolStripMenuItem,
            this.prepareCustomerNumberRenamingToolStripMenuItem,
            this.prepareSupplierRenamingToolStripMenuItem,
            this.toolStripSeparator1,
            this.loadRenameDataToolStripMenuItem,
            this.utförÖversättningToolStripMenuItem,
            this.toolStripSeparator2,
            this.findfieldsInDbToolStripMenuItem,
            this.searchForValueToolStripMenuItem});
            this.actionsToolStripMenuItem.Name = "actionsToolStripMenuItem";
            this.actionsToolStripMenuItem.Size = new System.Drawing.Size(65, 20);
            this.actionsToolStripMenuItem.Text = "&Åtgärder";
            // 
            // prepareArtNoRenameToolStripMenuItem
            // 
            this.prepareArtNoRenameToolStripMenuItem.Name = "prepareArtNoRenameToolStripMenuItem";
            this.prepareArtNoRenameToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.prepareArtNoRenameToolStripMenuItem.Text = "Förbered översättning av artikelnummer";
            this.prepareArtNoRenameToolStripMenuItem.Click += new System.EventHandler(this.prepareArtNoRenameToolStripMenuItem_Click);
            // 
            // prepareCustomerNumberRenamingToolStripMenuItem
            // 
            this.prepareCustomerNumberRenamingToolStripMenuItem.Name = "prepareCustomerNumberRenamingToolStripMenuItem";
            this.prepareCustomerNumberRenamingToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.prepareCustomerNumberRenamingToolStripMenuItem.Text = "Förbered översättning av kundnummer";
            this.prepareCustomerNumberRenamingToolStripMenuItem.Click += new System.EventHandler(this.prepareCustomerNumberRenamingToolStripMenuItem_Click);
            // 
            // prepareSupplierRenamingToolStripMenuItem
            // 
            this.prepareSupplierRenamingToolStripMenuItem.Name = "prepareSupplierRenamingToolStripMenuItem";
            this.prepareSupplierRenamingToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.prepareSupplierRenamingToolStripMenuItem.Text = "Förbered översättning av leverantörsnummer";
            this.prepareSupplierRenamingToolStripMenuItem.Click += new System.EventHandler(this.prepareSupplierRenamingToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(309, 6);
            // 
            // loadRenameDataToolStripMenuItem
            // 
            this.loadRenameDataToolStripMenuItem.Name = "loadRenameDataToolStripMenuItem";
            this.loadRenameDataToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.loadRenameDataToolStripMenuItem.Text = "&Läs in översättningar";
            this.loadRenameDataToolStripMenuItem.Click += new System.EventHandler(this.loadRenameDataToolStripMenuItem_Click);
            // 
            // utförÖversättningToolStripMenuItem
            // 
            this.utförÖversättningToolStripMenuItem.Name = "utförÖversättningToolStripMenuItem";
            this.utförÖversättningToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.utförÖversättningToolStripMenuItem.Text = "&Utför översättning";
            this.utförÖversättningToolStripMenuItem.Click += new System.EventHandler(this.utförÖversättningToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(309, 6);
            // 
            // findfieldsInDbToolStripMenuItem
            // 
            this.findfieldsInDbToolStripMenuItem.Name = "findfieldsInDbToolStripMenuItem";
            this.findfieldsInDbToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.findfieldsInDbToolStripMenuItem.Text = "&Hitta fält i databasen";
            this.findfieldsInDbToolStripMenuItem.Click += new System.EventHandler(this.findfieldsInDbToolStripMenuItem_Click);
            // 
            // searchForValueToolStripMenuItem
            // 
            this.searchForValueToolStripMenuItem.Name = "searchForValueToolStripMenuItem";
            this.searchForValueToolStripMenuItem.Size = new System.Drawing.Size(312, 22);
            this.searchForValueToolStripMenuItem.Text = "Leta efter värde";
            this.searchForValueToolStripMenuItem.Click += new System.EventHandler(this.searchForValueToolStripMenuItem_Click);
            // 
            // TableColTreeLabel
            // 
            this.TableColTreeLabel.AutoSize = true;
            this.TableColTreeLabel.Location = new System.Drawing.Point(12, 36);
            this.TableColTreeLabel.Name = "TableColTreeLabel";
            this.TableColTreeLabel.Size = new System.Drawing.Size(91, 15);
            this.TableColTreeLabel.TabIndex = 1;
            this.TableColTreeLabel.Text = "&Tabeller och fält";
            // 
            // TableColTreeView
            // 
            this.TableColTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.TableColTreeView.CheckBoxes = true;
            this.TableColTreeView.Location = new System.Drawing.Point(15, 54);
            this.TableColTreeView.Name = "TableColTreeView";
            this.TableColTreeView.Size = new System.Drawing.Size(140, 364);
            this.TableColTreeView.TabIndex = 2;
            this.TableColTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.TableColTreeView_AfterCheck);
            // 
            // OpenTranslationsDialog
            // 
            this.OpenTranslationsDialog.DefaultExt = "xlsx";
            this.OpenTranslationsDialog.Filter = "Excel-filer (*.xlsx)|*.xlsx|Alla filer (*.*)|*.*";
            // 
            // RenameItemsLabel
            // 
            this.RenameItemsLabel.AutoSize = true;
            this.RenameItemsLabel.Location = new System.Drawing.Point(170, 36);
            this.RenameItemsLabel.Name = "RenameItemsLabel";
            this.RenameItemsLabel.Size = new System.Drawing.Size(85, 15);
            this.RenameItemsLabel.TabIndex = 3;
            this.RenameItemsLabel.Text = "&Översättningar";
            // 
            // RenameItemsLB
            // 
            this.RenameItemsLB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.RenameItemsLB.FormattingEnabled = true;
            this.RenameItemsLB.ItemHeight = 15;
            this.RenameItemsLB.Location = new System.Drawing.Point(173, 54);
            this.RenameItemsLB.Name = "RenameItemsLB";
            this.RenameItemsLB.Size = new System.Drawing.Size(168, 364);
            this.RenameItemsLB.TabIndex = 4;
            // 
            // InfoLabel
            // 
            this.InfoLabel.AutoSize = true;
            this.InfoLabel.Location = new System.Drawing.Point(353, 36);
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.Size = new System.Drawing.Size(70, 15);
            this.InfoLabel.TabIndex = 5;
            this.InfoLabel.Text = "Information";
            // 
            // InfoTB
            // 
            this.InfoTB.AcceptsReturn = true;
            this.InfoTB.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.InfoTB.Location = new System.Drawing.Point(356, 54);
            this.InfoTB.Multiline = true;
            this.InfoTB.Name = "InfoTB";
            this.InfoTB.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.InfoTB.Size = new System.Drawing.Size(250, 364);
            this.InfoTB.TabIndex = 6;
            this.InfoTB.WordWrap = false;
            // 
            // MainGUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(618, 438);
            this.Controls.Add(this.InfoTB);
            this.Controls.Add(this.InfoLabel);
            this.Controls.Add(this.RenameItemsLB);
            this.Controls.Add(this.RenameItemsLabel);
            this.Controls.Add(this.TableColTreeView);
            this.Controls.Add(this.TableColTreeLabel);
            this.Controls.Add(this.ModuleMenu);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainMenuStrip = this.ModuleMenu;
            this.Name = "MainGUI";
            this.Text = "MainGUI";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainGUI_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainGUI_FormClosed);
            this.Load += new System.EventHandler(this.MainGUI_Load);
            this.Shown += new System.EventHandler(this.MainGUI_Shown);
            this.ModuleMenu.ResumeLayout(false);
            this.ModuleMenu.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RenameItemsBS)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip ModuleMenu;
        private System.Windows.Forms.ToolStripMenuItem actionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem findfieldsInDbToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadRenameDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem utförÖversättningToolStripMenuItem;
        private System.Windows.Forms.Label TableColTreeLabel;
        private System.Windows.Forms.TreeView TableColTreeView;
        private System.Windows.Forms.OpenFileDialog OpenTranslationsDialog;
        private System.Windows.Forms.BindingSource RenameItemsBS;
        private System.Windows.Forms.Label RenameItemsLabel;
        private System.Windows.Forms.ListBox RenameItemsLB;
        private System.Windows.Forms.ToolStripMenuItem prepareArtNoRenameToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem prepareCustomerNumberRenamingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem prepareSupplierRenamingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchForValueToolStripMenuItem;
        private System.Windows.Forms.Label InfoLabel;
        private System.Windows.Forms.TextBox InfoTB;
    }
}
