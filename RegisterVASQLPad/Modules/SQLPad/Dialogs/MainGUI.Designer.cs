namespace RegisterVASQLPad.Modules.SQLPad.Dialogs
{
    public partial class MainGUI
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel ToolbarPanel;
        private System.Windows.Forms.Panel DbStructurePanel;
        private System.Windows.Forms.Panel ResultPanel;
        private System.Windows.Forms.Panel ExpressionPanel;
        private System.Windows.Forms.TabControl ResultTabs;
        private System.Windows.Forms.TabPage DataGridTab;
        private System.Windows.Forms.TabPage MessagesTab;
        private System.Windows.Forms.TextBox ResultMessageTB;
        private System.Windows.Forms.DataGridView ResultGridView;
        private System.Windows.Forms.TreeView DbTreeView;
        private System.Windows.Forms.BindingSource ResultBS;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Splitter ExpressionResultSplitter;
        private System.Windows.Forms.MenuStrip ModuleMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem ActionsSubMenu;
        private System.Windows.Forms.ToolStripMenuItem execSQLMenuItemToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog OpenImportDataDialog;
        private System.Windows.Forms.ToolStripMenuItem importeraDataTillSqlresultatetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem raderaRadernaISqlresultatetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem flyttaDataMellanFältToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveResultAsExcelSheetToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog SaveResultDialog;
        private System.Windows.Forms.Label SqlExprLabel;
        private System.Windows.Forms.Button RefreshDbTreeButton;
        private System.Windows.Forms.OpenFileDialog OpenSqlDialog;
        private System.Windows.Forms.ToolStripMenuItem openSqlExprToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveSqlExprToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.SaveFileDialog SaveSqlDialog;
        private System.Windows.Forms.ToolStripMenuItem newSqlExprToolStripMenuItem;
        private System.Windows.Forms.BindingSource ExpressionsBS;
        private System.Windows.Forms.ContextMenuStrip DbTreeContextMenu;
        private System.Windows.Forms.ToolStripMenuItem addToExpressionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addAllFieldsToExprToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem filhistorikToolStripMenuItem;
        private System.Windows.Forms.Label DbStructureLabel;
        private System.Windows.Forms.ComboBox ConnectionCombo;
        private System.Windows.Forms.Label ConnNameLabel;
        private System.Windows.Forms.BindingSource ConnectionsBS;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem saveResultAsCSVToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.SaveFileDialog SaveCSVDialog;
        private System.Windows.Forms.ToolStripMenuItem saveResultAsTabSeparatedToolStripMenuItem;
        private System.Windows.Forms.TextBox ExpressionTB;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem adjustStockFromRptToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog OpenStockValueReportDialog;
        private System.Windows.Forms.ToolStripMenuItem createVerificationCounterBookingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem invisibleShortcutsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem focusResultGridToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem performanceTestToolStripMenuItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolbarPanel = new System.Windows.Forms.Panel();
            this.DbStructurePanel = new System.Windows.Forms.Panel();
            this.DbStructureLabel = new System.Windows.Forms.Label();
            this.ConnectionCombo = new System.Windows.Forms.ComboBox();
            this.ConnNameLabel = new System.Windows.Forms.Label();
            this.RefreshDbTreeButton = new System.Windows.Forms.Button();
            this.DbTreeView = new System.Windows.Forms.TreeView();
            this.DbTreeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addToExpressionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addAllFieldsToExprToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ResultPanel = new System.Windows.Forms.Panel();
            this.ResultTabs = new System.Windows.Forms.TabControl();
            this.DataGridTab = new System.Windows.Forms.TabPage();
            this.ResultGridView = new System.Windows.Forms.DataGridView();
            this.MessagesTab = new System.Windows.Forms.TabPage();
            this.ResultMessageTB = new System.Windows.Forms.TextBox();
            this.ExpressionPanel = new System.Windows.Forms.Panel();
            this.ExpressionTB = new System.Windows.Forms.TextBox();
            this.SqlExprLabel = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.ResultBS = new System.Windows.Forms.BindingSource(this.components);
            this.ExpressionResultSplitter = new System.Windows.Forms.Splitter();
            this.ModuleMenuStrip = new System.Windows.Forms.MenuStrip();
            this.ActionsSubMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.execSQLMenuItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveResultAsExcelSheetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveResultAsCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveResultAsTabSeparatedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.importeraDataTillSqlresultatetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.flyttaDataMellanFältToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.raderaRadernaISqlresultatetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.newSqlExprToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openSqlExprToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveSqlExprToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.adjustStockFromRptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createVerificationCounterBookingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.performanceTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filhistorikToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.invisibleShortcutsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.focusResultGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenImportDataDialog = new System.Windows.Forms.OpenFileDialog();
            this.SaveResultDialog = new System.Windows.Forms.SaveFileDialog();
            this.OpenSqlDialog = new System.Windows.Forms.OpenFileDialog();
            this.SaveSqlDialog = new System.Windows.Forms.SaveFileDialog();
            this.ExpressionsBS = new System.Windows.Forms.BindingSource(this.components);
            this.ConnectionsBS = new System.Windows.Forms.BindingSource(this.components);
            this.SaveCSVDialog = new System.Windows.Forms.SaveFileDialog();
            this.OpenStockValueReportDialog = new System.Windows.Forms.OpenFileDialog();
            this.DbStructurePanel.SuspendLayout();
            this.DbTreeContextMenu.SuspendLayout();
            this.ResultPanel.SuspendLayout();
            this.ResultTabs.SuspendLayout();
            this.DataGridTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.ResultGridView).BeginInit();
            this.MessagesTab.SuspendLayout();
            this.ExpressionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.ResultBS).BeginInit();
            this.ModuleMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.ExpressionsBS).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.ConnectionsBS).BeginInit();
            this.SuspendLayout();
            //
            // ToolbarPanel
            //
            this.ToolbarPanel.BackColor = System.Drawing.SystemColors.Control;
            this.ToolbarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ToolbarPanel.Location = new System.Drawing.Point(0, 24);
            this.ToolbarPanel.Name = "ToolbarPanel";
            this.ToolbarPanel.Size = new System.Drawing.Size(765, 70);
            this.ToolbarPanel.TabIndex = 0;
            //
            // DbStructurePanel
            //
            this.DbStructurePanel.BackColor = System.Drawing.SystemColors.Control;
            this.DbStructurePanel.Controls.Add(this.DbStructureLabel);
            this.DbStructurePanel.Controls.Add(this.ConnectionCombo);
            this.DbStructurePanel.Controls.Add(this.ConnNameLabel);
            this.DbStructurePanel.Controls.Add(this.RefreshDbTreeButton);
            this.DbStructurePanel.Controls.Add(this.DbTreeView);
            this.DbStructurePanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.DbStructurePanel.Location = new System.Drawing.Point(0, 94);
            this.DbStructurePanel.Name = "DbStructurePanel";
            this.DbStructurePanel.Size = new System.Drawing.Size(156, 458);
            this.DbStructurePanel.TabIndex = 1;
            //
            // DbStructureLabel
            //
            this.DbStructureLabel.AutoSize = true;
            this.DbStructureLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.DbStructureLabel.Location = new System.Drawing.Point(0, 34);
            this.DbStructureLabel.Name = "DbStructureLabel";
            this.DbStructureLabel.Size = new System.Drawing.Size(44, 13);
            this.DbStructureLabel.TabIndex = 2;
            this.DbStructureLabel.Text = "Str&uktur";
            //
            // ConnectionCombo
            //
            this.ConnectionCombo.Dock = System.Windows.Forms.DockStyle.Top;
            this.ConnectionCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ConnectionCombo.FormattingEnabled = true;
            this.ConnectionCombo.Location = new System.Drawing.Point(0, 13);
            this.ConnectionCombo.Name = "ConnectionCombo";
            this.ConnectionCombo.Size = new System.Drawing.Size(156, 21);
            this.ConnectionCombo.TabIndex = 1;
            this.ConnectionCombo.SelectionChangeCommitted += new System.EventHandler(this.ConnectionCombo_SelectionChangeCommitted);
            //
            // ConnNameLabel
            //
            this.ConnNameLabel.AutoSize = true;
            this.ConnNameLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ConnNameLabel.Location = new System.Drawing.Point(0, 0);
            this.ConnNameLabel.Name = "ConnNameLabel";
            this.ConnNameLabel.Size = new System.Drawing.Size(56, 13);
            this.ConnNameLabel.TabIndex = 0;
            this.ConnNameLabel.Text = "Anslutn&ing";
            //
            // RefreshDbTreeButton
            //
            this.RefreshDbTreeButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.RefreshDbTreeButton.Location = new System.Drawing.Point(0, 435);
            this.RefreshDbTreeButton.Name = "RefreshDbTreeButton";
            this.RefreshDbTreeButton.Size = new System.Drawing.Size(156, 23);
            this.RefreshDbTreeButton.TabIndex = 5;
            this.RefreshDbTreeButton.Text = "Uppdatera trädet";
            this.RefreshDbTreeButton.UseVisualStyleBackColor = true;
            this.RefreshDbTreeButton.Click += new System.EventHandler(this.RefreshDbTreeButton_Click);
            //
            // DbTreeView
            //
            this.DbTreeView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.DbTreeView.BackColor = System.Drawing.SystemColors.Control;
            this.DbTreeView.ContextMenuStrip = this.DbTreeContextMenu;
            this.DbTreeView.HideSelection = false;
            this.DbTreeView.Location = new System.Drawing.Point(0, 50);
            this.DbTreeView.Name = "DbTreeView";
            this.DbTreeView.Size = new System.Drawing.Size(156, 408);
            this.DbTreeView.TabIndex = 3;
            //
            // DbTreeContextMenu
            //
            this.DbTreeContextMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.DbTreeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.addToExpressionToolStripMenuItem,
                this.addAllFieldsToExprToolStripMenuItem
            });
            this.DbTreeContextMenu.Name = "DbTreeContextMenu";
            this.DbTreeContextMenu.Size = new System.Drawing.Size(187, 48);
            //
            // addToExpressionToolStripMenuItem
            //
            this.addToExpressionToolStripMenuItem.Name = "addToExpressionToolStripMenuItem";
            this.addToExpressionToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.addToExpressionToolStripMenuItem.Text = "&Kopiera";
            this.addToExpressionToolStripMenuItem.Click += new System.EventHandler(this.addToExpressionToolStripMenuItem_Click);
            //
            // addAllFieldsToExprToolStripMenuItem
            //
            this.addAllFieldsToExprToolStripMenuItem.Name = "addAllFieldsToExprToolStripMenuItem";
            this.addAllFieldsToExprToolStripMenuItem.Size = new System.Drawing.Size(186, 22);
            this.addAllFieldsToExprToolStripMenuItem.Text = "Kopiera &alla fältnamn";
            this.addAllFieldsToExprToolStripMenuItem.Click += new System.EventHandler(this.addAllFieldsToExprToolStripMenuItem_Click);
            //
            // ResultPanel
            //
            this.ResultPanel.BackColor = System.Drawing.SystemColors.Control;
            this.ResultPanel.Controls.Add(this.ResultTabs);
            this.ResultPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ResultPanel.Location = new System.Drawing.Point(156, 240);
            this.ResultPanel.Name = "ResultPanel";
            this.ResultPanel.Size = new System.Drawing.Size(609, 312);
            this.ResultPanel.TabIndex = 2;
            //
            // ResultTabs
            //
            this.ResultTabs.Controls.Add(this.DataGridTab);
            this.ResultTabs.Controls.Add(this.MessagesTab);
            this.ResultTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ResultTabs.Location = new System.Drawing.Point(0, 0);
            this.ResultTabs.Name = "ResultTabs";
            this.ResultTabs.SelectedIndex = 0;
            this.ResultTabs.Size = new System.Drawing.Size(609, 312);
            this.ResultTabs.TabIndex = 0;
            //
            // DataGridTab
            //
            this.DataGridTab.Controls.Add(this.ResultGridView);
            this.DataGridTab.Location = new System.Drawing.Point(4, 22);
            this.DataGridTab.Name = "DataGridTab";
            this.DataGridTab.Padding = new System.Windows.Forms.Padding(3);
            this.DataGridTab.Size = new System.Drawing.Size(601, 286);
            this.DataGridTab.TabIndex = 0;
            this.DataGridTab.Text = "Data";
            this.DataGridTab.UseVisualStyleBackColor = true;
            //
            // ResultGridView
            //
            this.ResultGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ResultGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ResultGridView.Location = new System.Drawing.Point(3, 3);
            this.ResultGridView.Name = "ResultGridView";
            this.ResultGridView.Size = new System.Drawing.Size(595, 280);
            this.ResultGridView.TabIndex = 0;
            //
            // MessagesTab
            //
            this.MessagesTab.Controls.Add(this.ResultMessageTB);
            this.MessagesTab.Location = new System.Drawing.Point(4, 22);
            this.MessagesTab.Name = "MessagesTab";
            this.MessagesTab.Padding = new System.Windows.Forms.Padding(3);
            this.MessagesTab.Size = new System.Drawing.Size(601, 286);
            this.MessagesTab.TabIndex = 1;
            this.MessagesTab.Text = "Meddelanden";
            this.MessagesTab.UseVisualStyleBackColor = true;
            //
            // ResultMessageTB
            //
            this.ResultMessageTB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ResultMessageTB.Location = new System.Drawing.Point(3, 3);
            this.ResultMessageTB.Multiline = true;
            this.ResultMessageTB.Name = "ResultMessageTB";
            this.ResultMessageTB.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ResultMessageTB.Size = new System.Drawing.Size(595, 280);
            this.ResultMessageTB.TabIndex = 0;
            //
            // ExpressionPanel
            //
            this.ExpressionPanel.BackColor = System.Drawing.SystemColors.Control;
            this.ExpressionPanel.Controls.Add(this.ExpressionTB);
            this.ExpressionPanel.Controls.Add(this.SqlExprLabel);
            this.ExpressionPanel.Controls.Add(this.splitter1);
            this.ExpressionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ExpressionPanel.Location = new System.Drawing.Point(156, 94);
            this.ExpressionPanel.Name = "ExpressionPanel";
            this.ExpressionPanel.Size = new System.Drawing.Size(609, 146);
            this.ExpressionPanel.TabIndex = 3;
            //
            // ExpressionTB
            //
            this.ExpressionTB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ExpressionTB.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.ExpressionTB.HideSelection = false;
            this.ExpressionTB.Location = new System.Drawing.Point(3, 16);
            this.ExpressionTB.Multiline = true;
            this.ExpressionTB.Name = "ExpressionTB";
            this.ExpressionTB.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ExpressionTB.Size = new System.Drawing.Size(606, 130);
            this.ExpressionTB.TabIndex = 3;
            //
            // SqlExprLabel
            //
            this.SqlExprLabel.BackColor = System.Drawing.SystemColors.Control;
            this.SqlExprLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SqlExprLabel.Location = new System.Drawing.Point(3, 0);
            this.SqlExprLabel.Name = "SqlExprLabel";
            this.SqlExprLabel.Size = new System.Drawing.Size(606, 16);
            this.SqlExprLabel.TabIndex = 2;
            this.SqlExprLabel.Text = "&SQL-uttryck";
            //
            // splitter1
            //
            this.splitter1.Location = new System.Drawing.Point(0, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 146);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            //
            // ExpressionResultSplitter
            //
            this.ExpressionResultSplitter.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.ExpressionResultSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ExpressionResultSplitter.Location = new System.Drawing.Point(156, 235);
            this.ExpressionResultSplitter.Name = "ExpressionResultSplitter";
            this.ExpressionResultSplitter.Size = new System.Drawing.Size(609, 5);
            this.ExpressionResultSplitter.TabIndex = 4;
            this.ExpressionResultSplitter.TabStop = false;
            //
            // ModuleMenuStrip
            //
            this.ModuleMenuStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ModuleMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.ActionsSubMenu,
                this.filhistorikToolStripMenuItem,
                this.invisibleShortcutsToolStripMenuItem
            });
            this.ModuleMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.ModuleMenuStrip.Name = "ModuleMenuStrip";
            this.ModuleMenuStrip.Size = new System.Drawing.Size(765, 24);
            this.ModuleMenuStrip.TabIndex = 5;
            this.ModuleMenuStrip.Text = "menuStrip1";
            //
            // ActionsSubMenu
            //
            this.ActionsSubMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.execSQLMenuItemToolStripMenuItem,
                this.toolStripSeparator2,
                this.saveResultAsExcelSheetToolStripMenuItem,
                this.saveResultAsCSVToolStripMenuItem,
                this.saveResultAsTabSeparatedToolStripMenuItem,
                this.toolStripSeparator4,
                this.importeraDataTillSqlresultatetToolStripMenuItem,
                this.toolStripSeparator3,
                this.flyttaDataMellanFältToolStripMenuItem,
                this.raderaRadernaISqlresultatetToolStripMenuItem,
                this.toolStripSeparator1,
                this.newSqlExprToolStripMenuItem,
                this.openSqlExprToolStripMenuItem,
                this.saveSqlExprToolStripMenuItem,
                this.toolStripSeparator5,
                this.adjustStockFromRptToolStripMenuItem,
                this.createVerificationCounterBookingToolStripMenuItem,
                this.performanceTestToolStripMenuItem
            });
            this.ActionsSubMenu.Name = "ActionsSubMenu";
            this.ActionsSubMenu.RightToLeftAutoMirrorImage = true;
            this.ActionsSubMenu.Size = new System.Drawing.Size(65, 20);
            this.ActionsSubMenu.Text = "Åtgärder";
            //
            // execSQLMenuItemToolStripMenuItem
            //
            this.execSQLMenuItemToolStripMenuItem.Name = "execSQLMenuItemToolStripMenuItem";
            this.execSQLMenuItemToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.execSQLMenuItemToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.execSQLMenuItemToolStripMenuItem.Text = "&Kör SQL-uttryck";
            this.execSQLMenuItemToolStripMenuItem.Click += new System.EventHandler(this.execSQLMenuItemToolStripMenuItem_Click);
            //
            // toolStripSeparator2
            //
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(275, 6);
            //
            // saveResultAsExcelSheetToolStripMenuItem
            //
            this.saveResultAsExcelSheetToolStripMenuItem.Name = "saveResultAsExcelSheetToolStripMenuItem";
            this.saveResultAsExcelSheetToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E;
            this.saveResultAsExcelSheetToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.saveResultAsExcelSheetToolStripMenuItem.Text = "Spara resultatet som Excel-fil";
            this.saveResultAsExcelSheetToolStripMenuItem.Click += new System.EventHandler(this.saveResultAsExcelSheetToolStripMenuItem_Click);
            //
            // saveResultAsCSVToolStripMenuItem
            //
            this.saveResultAsCSVToolStripMenuItem.Name = "saveResultAsCSVToolStripMenuItem";
            this.saveResultAsCSVToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.saveResultAsCSVToolStripMenuItem.Text = "Spara som CSV";
            this.saveResultAsCSVToolStripMenuItem.Click += new System.EventHandler(this.saveResultAsCSVToolStripMenuItem_Click);
            //
            // saveResultAsTabSeparatedToolStripMenuItem
            //
            this.saveResultAsTabSeparatedToolStripMenuItem.Name = "saveResultAsTabSeparatedToolStripMenuItem";
            this.saveResultAsTabSeparatedToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.saveResultAsTabSeparatedToolStripMenuItem.Text = "Spara resultat som tabbseparerad text";
            this.saveResultAsTabSeparatedToolStripMenuItem.Click += new System.EventHandler(this.saveResultAsCSVToolStripMenuItem_Click);
            //
            // toolStripSeparator4
            //
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(275, 6);
            //
            // importeraDataTillSqlresultatetToolStripMenuItem
            //
            this.importeraDataTillSqlresultatetToolStripMenuItem.Name = "importeraDataTillSqlresultatetToolStripMenuItem";
            this.importeraDataTillSqlresultatetToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I;
            this.importeraDataTillSqlresultatetToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.importeraDataTillSqlresultatetToolStripMenuItem.Text = "Importera data till Sql-resultatet";
            this.importeraDataTillSqlresultatetToolStripMenuItem.Click += new System.EventHandler(this.importeraDataTillSqlresultatetToolStripMenuItem_Click);
            //
            // toolStripSeparator3
            //
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(275, 6);
            //
            // flyttaDataMellanFältToolStripMenuItem
            //
            this.flyttaDataMellanFältToolStripMenuItem.Name = "flyttaDataMellanFältToolStripMenuItem";
            this.flyttaDataMellanFältToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.flyttaDataMellanFältToolStripMenuItem.Text = "Flytta data mellan fält";
            this.flyttaDataMellanFältToolStripMenuItem.Click += new System.EventHandler(this.flyttaDataMellanFältToolStripMenuItem_Click);
            //
            // raderaRadernaISqlresultatetToolStripMenuItem
            //
            this.raderaRadernaISqlresultatetToolStripMenuItem.Name = "raderaRadernaISqlresultatetToolStripMenuItem";
            this.raderaRadernaISqlresultatetToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.raderaRadernaISqlresultatetToolStripMenuItem.Text = "Radera raderna i sql-resultatet";
            this.raderaRadernaISqlresultatetToolStripMenuItem.Click += new System.EventHandler(this.raderaRadernaISqlresultatetToolStripMenuItem_Click);
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(275, 6);
            //
            // newSqlExprToolStripMenuItem
            //
            this.newSqlExprToolStripMenuItem.Name = "newSqlExprToolStripMenuItem";
            this.newSqlExprToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
            this.newSqlExprToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.newSqlExprToolStripMenuItem.Text = "Nytt sql-uttryck";
            this.newSqlExprToolStripMenuItem.Click += new System.EventHandler(this.newSqlExprToolStripMenuItem_Click);
            //
            // openSqlExprToolStripMenuItem
            //
            this.openSqlExprToolStripMenuItem.Name = "openSqlExprToolStripMenuItem";
            this.openSqlExprToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
            this.openSqlExprToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.openSqlExprToolStripMenuItem.Text = "&Öppna sql-uttryck";
            this.openSqlExprToolStripMenuItem.Click += new System.EventHandler(this.openSqlExprToolStripMenuItem_Click);
            //
            // saveSqlExprToolStripMenuItem
            //
            this.saveSqlExprToolStripMenuItem.Name = "saveSqlExprToolStripMenuItem";
            this.saveSqlExprToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S;
            this.saveSqlExprToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.saveSqlExprToolStripMenuItem.Text = "Spara sql-uttryck";
            this.saveSqlExprToolStripMenuItem.Click += new System.EventHandler(this.saveSqlExprToolStripMenuItem_Click);
            //
            // toolStripSeparator5
            //
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(275, 6);
            //
            // adjustStockFromRptToolStripMenuItem
            //
            this.adjustStockFromRptToolStripMenuItem.Name = "adjustStockFromRptToolStripMenuItem";
            this.adjustStockFromRptToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.adjustStockFromRptToolStripMenuItem.Text = "Justera lagret med en lagervärdeslista";
            this.adjustStockFromRptToolStripMenuItem.Click += new System.EventHandler(this.adjustStockFromRptToolStripMenuItem_Click);
            //
            // createVerificationCounterBookingToolStripMenuItem
            //
            this.createVerificationCounterBookingToolStripMenuItem.Name = "createVerificationCounterBookingToolStripMenuItem";
            this.createVerificationCounterBookingToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.createVerificationCounterBookingToolStripMenuItem.Text = "Skapa ändringsverifikationer";
            this.createVerificationCounterBookingToolStripMenuItem.Click += new System.EventHandler(this.createVerificationCounterBookingToolStripMenuItem_Click);
            //
            // performanceTestToolStripMenuItem
            //
            this.performanceTestToolStripMenuItem.Name = "performanceTestToolStripMenuItem";
            this.performanceTestToolStripMenuItem.Size = new System.Drawing.Size(278, 22);
            this.performanceTestToolStripMenuItem.Text = "Prestandatest";
            this.performanceTestToolStripMenuItem.Click += new System.EventHandler(this.performanceTestToolStripMenuItem_Click);
            //
            // filhistorikToolStripMenuItem
            //
            this.filhistorikToolStripMenuItem.Name = "filhistorikToolStripMenuItem";
            this.filhistorikToolStripMenuItem.Size = new System.Drawing.Size(70, 20);
            this.filhistorikToolStripMenuItem.Text = "Filhistorik";
            //
            // invisibleShortcutsToolStripMenuItem
            //
            this.invisibleShortcutsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                this.focusResultGridToolStripMenuItem
            });
            this.invisibleShortcutsToolStripMenuItem.Name = "invisibleShortcutsToolStripMenuItem";
            this.invisibleShortcutsToolStripMenuItem.Size = new System.Drawing.Size(112, 20);
            this.invisibleShortcutsToolStripMenuItem.Text = "InvisibleShortcuts";
            this.invisibleShortcutsToolStripMenuItem.Visible = false;
            //
            // focusResultGridToolStripMenuItem
            //
            this.focusResultGridToolStripMenuItem.Name = "focusResultGridToolStripMenuItem";
            this.focusResultGridToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F6;
            this.focusResultGridToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.focusResultGridToolStripMenuItem.Text = "FocusResultGrid";
            this.focusResultGridToolStripMenuItem.Click += new System.EventHandler(this.focusResultGridToolStripMenuItem_Click);
            //
            // OpenImportDataDialog
            //
            this.OpenImportDataDialog.Filter = "Excel arbetsböcker (*.xlsx)|*.xlsx|Tabbseparerade textfiler (*.txt)|*.txt|Alla filer (*.*)|*.*";
            //
            // SaveResultDialog
            //
            this.SaveResultDialog.Filter = "Microsoft Excel arbetsbok (*.xlsx)|*.xlsx|Tabbseparerad textfil (*.txt)|*.txt";
            //
            // OpenSqlDialog
            //
            this.OpenSqlDialog.DefaultExt = "sql";
            this.OpenSqlDialog.Filter = "SQL-uttryck (*.sql)|*.sql";
            //
            // SaveSqlDialog
            //
            this.SaveSqlDialog.DefaultExt = "sql";
            this.SaveSqlDialog.Filter = "SQL-uttryck (*.sql)|*.sql";
            //
            // SaveCSVDialog
            //
            this.SaveCSVDialog.DefaultExt = "txt";
            this.SaveCSVDialog.Filter = "CSV-filer (*.csv)|*.csv;*.txt|Alla filer (*.*)|*.*";
            //
            // OpenStockValueReportDialog
            //
            this.OpenStockValueReportDialog.DefaultExt = "txt";
            this.OpenStockValueReportDialog.Filter = "Lagervärdesrapporter (*.txt)|*.txt|Alla filer (*.*)|*.*";
            //
            // MainGUI
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(765, 552);
            this.Controls.Add(this.ExpressionResultSplitter);
            this.Controls.Add(this.ExpressionPanel);
            this.Controls.Add(this.ResultPanel);
            this.Controls.Add(this.DbStructurePanel);
            this.Controls.Add(this.ToolbarPanel);
            this.Controls.Add(this.ModuleMenuStrip);
            this.MainMenuStrip = this.ModuleMenuStrip;
            this.Name = "MainGUI";
            this.Text = "MainGUI";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainGUI_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainGUI_FormClosed);
            this.Load += new System.EventHandler(this.MainGUI_Load);
            this.Shown += new System.EventHandler(this.MainGUI_Shown);
            this.DbStructurePanel.ResumeLayout(false);
            this.DbStructurePanel.PerformLayout();
            this.DbTreeContextMenu.ResumeLayout(false);
            this.ResultPanel.ResumeLayout(false);
            this.ResultTabs.ResumeLayout(false);
            this.DataGridTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.ResultGridView).EndInit();
            this.MessagesTab.ResumeLayout(false);
            this.MessagesTab.PerformLayout();
            this.ExpressionPanel.ResumeLayout(false);
            this.ExpressionPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.ResultBS).EndInit();
            this.ModuleMenuStrip.ResumeLayout(false);
            this.ModuleMenuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.ExpressionsBS).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.ConnectionsBS).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
