using BELNOLIOCommonViews.Components;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RegisterVAExcelPad
{
    partial class MainGUI
    {
        public MainGUI()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.openFileDialog = new OpenFileDialog();
            this.saveFileDialog = new SaveFileDialog();
            this.timersearch = new Timer(this.components) { Interval = 500 };
            this.timersearch.Tick += Timersearch_Tick;

            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.visaFilIMappToolStripMenuItem = new ToolStripMenuItem("Visa fil i mapp", null, visaFilIMappToolStripMenuItem_Click);
            this.öppnaFilToolStripMenuItem = new ToolStripMenuItem("Öppna fil", null, öppnaFilToolStripMenuItem_Click);
            this.importeraFilIgenToolStripMenuItem = new ToolStripMenuItem("Importera fil igen", null, importeraFilIgenToolStripMenuItem_Click);
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] { visaFilIMappToolStripMenuItem, öppnaFilToolStripMenuItem, importeraFilIgenToolStripMenuItem });
            this.contextMenuStrip.Opening += contextMenuStrip_Opening;

            // The module list on the left, with the groups and image keys that Add uses.
            this.imageList = new ImageList(this.components);
            foreach (var key in new[] { "uploadImage1.png", "downloadImage1.png", "0-32.png", "full-folder-48.png" })
            {
                this.imageList.Images.Add(key, new Bitmap(16, 16));
            }
            this.lvModules = new ListView { Name = "lvModules", Dock = DockStyle.Fill, View = View.Details, HeaderStyle = ColumnHeaderStyle.None, FullRowSelect = true, MultiSelect = false, HideSelection = false, SmallImageList = imageList };
            this.lvModules.Columns.Add("Rutin", 220);
            foreach (var group in new[] { "Artiklar", "Lager", "Försäljningspriser", "Övrigt", "Inköpspriser", "Rabattavtal", "Order / Faktura", "Kunder", "Leverantörer", "Verifikat", "Kontakter", "Kundartiklar", "Tillägg" })
            {
                this.lvModules.Groups.Add(group, group);
            }
            this.lvModules.ItemSelectionChanged += lvModules_ItemSelectionChanged;
            this.lvModules.Click += lvModules_Click;
            this.lvModules.KeyDown += lvModules_KeyDown;
            this.btnOpenExample = Btn("btnOpenExample", "Visa exempelfil", BtnOpenExample_Click);
            this.btnOpenExample.Dock = DockStyle.Bottom;
            this.btnOpenExample.Visible = false;
            this.btnShowLog = Btn("btnShowLog", "Visa loggfiler", btnShowLog_Click);
            this.btnShowLog.Dock = DockStyle.Bottom;
            var leftPanel = new Panel { Dock = DockStyle.Left, Width = 240 };
            leftPanel.Controls.Add(this.lvModules);
            leftPanel.Controls.Add(this.btnOpenExample);
            leftPanel.Controls.Add(this.btnShowLog);

            this.labelHeader = new Label { Name = "labelHeader", Dock = DockStyle.Top, Height = 30, Font = new Font(Font.FontFamily, 12F, FontStyle.Bold), Text = "ExcelConnect" };

            // Articles
            this.comboBoxSearchRegistrys = new ComboBox { Name = "comboBoxSearchRegistrys", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            this.tbExportArticlesSearchText = new TextBox { Name = "tbExportArticlesSearchText", Width = 200 };
            this.btnExportArticles = Btn("btnExportArticles", "Exportera", btnExportArticles_Click);
            this.dgExportHistory = Grid("dgExportHistory", false);
            this.tabExportArticles = Page("tabExportArticles", "Exportera artiklar", dgExportHistory, new Label { Text = "Sök i", AutoSize = true }, comboBoxSearchRegistrys, tbExportArticlesSearchText, btnExportArticles);

            this.tbImportArticlesPath = PathBox("tbImportArticlesPath");
            this.btnImportArticlesSelectFile = Btn("btnImportArticlesSelectFile", "Välj fil...", btnImportArticlesSelectFile_Click);
            this.btnImportArticles = Btn("btnImportArticles", "Importera", btnImportArticles_Click);
            this.dgImportHistory = Grid("dgImportHistory", true);
            this.dgImportHistory.CellClick += DGImportHistory_CellClick;
            this.tabImportArticles = Page("tabImportArticles", "Importera artiklar", dgImportHistory, tbImportArticlesPath, btnImportArticlesSelectFile, btnImportArticles);

            // Sales prices
            this.tbExportPricelistsSearchText = new TextBox { Name = "tbExportPricelistsSearchText", Width = 150 };
            this.comboPricelistsRegistrys = new ComboBox { Name = "comboPricelistsRegistrys", DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
            this.exportCustomerPricesPriceSourceCB = new ComboBox { Name = "exportCustomerPricesPriceSourceCB", DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
            this.exportCustomerExtraPriceListCB = new ComboBox { Name = "exportCustomerExtraPriceListCB", DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
            this.exportCustomerPricesTestRunCheckBox = new CheckBox { Name = "exportCustomerPricesTestRunCheckBox", Text = "Testkörning", AutoSize = true };
            this.cbExcludeArticleWOPrice = new CheckBox { Name = "cbExcludeArticleWOPrice", Text = "Utan artiklar utan pris", AutoSize = true };
            this.cbExcludeClosingFlag = new CheckBox { Name = "cbExcludeClosingFlag", Text = "Utan utgående artiklar", AutoSize = true };
            this.cbExcludeInactive = new CheckBox { Name = "cbExcludeInactive", Text = "Utan inaktiva artiklar", AutoSize = true };
            this.btnExportPricelists = Btn("btnExportPricelists", "Exportera", BtnExportPricelists_Click);
            this.dgExportPricelistHistory = Grid("dgExportPricelistHistory", false);
            this.tabExportPricelists = Page("tabExportPricelists", "Exportera kundpriser", dgExportPricelistHistory, new Label { Text = "Kundnummer", AutoSize = true }, tbExportPricelistsSearchText, comboPricelistsRegistrys,
                new Label { Text = "Priskälla", AutoSize = true }, exportCustomerPricesPriceSourceCB, new Label { Text = "Extra prislista", AutoSize = true }, exportCustomerExtraPriceListCB,
                exportCustomerPricesTestRunCheckBox, cbExcludeArticleWOPrice, cbExcludeClosingFlag, cbExcludeInactive, btnExportPricelists);

            this.tbImportPricelistsPath = PathBox("tbImportPricelistsPath");
            this.btnImportPricelistsSelectFile = Btn("btnImportPricelistsSelectFile", "Välj fil...", btnImportPricelistsSelectFile_Click);
            this.btnImportPricelists = Btn("btnImportPricelists", "Importera", btnImportPricelists_Click);
            this.dgImportPricelistsHist = Grid("dgImportPricelistsHist", false);
            this.tabImportPricelists = Page("tabImportPricelists", "Importera försäljningspriser", dgImportPricelistsHist, tbImportPricelistsPath, btnImportPricelistsSelectFile, btnImportPricelists);

            // Purchase prices
            this.cbExportPurchasePricesCond = new ComboBox { Name = "cbExportPurchasePricesCond", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            this.tbExportPurchasePricesSearchCond = new TextBox { Name = "tbExportPurchasePricesSearchCond", Width = 200 };
            this.btnExportPurchasePrices = Btn("btnExportPurchasePrices", "Exportera", btnExportPurchasePrices_Click);
            this.dgExportPurchasePricesHist = Grid("dgExportPurchasePricesHist", false);
            this.dgExportPurchasePricesHist.DataError += DgExportPurchasePricesHist_DataError;
            this.tabExportPurchasePrices = Page("tabExportPurchasePrices", "Exportera inköpspriser", dgExportPurchasePricesHist, new Label { Text = "Sök i", AutoSize = true }, cbExportPurchasePricesCond, tbExportPurchasePricesSearchCond, btnExportPurchasePrices);

            this.tbImportPurchasePrices = PathBox("tbImportPurchasePrices");
            this.btnSelectImportPurchasePrices = Btn("btnSelectImportPurchasePrices", "Välj fil...", btnSelectImportPurchasePrices_Click);
            this.btnImportPurchasePrices = Btn("btnImportPurchasePrices", "Importera", btnImportPurchasePrices_Click);
            this.dgImportPurchasePricesHist = Grid("dgImportPurchasePricesHist", true);
            this.dgImportPurchasePricesHist.CellClick += dgImportPurchasePricesHist_CellClick;
            this.dgImportPurchasePricesHist.DataError += DgImportPurchasePricesHist_DataError;
            this.tabImportPurchasePrices = Page("tabImportPurchasePrices", "Importera inköpspriser", dgImportPurchasePricesHist, tbImportPurchasePrices, btnSelectImportPurchasePrices, btnImportPurchasePrices);

            // Stock
            this.tbManualDelInPath = PathBox("tbManualDelInPath");
            this.btnSelectFileManDelIn = Btn("btnSelectFileManDelIn", "Välj fil...", btnSelectFileManDelIn_Click);
            this.manualDeliveryInDateTimePicker = new DateTimePicker { Name = "manualDeliveryInDateTimePicker", Format = DateTimePickerFormat.Short, Width = 110 };
            this.btnImportManDelIn = Btn("btnImportManDelIn", "Importera", btnImportManDelIn_Click);
            this.dgHistoryManDelIn = Grid("dgHistoryManDelIn", false);
            this.tabPageManulDelIn = Page("tabPageManulDelIn", "Manuell inleverans", dgHistoryManDelIn, tbManualDelInPath, btnSelectFileManDelIn, manualDeliveryInDateTimePicker, btnImportManDelIn);

            this.tbManualDelOutPath = PathBox("tbManualDelOutPath");
            this.btnSelectFileManDelOut = Btn("btnSelectFileManDelOut", "Välj fil...", btnSelectFileManDelOut_Click);
            this.manualDeliveryOutDateTimePicker = new DateTimePicker { Name = "manualDeliveryOutDateTimePicker", Format = DateTimePickerFormat.Short, Width = 110 };
            this.btnImportManDelOut = Btn("btnImportManDelOut", "Importera", btnImportManDelOut_Click);
            this.dgHistoryManDelOut = Grid("dgHistoryManDelOut", false);
            this.dgHistoryManDelOut.DataError += DgHistoryManDelOut_DataError;
            this.tabPageManulDelOut = Page("tabPageManulDelOut", "Manuell utleverans", dgHistoryManDelOut, tbManualDelOutPath, btnSelectFileManDelOut, manualDeliveryOutDateTimePicker, btnImportManDelOut);

            this.dtClearStock = new DateTimePicker { Name = "dtClearStock", Format = DateTimePickerFormat.Short, Width = 110 };
            this.btnClearStock = Btn("btnClearStock", "Nollställ lagret", btnClearStock_Click);
            this.dgHistoryClearStock = Grid("dgHistoryClearStock", false);
            this.dgHistoryClearStock.DataError += DgHistoryClearStock_DataError;
            this.tabClearStock = Page("tabClearStock", "Nollställ lager", dgHistoryClearStock, new Label { Text = "Datum", AutoSize = true }, dtClearStock, btnClearStock);

            // Discount agreements
            this.tbImportDiscount = PathBox("tbImportDiscount");
            this.btnSelectImportDiscount = Btn("btnSelectImportDiscount", "Välj fil...", btnSelectImportDiscount_Click);
            this.btnImportDiscount = Btn("btnImportDiscount", "Importera", btnImportDiscount_Click);
            this.dgImportDiscountAgreement = Grid("dgImportDiscountAgreement", false);
            this.dgImportDiscountAgreement.DataError += DgImportDiscountAgreement_DataError;
            this.tabImportDiscountAgreements = Page("tabImportDiscountAgreements", "Importera rabattavtal", dgImportDiscountAgreement, tbImportDiscount, btnSelectImportDiscount, btnImportDiscount);

            this.btnExportDiscount = Btn("btnExportDiscount", "Exportera", btnExportDiscount_Click);
            this.dgExportDiscountAgreements = Grid("dgExportDiscountAgreements", false);
            this.dgExportDiscountAgreements.DataError += dgExportDiscountAgreements_DataError;
            this.tabExportDiscountAgreements = Page("tabExportDiscountAgreements", "Exportera rabattavtal", dgExportDiscountAgreements, btnExportDiscount);
            this.tabExportDiscountAgreements.Click += tabExportDiscountAgreements_Click;

            // Orders / invoices
            this.tbImportInvoicesPath = PathBox("tbImportInvoicesPath");
            this.btnImportInvoicesSelectFile = Btn("btnImportInvoicesSelectFile", "Välj fil...", BtnImportInvoicesSelectFile_Click);
            this.btnImportInvoice = Btn("btnImportInvoice", "Importera", BtnImportInvoices_Click);
            this.dgImportInvoicesHist = Grid("dgImportInvoicesHist", false);
            this.dgImportInvoicesHist.DataError += ImportInvoicesGrid_DataError;
            this.tabImportInvoices = Page("tabImportInvoices", "Importera fakturor / order", dgImportInvoicesHist, tbImportInvoicesPath, btnImportInvoicesSelectFile, btnImportInvoice);

            this.tbImportAgreementsPath = PathBox("tbImportAgreementsPath");
            this.btnImportAgreementsSelectFile = Btn("btnImportAgreementsSelectFile", "Välj fil...", BtnImportAgreementsSelectFile_Click);
            this.btnImportAgreements = Btn("btnImportAgreements", "Importera", BtnImportAgreements_Click);
            this.tabImportAgreements = Page("tabImportAgreements", "Importera avtal", null, tbImportAgreementsPath, btnImportAgreementsSelectFile, btnImportAgreements);

            // Customers
            this.btnExportCustomers = Btn("btnExportCustomers", "Exportera", btnExportCustomers_Click);
            this.dgExportCustomers = Grid("dgExportCustomers", false);
            this.tabExportCustomers = Page("tabExportCustomers", "Exportera kunder", dgExportCustomers, btnExportCustomers);

            this.tbImportCustomersPath = PathBox("tbImportCustomersPath");
            this.btImportCustomersChooseFile = Btn("btImportCustomersChooseFile", "Välj fil...", btImportCustomersChooseFile_Click);
            this.btnImportCustomers = Btn("btnImportCustomers", "Importera", btnImportCustomers_Click);
            this.dbviewImportCustomersHistory = Grid("dbviewImportCustomersHistory", true);
            this.dbviewImportCustomersHistory.CellClick += dbviewImportCustomersHistory_CellClick;
            this.TabImportCustomers = Page("TabImportCustomers", "Importera kunder", dbviewImportCustomersHistory, tbImportCustomersPath, btImportCustomersChooseFile, btnImportCustomers);

            // Suppliers
            this.btnExportSuppliers = Btn("btnExportSuppliers", "Exportera", btnExportSuppliers_Click);
            this.dgExportSuppliers = Grid("dgExportSuppliers", false);
            this.tabExportSuppliers = Page("tabExportSuppliers", "Exportera leverantörer", dgExportSuppliers, btnExportSuppliers);

            this.tbImportSuppliersPath = PathBox("tbImportSuppliersPath");
            this.btImportSuppliersChooseFile = Btn("btImportSuppliersChooseFile", "Välj fil...", btImportSuppliersChooseFile_Click);
            this.btnImportSuppliers = Btn("btnImportSuppliers", "Importera", btnImportSuppliers_Click);
            this.dbviewImportSuppliersHistory = Grid("dbviewImportSuppliersHistory", true);
            this.dbviewImportSuppliersHistory.CellClick += dbviewImportSuppliersHistory_CellClick;
            this.tabImportSuppliers = Page("tabImportSuppliers", "Importera leverantörer", dbviewImportSuppliersHistory, tbImportSuppliersPath, btImportSuppliersChooseFile, btnImportSuppliers);

            // Vouchers
            this.tbImportVouchersPath = PathBox("tbImportVouchersPath");
            this.btnSelectVouchers = Btn("btnSelectVouchers", "Välj fil...", btnSelectVouchers_Click);
            this.btnImportVouchers = Btn("btnImportVouchers", "Importera", btnImportVouchers_Click);
            this.dgVouchers = Grid("dgVouchers", false);
            this.tabImportVouchers = Page("tabImportVouchers", "Importera verifikat", dgVouchers, tbImportVouchersPath, btnSelectVouchers, btnImportVouchers);

            // Contacts
            this.btnExportContacts = Btn("btnExportContacts", "Exportera", btnExportContacts_Click);
            this.dgExportContacts = Grid("dgExportContacts", false);
            this.tabExportContacts = Page("tabExportContacts", "Exportera kontakter", dgExportContacts, btnExportContacts);

            this.tbImportContactsPath = PathBox("tbImportContactsPath");
            this.btImportContactsChooseFile = Btn("btImportContactsChooseFile", "Välj fil...", btImportContactsChooseFile_Click);
            this.btnImportContacts = Btn("btnImportContacts", "Importera", btnImportContacts_Click);
            this.dbviewImportContactsHistory = Grid("dbviewImportContactsHistory", true);
            this.dbviewImportContactsHistory.CellClick += dbviewImportContactsHistory_CellClick;
            this.tabImportContacts = Page("tabImportContacts", "Importera kontakter", dbviewImportContactsHistory, tbImportContactsPath, btImportContactsChooseFile, btnImportContacts);

            // Customer articles
            this.btnExportCustomerArticles = Btn("btnExportCustomerArticles", "Exportera", btnExportCustomerArticles_Click);
            this.dgExportCustomerArticles = Grid("dgExportCustomerArticles", false);
            this.tabExportCustomerArticles = Page("tabExportCustomerArticles", "Exportera kundartiklar", dgExportCustomerArticles, btnExportCustomerArticles);

            this.tbImportCustomerArticlesPath = PathBox("tbImportCustomerArticlesPath");
            this.ImportCustomerArticles = Btn("ImportCustomerArticles", "Importera", ImportCustomerArticles_Click);
            this.dgImportCustomerArticles = Grid("dgImportCustomerArticles", false);
            this.tabImportCustomerArticles = Page("tabImportCustomerArticles", "Importera kundartiklar", dgImportCustomerArticles, tbImportCustomerArticlesPath, ImportCustomerArticles);

            // The result
            this.resTree = new TreeView { Name = "resTree", Dock = DockStyle.Fill };
            this.tbresearch = new TextBox { Name = "tbresearch", Width = 200 };
            this.tbresearch.TextChanged += tbresearch_TextChanged;
            this.btnExpandTree = Btn("btnExpandTree", "Expandera", btnExpandTree_Click);
            this.btnExpandErrors = Btn("btnExpandErrors", "Expandera fel", btnExpandErrors_Click);
            this.btnExportExcel = Btn("btnExportExcel", "Exportera till Excel", btnExportExcel_Click);
            this.tabPageResultsTree = Page("tabPageResultsTree", "Resultat", null, new Label { Text = "Sök", AutoSize = true }, tbresearch, btnExpandTree, btnExpandErrors, btnExportExcel);
            this.tabPageResultsTree.Controls.Add(this.resTree);
            this.resTree.BringToFront();

            this.tabControlModules = new TablessControl { Name = "tabControlModules", Dock = DockStyle.Fill };
            this.tabControlModules.TabPages.AddRange(new[] { tabExportArticles, tabImportArticles, tabExportPricelists, tabImportPricelists, tabExportPurchasePrices, tabImportPurchasePrices,
                tabPageManulDelIn, tabPageManulDelOut, tabClearStock, tabImportDiscountAgreements, tabExportDiscountAgreements, tabImportInvoices, tabImportAgreements,
                tabExportCustomers, TabImportCustomers, tabExportSuppliers, tabImportSuppliers, tabImportVouchers, tabExportContacts, tabImportContacts,
                tabExportCustomerArticles, tabImportCustomerArticles, tabPageResultsTree });
            this.tabControlModules.SelectedIndexChanged += tabControlModules_SelectedIndexChanged;

            this.Controls.Add(this.tabControlModules);
            this.Controls.Add(this.labelHeader);
            this.Controls.Add(leftPanel);
            this.Text = "ExcelConnect";
            this.Name = "MainGUI";
            this.ClientSize = new Size(1100, 700);
            this.KeyPreview = true;
            this.KeyDown += MainGUI_KeyDown;
            this.Load += MainGUI_Load;
        }

        private static Button Btn(string name, string text, EventHandler click)
        {
            var b = new Button { Name = name, Text = text, AutoSize = true };
            b.Click += click;
            return b;
        }

        private static TextBox PathBox(string name)
        {
            return new TextBox { Name = name, Width = 400 };
        }

        /// <summary>
        /// A history table. Whole rows are selected, one at a time, so that the context menu finds the row's file.
        /// </summary>
        private DataGridView Grid(string name, bool resultsButton)
        {
            var grid = new DataGridView { Name = name, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
                ContextMenuStrip = this.contextMenuStrip };
            if (resultsButton)
            {
                grid.Columns.Add(new DataGridViewButtonColumn { Name = "colResults", HeaderText = string.Empty, Text = "Visa resultat", UseColumnTextForButtonValue = true,
                    AutoSizeMode = DataGridViewAutoSizeColumnMode.None, Width = 100 });
            }
            return grid;
        }

        /// <summary>
        /// A tab with the routine's fields and buttons at the top and the history below.
        /// </summary>
        private static TabPage Page(string name, string text, DataGridView grid, params Control[] controls)
        {
            var page = new TabPage(text) { Name = name };
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            top.Controls.AddRange(controls);
            if (grid != null)
            {
                grid.Dock = DockStyle.Fill;
                page.Controls.Add(grid);
            }
            page.Controls.Add(top);
            return page;
        }

        private OpenFileDialog openFileDialog;
        private Timer timersearch;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem visaFilIMappToolStripMenuItem;
        private ToolStripMenuItem öppnaFilToolStripMenuItem;
        private ToolStripMenuItem importeraFilIgenToolStripMenuItem;
        private ImageList imageList;
        private Label labelHeader;
        private Button btnOpenExample;
        private Button btnShowLog;

        private TabPage tabExportArticles;
        private ComboBox comboBoxSearchRegistrys;
        private TextBox tbExportArticlesSearchText;
        private Button btnExportArticles;
        private DataGridView dgExportHistory;
        private TabPage tabImportArticles;
        private TextBox tbImportArticlesPath;
        private Button btnImportArticlesSelectFile;
        private Button btnImportArticles;
        private DataGridView dgImportHistory;

        private TabPage tabExportPricelists;
        private TextBox tbExportPricelistsSearchText;
        private ComboBox comboPricelistsRegistrys;
        private ComboBox exportCustomerPricesPriceSourceCB;
        private ComboBox exportCustomerExtraPriceListCB;
        private CheckBox exportCustomerPricesTestRunCheckBox;
        private CheckBox cbExcludeArticleWOPrice;
        private CheckBox cbExcludeClosingFlag;
        private CheckBox cbExcludeInactive;
        private Button btnExportPricelists;
        private DataGridView dgExportPricelistHistory;
        private TabPage tabImportPricelists;
        private TextBox tbImportPricelistsPath;
        private Button btnImportPricelistsSelectFile;
        private Button btnImportPricelists;
        private DataGridView dgImportPricelistsHist;

        private TabPage tabExportPurchasePrices;
        private ComboBox cbExportPurchasePricesCond;
        private TextBox tbExportPurchasePricesSearchCond;
        private Button btnExportPurchasePrices;
        private DataGridView dgExportPurchasePricesHist;
        private TabPage tabImportPurchasePrices;
        private TextBox tbImportPurchasePrices;
        private Button btnSelectImportPurchasePrices;
        private Button btnImportPurchasePrices;
        private DataGridView dgImportPurchasePricesHist;

        private TabPage tabPageManulDelIn;
        private TextBox tbManualDelInPath;
        private Button btnSelectFileManDelIn;
        private DateTimePicker manualDeliveryInDateTimePicker;
        private Button btnImportManDelIn;
        private DataGridView dgHistoryManDelIn;
        private TabPage tabPageManulDelOut;
        private TextBox tbManualDelOutPath;
        private Button btnSelectFileManDelOut;
        private DateTimePicker manualDeliveryOutDateTimePicker;
        private Button btnImportManDelOut;
        private DataGridView dgHistoryManDelOut;
        private TabPage tabClearStock;
        private DateTimePicker dtClearStock;
        private Button btnClearStock;
        private DataGridView dgHistoryClearStock;

        private TabPage tabImportDiscountAgreements;
        private TextBox tbImportDiscount;
        private Button btnSelectImportDiscount;
        private Button btnImportDiscount;
        private DataGridView dgImportDiscountAgreement;
        private TabPage tabExportDiscountAgreements;
        private Button btnExportDiscount;
        private DataGridView dgExportDiscountAgreements;

        private TabPage tabImportInvoices;
        private TextBox tbImportInvoicesPath;
        private Button btnImportInvoicesSelectFile;
        private Button btnImportInvoice;
        private DataGridView dgImportInvoicesHist;
        private TabPage tabImportAgreements;
        private TextBox tbImportAgreementsPath;
        private Button btnImportAgreementsSelectFile;
        private Button btnImportAgreements;

        private TabPage tabExportCustomers;
        private Button btnExportCustomers;
        private DataGridView dgExportCustomers;
        private TabPage TabImportCustomers;
        private TextBox tbImportCustomersPath;
        private Button btImportCustomersChooseFile;
        private Button btnImportCustomers;
        private DataGridView dbviewImportCustomersHistory;

        private TabPage tabExportSuppliers;
        private Button btnExportSuppliers;
        private DataGridView dgExportSuppliers;
        private TabPage tabImportSuppliers;
        private TextBox tbImportSuppliersPath;
        private Button btImportSuppliersChooseFile;
        private Button btnImportSuppliers;
        private DataGridView dbviewImportSuppliersHistory;

        private TabPage tabImportVouchers;
        private TextBox tbImportVouchersPath;
        private Button btnSelectVouchers;
        private Button btnImportVouchers;
        private DataGridView dgVouchers;

        private TabPage tabExportContacts;
        private Button btnExportContacts;
        private DataGridView dgExportContacts;
        private TabPage tabImportContacts;
        private TextBox tbImportContactsPath;
        private Button btImportContactsChooseFile;
        private Button btnImportContacts;
        private DataGridView dbviewImportContactsHistory;

        private TabPage tabExportCustomerArticles;
        private DataGridView dgExportCustomerArticles;
        private TabPage tabImportCustomerArticles;
        private DataGridView dgImportCustomerArticles;

        private TextBox tbresearch;
        private Button btnExpandTree;
        private Button btnExpandErrors;
        private Button btnExportExcel;
    }
}
