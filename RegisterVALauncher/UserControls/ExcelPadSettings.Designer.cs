namespace RegisterVALauncher.UserControls
{
    partial class ExcelPadSettings
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            pMappingsTop = new System.Windows.Forms.Panel();
            comboRoutine = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
            pMappingsMiddleHolder = new System.Windows.Forms.Panel();
            tabModulesInner = new BELNOLIOCommonViews.Components.TablessControl();
            tabExportArticles = new System.Windows.Forms.TabPage();
            tabControlExportArticles = new System.Windows.Forms.TabControl();
            tabExportArticlesGeneral = new System.Windows.Forms.TabPage();
            rgSearchStrategy = new BELNOLIOCommonViews.Components.RadioGroupBox();
            rbExportArticlesLanguages = new BELNOLIOCommonViews.Components.RadioGroupBox();
            rbExportArticlesOpenExcel = new BELNOLIOCommonViews.Components.RadioGroupBox();
            rgSQLAPI = new BELNOLIOCommonViews.Components.RadioGroupBox();
            cbExportArticlesDefRegistry = new System.Windows.Forms.ComboBox();
            cbArticlesExportTranslateBarcodeTypes = new System.Windows.Forms.CheckBox();
            cbArticlesExportInactive = new System.Windows.Forms.CheckBox();
            btnDefaultExportArticles = new System.Windows.Forms.Button();
            label5 = new System.Windows.Forms.Label();
            tbDefaultExportPath = new System.Windows.Forms.TextBox();
            tbExportArticlesDefFilter = new System.Windows.Forms.TextBox();
            tbArticleExportDataSheet = new System.Windows.Forms.TextBox();
            label15 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            tabExportArticlesMappings = new System.Windows.Forms.TabPage();
            comboExportArticlesMappingsmode = new System.Windows.Forms.ComboBox();
            pExportArticleMappingsHolder = new System.Windows.Forms.Panel();
            labelExportArticleManualLicense = new System.Windows.Forms.Label();
            ucArticlesMappings = new UCMappings();
            label6 = new System.Windows.Forms.Label();
            tabExportArticlesPricelists = new System.Windows.Forms.TabPage();
            ucPricelists1 = new UCPricelists();
            tabImportArticles = new System.Windows.Forms.TabPage();
            tabControlImportArticles = new System.Windows.Forms.TabControl();
            tabImportArticlesGeneral = new System.Windows.Forms.TabPage();
            rgLongTexts = new BELNOLIOCommonViews.Components.RadioGroupBox();
            cbImportArticlesCustomFieldExcelCol = new System.Windows.Forms.ComboBox();
            cbImportArticlesKey = new System.Windows.Forms.ComboBox();
            label46 = new System.Windows.Forms.Label();
            label45 = new System.Windows.Forms.Label();
            label44 = new System.Windows.Forms.Label();
            label21 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            tbImportArticlesCustomFieldSQL = new System.Windows.Forms.TextBox();
            tbImportSheet = new System.Windows.Forms.TextBox();
            cbImportSelectSheet = new System.Windows.Forms.CheckBox();
            tbDefaultImportPath = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            btnDefaultImportArticles = new System.Windows.Forms.Button();
            tabImportArticlesAddUpdate = new System.Windows.Forms.TabPage();
            gbImportQtys = new BELNOLIOCommonViews.Components.RadioGroupBox();
            groupBox6 = new System.Windows.Forms.GroupBox();
            cbRulesArticleNamesNotExists = new System.Windows.Forms.ComboBox();
            cbRulesSuppliersNotExists = new System.Windows.Forms.ComboBox();
            cbRulesPricelistsNotExists = new System.Windows.Forms.ComboBox();
            btnResetRulesDef = new System.Windows.Forms.Button();
            cbRulesArticleNamesExists = new System.Windows.Forms.ComboBox();
            cbRulesSuppliersExists = new System.Windows.Forms.ComboBox();
            cbRulesPricelistsExists = new System.Windows.Forms.ComboBox();
            cbRulesCountryNotExists = new System.Windows.Forms.ComboBox();
            cbRulesCountryExists = new System.Windows.Forms.ComboBox();
            cbRulesUnitsNotExists = new System.Windows.Forms.ComboBox();
            cbRulesUnitsExists = new System.Windows.Forms.ComboBox();
            cbRulesKontNotExists = new System.Windows.Forms.ComboBox();
            cbRulesKontExists = new System.Windows.Forms.ComboBox();
            cbRulesArtGroupsNotExists = new System.Windows.Forms.ComboBox();
            cbRulesArtGroupsExists = new System.Windows.Forms.ComboBox();
            label25 = new System.Windows.Forms.Label();
            cbRulesArticlesNotExists = new System.Windows.Forms.ComboBox();
            label20 = new System.Windows.Forms.Label();
            cbRulesArticlesExists = new System.Windows.Forms.ComboBox();
            label12 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            tabImportArticlesPricelists = new System.Windows.Forms.TabPage();
            ucPricelists2 = new UCPricelists();
            tabExportPricelists = new System.Windows.Forms.TabPage();
            tabControlExportPricelists = new System.Windows.Forms.TabControl();
            tabExportPricelistsGeneral = new System.Windows.Forms.TabPage();
            rbExportPricelistsOpenExcel = new BELNOLIOCommonViews.Components.RadioGroupBox();
            cbPricelistsExportDefFilterReg = new System.Windows.Forms.ComboBox();
            cbPricelistsExportInactiveArticles = new System.Windows.Forms.CheckBox();
            tbPricelistsExportDefFilter = new System.Windows.Forms.TextBox();
            btnDefaultExportPricelists = new System.Windows.Forms.Button();
            label18 = new System.Windows.Forms.Label();
            label16 = new System.Windows.Forms.Label();
            label17 = new System.Windows.Forms.Label();
            tbPricelistsExportDefaultPathExport = new System.Windows.Forms.TextBox();
            tbPricelistsExportSheet = new System.Windows.Forms.TextBox();
            tabExportPricelistsMappings = new System.Windows.Forms.TabPage();
            panel1 = new System.Windows.Forms.Panel();
            labelExportPricelistManualLicense = new System.Windows.Forms.Label();
            ucPricelistMappings = new UCMappings();
            label19 = new System.Windows.Forms.Label();
            comboExportPricelistsMappingsmode = new System.Windows.Forms.ComboBox();
            tabImportPricelists = new System.Windows.Forms.TabPage();
            cbImportPricelistsSelectSheet = new System.Windows.Forms.CheckBox();
            label38 = new System.Windows.Forms.Label();
            tbImportPricelistsDefaultSheet = new System.Windows.Forms.TextBox();
            rgPricelistImportImportMode = new BELNOLIOCommonViews.Components.RadioGroupBox();
            tabExportPurchasePrices = new System.Windows.Forms.TabPage();
            rbExportPurchasePricesOpenExcel = new BELNOLIOCommonViews.Components.RadioGroupBox();
            cbPurchasePricesExportDefFilterReg = new System.Windows.Forms.ComboBox();
            tbPurchasePricesExportDefFilter = new System.Windows.Forms.TextBox();
            btnDefaultExportPurchasePrices = new System.Windows.Forms.Button();
            label22 = new System.Windows.Forms.Label();
            label23 = new System.Windows.Forms.Label();
            label24 = new System.Windows.Forms.Label();
            tbPurchasePricesExportDefaultPathExport = new System.Windows.Forms.TextBox();
            tbPurchasePricesExportSheet = new System.Windows.Forms.TextBox();
            tabImportPurchasePrices = new System.Windows.Forms.TabPage();
            rgPurchasePricesLongTexts = new BELNOLIOCommonViews.Components.RadioGroupBox();
            gbImportPurchaseQtys = new BELNOLIOCommonViews.Components.RadioGroupBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            btnResetDefault = new System.Windows.Forms.Button();
            cbRulesPurchasePricesNotExists = new System.Windows.Forms.ComboBox();
            cbRulesPurchasePricesExists = new System.Windows.Forms.ComboBox();
            label33 = new System.Windows.Forms.Label();
            label34 = new System.Windows.Forms.Label();
            label35 = new System.Windows.Forms.Label();
            label26 = new System.Windows.Forms.Label();
            tbPurchasePricesImportSheet = new System.Windows.Forms.TextBox();
            cbImportPurchasePricesSelectSheetOnImport = new System.Windows.Forms.CheckBox();
            tbPurchasePricesImportDefPath = new System.Windows.Forms.TextBox();
            label27 = new System.Windows.Forms.Label();
            btnDefaultImportPurchasePrices = new System.Windows.Forms.Button();
            tabExportDiscount = new System.Windows.Forms.TabPage();
            rgExportDOpenExcel = new BELNOLIOCommonViews.Components.RadioGroupBox();
            btnExportDSelectPath = new System.Windows.Forms.Button();
            label36 = new System.Windows.Forms.Label();
            label37 = new System.Windows.Forms.Label();
            tbExportDDefPath = new System.Windows.Forms.TextBox();
            tbExportDDefSheet = new System.Windows.Forms.TextBox();
            tabImportDiscount = new System.Windows.Forms.TabPage();
            rgDiscountLongTexts = new BELNOLIOCommonViews.Components.RadioGroupBox();
            rgImportRowDMode = new BELNOLIOCommonViews.Components.RadioGroupBox();
            groupBox2 = new System.Windows.Forms.GroupBox();
            button1 = new System.Windows.Forms.Button();
            cbNotDiscountExists = new System.Windows.Forms.ComboBox();
            cbDiscountExists = new System.Windows.Forms.ComboBox();
            label28 = new System.Windows.Forms.Label();
            label29 = new System.Windows.Forms.Label();
            label30 = new System.Windows.Forms.Label();
            label31 = new System.Windows.Forms.Label();
            tbImportDefSheet = new System.Windows.Forms.TextBox();
            cbImportDSelectSheetOnImport = new System.Windows.Forms.CheckBox();
            tbImportDDefPath = new System.Windows.Forms.TextBox();
            label32 = new System.Windows.Forms.Label();
            btnImportDSelectPath = new System.Windows.Forms.Button();
            tabImportInvoices = new System.Windows.Forms.TabPage();
            cbImportInvoiceRoundMax = new System.Windows.Forms.CheckBox();
            label41 = new System.Windows.Forms.Label();
            cbImportInvoiceChangeToCreditForNegativeInvoices = new System.Windows.Forms.CheckBox();
            cbImportInvoicesIgnoreZeroInvoices = new System.Windows.Forms.CheckBox();
            comboBox1 = new System.Windows.Forms.ComboBox();
            label39 = new System.Windows.Forms.Label();
            tbImportInvoiceSheet = new System.Windows.Forms.TextBox();
            cbImportInvoicesSelectSheet = new System.Windows.Forms.CheckBox();
            tbImportInvoicesDefaultPath = new System.Windows.Forms.TextBox();
            label40 = new System.Windows.Forms.Label();
            button2 = new System.Windows.Forms.Button();
            tabExportCustomers = new System.Windows.Forms.TabPage();
            cbCustomersExportFTP = new System.Windows.Forms.CheckBox();
            rbExportCustomersOpenExcel = new BELNOLIOCommonViews.Components.RadioGroupBox();
            btnDefaultExportCustomers = new System.Windows.Forms.Button();
            label42 = new System.Windows.Forms.Label();
            label43 = new System.Windows.Forms.Label();
            tbCustomersExportDefaultPathExport = new System.Windows.Forms.TextBox();
            tbCustomersExportSheet = new System.Windows.Forms.TextBox();
            tabImportVouchers = new System.Windows.Forms.TabPage();
            pVoucherMappings = new System.Windows.Forms.Panel();
            cbImportVouchersMappings = new System.Windows.Forms.CheckBox();
            label49 = new System.Windows.Forms.Label();
            label47 = new System.Windows.Forms.Label();
            tbVoucherThousandsSeparator = new System.Windows.Forms.TextBox();
            tbImportVouchersSheet = new System.Windows.Forms.TextBox();
            cbImportVouchersSelectSheet = new System.Windows.Forms.CheckBox();
            tbImportVouchersDefaultPath = new System.Windows.Forms.TextBox();
            label48 = new System.Windows.Forms.Label();
            button3 = new System.Windows.Forms.Button();
            tabImportAgreements = new System.Windows.Forms.TabPage();
            label50 = new System.Windows.Forms.Label();
            tbImportAgreementsSheet = new System.Windows.Forms.TextBox();
            cbImportAgreementsSelectSheet = new System.Windows.Forms.CheckBox();
            tbImportAgreementsDefaultPath = new System.Windows.Forms.TextBox();
            label51 = new System.Windows.Forms.Label();
            button4 = new System.Windows.Forms.Button();
            tabImportCustomers = new System.Windows.Forms.TabPage();
            tabControl1 = new System.Windows.Forms.TabControl();
            tabPage1 = new System.Windows.Forms.TabPage();
            label56 = new System.Windows.Forms.Label();
            tbStandardSheetImportCustomer = new System.Windows.Forms.TextBox();
            ckbChooseSheetImportCustomer = new System.Windows.Forms.CheckBox();
            tbStandardFilePathImportCustomer = new System.Windows.Forms.TextBox();
            label57 = new System.Windows.Forms.Label();
            btChooseStandardFilePathImportCustomer = new System.Windows.Forms.Button();
            tabPage2 = new System.Windows.Forms.TabPage();
            groupBox3 = new System.Windows.Forms.GroupBox();
            cbIfCustomerDoesntExist = new System.Windows.Forms.ComboBox();
            cbIfCustomerExist = new System.Windows.Forms.ComboBox();
            label65 = new System.Windows.Forms.Label();
            label66 = new System.Windows.Forms.Label();
            label67 = new System.Windows.Forms.Label();
            tabImportSuppliers = new System.Windows.Forms.TabPage();
            tabControl2 = new System.Windows.Forms.TabControl();
            tabPage3 = new System.Windows.Forms.TabPage();
            label52 = new System.Windows.Forms.Label();
            tbStandardSheetImportSupplier = new System.Windows.Forms.TextBox();
            ckbChooseSheetImportSupplier = new System.Windows.Forms.CheckBox();
            tbStandardFilePathImportSupplier = new System.Windows.Forms.TextBox();
            label53 = new System.Windows.Forms.Label();
            btChooseStandardFilePathImportSupplier = new System.Windows.Forms.Button();
            tabPage4 = new System.Windows.Forms.TabPage();
            groupBox4 = new System.Windows.Forms.GroupBox();
            cbIfSupplierDoesntExist = new System.Windows.Forms.ComboBox();
            cbIfSupplierExist = new System.Windows.Forms.ComboBox();
            label54 = new System.Windows.Forms.Label();
            label55 = new System.Windows.Forms.Label();
            label58 = new System.Windows.Forms.Label();
            tabExportSuppliers = new System.Windows.Forms.TabPage();
            cbSuppliersExportFTP = new System.Windows.Forms.CheckBox();
            rbExportSuppliersOpenExcel = new BELNOLIOCommonViews.Components.RadioGroupBox();
            btnDefaultExportSuppliers = new System.Windows.Forms.Button();
            label59 = new System.Windows.Forms.Label();
            label60 = new System.Windows.Forms.Label();
            tbSuppliersExportDefaultPathExport = new System.Windows.Forms.TextBox();
            tbSuppliersExportSheet = new System.Windows.Forms.TextBox();
            tabImportContacts = new System.Windows.Forms.TabPage();
            tabControl3 = new System.Windows.Forms.TabControl();
            tabPage5 = new System.Windows.Forms.TabPage();
            label61 = new System.Windows.Forms.Label();
            tbStandardSheetImportContact = new System.Windows.Forms.TextBox();
            ckbChooseSheetImportContact = new System.Windows.Forms.CheckBox();
            tbStandardFilePathImportContact = new System.Windows.Forms.TextBox();
            label62 = new System.Windows.Forms.Label();
            btChooseStandardFilePathImportContact = new System.Windows.Forms.Button();
            tabPage6 = new System.Windows.Forms.TabPage();
            groupBox5 = new System.Windows.Forms.GroupBox();
            cbIfContactDoesntExist = new System.Windows.Forms.ComboBox();
            cbIfContactExist = new System.Windows.Forms.ComboBox();
            label63 = new System.Windows.Forms.Label();
            label64 = new System.Windows.Forms.Label();
            label68 = new System.Windows.Forms.Label();
            tabExportContacts = new System.Windows.Forms.TabPage();
            cbContactsExportFTP = new System.Windows.Forms.CheckBox();
            rbExportContactsOpenExcel = new BELNOLIOCommonViews.Components.RadioGroupBox();
            btnDefaultExportContacts = new System.Windows.Forms.Button();
            label69 = new System.Windows.Forms.Label();
            label70 = new System.Windows.Forms.Label();
            tbContactsExportDefaultPathExport = new System.Windows.Forms.TextBox();
            tbContactsExportSheet = new System.Windows.Forms.TextBox();
            tabCustomerArticleImport = new System.Windows.Forms.TabPage();
            tabControlImportCustomerArticles = new System.Windows.Forms.TabControl();
            tabPage9 = new System.Windows.Forms.TabPage();
            label71 = new System.Windows.Forms.Label();
            tbStandardFilePathImportCustomerArticle = new System.Windows.Forms.TextBox();
            ckbChooseSheetImportCustomerArticle = new System.Windows.Forms.CheckBox();
            tbStandardSheetImportCustomerArticle = new System.Windows.Forms.TextBox();
            label72 = new System.Windows.Forms.Label();
            button5 = new System.Windows.Forms.Button();
            tabPage10 = new System.Windows.Forms.TabPage();
            groupBox7 = new System.Windows.Forms.GroupBox();
            cbIfCustomerArticleDoesntExist = new System.Windows.Forms.ComboBox();
            cbIfCustomerArticleExist = new System.Windows.Forms.ComboBox();
            label73 = new System.Windows.Forms.Label();
            label74 = new System.Windows.Forms.Label();
            label75 = new System.Windows.Forms.Label();
            tabCustomerArticleExport = new System.Windows.Forms.TabPage();
            cbCustomerArticlesExportFTP = new System.Windows.Forms.CheckBox();
            rbExportCustomerArticlesOpenExcel = new BELNOLIOCommonViews.Components.RadioGroupBox();
            button6 = new System.Windows.Forms.Button();
            label76 = new System.Windows.Forms.Label();
            label77 = new System.Windows.Forms.Label();
            tbCustomerArticlesExportSheet = new System.Windows.Forms.TextBox();
            tbCustomerArticlesExportDefaultPathExport = new System.Windows.Forms.TextBox();
            filedialog = new System.Windows.Forms.OpenFileDialog();
            folderbrowser = new System.Windows.Forms.FolderBrowserDialog();
            directoryEntry1 = new System.DirectoryServices.DirectoryEntry();
            bindingSource = new System.Windows.Forms.BindingSource(components);
            pMappingsTop.SuspendLayout();
            pMappingsMiddleHolder.SuspendLayout();
            tabModulesInner.SuspendLayout();
            tabExportArticles.SuspendLayout();
            tabControlExportArticles.SuspendLayout();
            tabExportArticlesGeneral.SuspendLayout();
            tabExportArticlesMappings.SuspendLayout();
            pExportArticleMappingsHolder.SuspendLayout();
            tabExportArticlesPricelists.SuspendLayout();
            tabImportArticles.SuspendLayout();
            tabControlImportArticles.SuspendLayout();
            tabImportArticlesGeneral.SuspendLayout();
            tabImportArticlesAddUpdate.SuspendLayout();
            groupBox6.SuspendLayout();
            tabImportArticlesPricelists.SuspendLayout();
            tabExportPricelists.SuspendLayout();
            tabControlExportPricelists.SuspendLayout();
            tabExportPricelistsGeneral.SuspendLayout();
            tabExportPricelistsMappings.SuspendLayout();
            panel1.SuspendLayout();
            tabImportPricelists.SuspendLayout();
            tabExportPurchasePrices.SuspendLayout();
            tabImportPurchasePrices.SuspendLayout();
            groupBox1.SuspendLayout();
            tabExportDiscount.SuspendLayout();
            tabImportDiscount.SuspendLayout();
            groupBox2.SuspendLayout();
            tabImportInvoices.SuspendLayout();
            tabExportCustomers.SuspendLayout();
            tabImportVouchers.SuspendLayout();
            tabImportAgreements.SuspendLayout();
            tabImportCustomers.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            tabPage2.SuspendLayout();
            groupBox3.SuspendLayout();
            tabImportSuppliers.SuspendLayout();
            tabControl2.SuspendLayout();
            tabPage3.SuspendLayout();
            tabPage4.SuspendLayout();
            groupBox4.SuspendLayout();
            tabExportSuppliers.SuspendLayout();
            tabImportContacts.SuspendLayout();
            tabControl3.SuspendLayout();
            tabPage5.SuspendLayout();
            tabPage6.SuspendLayout();
            groupBox5.SuspendLayout();
            tabExportContacts.SuspendLayout();
            tabCustomerArticleImport.SuspendLayout();
            tabControlImportCustomerArticles.SuspendLayout();
            tabPage9.SuspendLayout();
            tabPage10.SuspendLayout();
            groupBox7.SuspendLayout();
            tabCustomerArticleExport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)bindingSource).BeginInit();
            SuspendLayout();
            // 
            // pMappingsTop
            // 
            pMappingsTop.Controls.Add(comboRoutine);
            pMappingsTop.Controls.Add(label2);
            pMappingsTop.Dock = System.Windows.Forms.DockStyle.Top;
            pMappingsTop.Location = new System.Drawing.Point(0, 0);
            pMappingsTop.Name = "pMappingsTop";
            pMappingsTop.Size = new System.Drawing.Size(959, 40);
            pMappingsTop.TabIndex = 5;
            // 
            // comboRoutine
            // 
            comboRoutine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboRoutine.FormattingEnabled = true;
            comboRoutine.Items.AddRange(new object[] { "Artiklar - Export", "Artiklar - Import", "Kunder/Prislistor - Export", "Prislistor - Import", "Inköpspriser - Export", "Inköpspriser - Import", "Rabattavtal - Export", "Rabattavtal - Import", "Import - Fakturor", "Export - Kunder", "Import - Verifikat", "Import - Avtal", "Import - Kunder", "Import - Leverantörer", "Export- Leverantörer", "Import - Kundartiklar", "Export - Kundartiklar" });
            comboRoutine.Location = new System.Drawing.Point(61, 10);
            comboRoutine.Name = "comboRoutine";
            comboRoutine.Size = new System.Drawing.Size(194, 21);
            comboRoutine.TabIndex = 4;
            comboRoutine.SelectedIndexChanged += comboRoutine_SelectedIndexChanged;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label2.Location = new System.Drawing.Point(14, 13);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(42, 15);
            label2.TabIndex = 1;
            label2.Text = "Modul";
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // pMappingsMiddleHolder
            // 
            pMappingsMiddleHolder.AutoScroll = true;
            pMappingsMiddleHolder.Controls.Add(tabModulesInner);
            pMappingsMiddleHolder.Dock = System.Windows.Forms.DockStyle.Fill;
            pMappingsMiddleHolder.Location = new System.Drawing.Point(0, 40);
            pMappingsMiddleHolder.Name = "pMappingsMiddleHolder";
            pMappingsMiddleHolder.Size = new System.Drawing.Size(959, 702);
            pMappingsMiddleHolder.TabIndex = 4;
            // 
            // tabModulesInner
            // 
            tabModulesInner.Controls.Add(tabExportArticles);
            tabModulesInner.Controls.Add(tabImportArticles);
            tabModulesInner.Controls.Add(tabExportPricelists);
            tabModulesInner.Controls.Add(tabImportPricelists);
            tabModulesInner.Controls.Add(tabExportPurchasePrices);
            tabModulesInner.Controls.Add(tabImportPurchasePrices);
            tabModulesInner.Controls.Add(tabExportDiscount);
            tabModulesInner.Controls.Add(tabImportDiscount);
            tabModulesInner.Controls.Add(tabImportInvoices);
            tabModulesInner.Controls.Add(tabExportCustomers);
            tabModulesInner.Controls.Add(tabImportVouchers);
            tabModulesInner.Controls.Add(tabImportAgreements);
            tabModulesInner.Controls.Add(tabImportCustomers);
            tabModulesInner.Controls.Add(tabImportSuppliers);
            tabModulesInner.Controls.Add(tabExportSuppliers);
            tabModulesInner.Controls.Add(tabImportContacts);
            tabModulesInner.Controls.Add(tabExportContacts);
            tabModulesInner.Controls.Add(tabCustomerArticleImport);
            tabModulesInner.Controls.Add(tabCustomerArticleExport);
            tabModulesInner.Dock = System.Windows.Forms.DockStyle.Fill;
            tabModulesInner.Location = new System.Drawing.Point(0, 0);
            tabModulesInner.Name = "tabModulesInner";
            tabModulesInner.SelectedIndex = 0;
            tabModulesInner.Size = new System.Drawing.Size(959, 702);
            tabModulesInner.TabIndex = 5;
            // 
            // tabExportArticles
            // 
            tabExportArticles.Controls.Add(tabControlExportArticles);
            tabExportArticles.Location = new System.Drawing.Point(4, 22);
            tabExportArticles.Name = "tabExportArticles";
            tabExportArticles.Padding = new System.Windows.Forms.Padding(3);
            tabExportArticles.Size = new System.Drawing.Size(951, 676);
            tabExportArticles.TabIndex = 1;
            tabExportArticles.Text = "Export artiklar";
            tabExportArticles.UseVisualStyleBackColor = true;
            // 
            // tabControlExportArticles
            // 
            tabControlExportArticles.Controls.Add(tabExportArticlesGeneral);
            tabControlExportArticles.Controls.Add(tabExportArticlesMappings);
            tabControlExportArticles.Controls.Add(tabExportArticlesPricelists);
            tabControlExportArticles.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControlExportArticles.Location = new System.Drawing.Point(3, 3);
            tabControlExportArticles.Name = "tabControlExportArticles";
            tabControlExportArticles.SelectedIndex = 0;
            tabControlExportArticles.Size = new System.Drawing.Size(945, 670);
            tabControlExportArticles.TabIndex = 9;
            // 
            // tabExportArticlesGeneral
            // 
            tabExportArticlesGeneral.AutoScroll = true;
            tabExportArticlesGeneral.Controls.Add(rgSearchStrategy);
            tabExportArticlesGeneral.Controls.Add(rbExportArticlesLanguages);
            tabExportArticlesGeneral.Controls.Add(rbExportArticlesOpenExcel);
            tabExportArticlesGeneral.Controls.Add(rgSQLAPI);
            tabExportArticlesGeneral.Controls.Add(cbExportArticlesDefRegistry);
            tabExportArticlesGeneral.Controls.Add(cbArticlesExportTranslateBarcodeTypes);
            tabExportArticlesGeneral.Controls.Add(cbArticlesExportInactive);
            tabExportArticlesGeneral.Controls.Add(btnDefaultExportArticles);
            tabExportArticlesGeneral.Controls.Add(label5);
            tabExportArticlesGeneral.Controls.Add(tbDefaultExportPath);
            tabExportArticlesGeneral.Controls.Add(tbExportArticlesDefFilter);
            tabExportArticlesGeneral.Controls.Add(tbArticleExportDataSheet);
            tabExportArticlesGeneral.Controls.Add(label15);
            tabExportArticlesGeneral.Controls.Add(label1);
            tabExportArticlesGeneral.Location = new System.Drawing.Point(4, 22);
            tabExportArticlesGeneral.Name = "tabExportArticlesGeneral";
            tabExportArticlesGeneral.Padding = new System.Windows.Forms.Padding(3);
            tabExportArticlesGeneral.Size = new System.Drawing.Size(937, 644);
            tabExportArticlesGeneral.TabIndex = 0;
            tabExportArticlesGeneral.Text = "Generellt";
            tabExportArticlesGeneral.UseVisualStyleBackColor = true;
            // 
            // rgSearchStrategy
            // 
            rgSearchStrategy.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rgSearchStrategy.Location = new System.Drawing.Point(20, 454);
            rgSearchStrategy.Name = "rgSearchStrategy";
            rgSearchStrategy.Selected = 0;
            rgSearchStrategy.Size = new System.Drawing.Size(896, 93);
            rgSearchStrategy.TabIndex = 21;
            rgSearchStrategy.TabStop = false;
            rgSearchStrategy.Text = "Sökstrategi";
            // 
            // rbExportArticlesLanguages
            // 
            rbExportArticlesLanguages.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rbExportArticlesLanguages.Location = new System.Drawing.Point(20, 315);
            rbExportArticlesLanguages.Name = "rbExportArticlesLanguages";
            rbExportArticlesLanguages.Selected = 0;
            rbExportArticlesLanguages.Size = new System.Drawing.Size(896, 133);
            rbExportArticlesLanguages.TabIndex = 21;
            rbExportArticlesLanguages.TabStop = false;
            rbExportArticlesLanguages.Text = "Språk som exporteras";
            // 
            // rbExportArticlesOpenExcel
            // 
            rbExportArticlesOpenExcel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rbExportArticlesOpenExcel.Location = new System.Drawing.Point(20, 216);
            rbExportArticlesOpenExcel.Name = "rbExportArticlesOpenExcel";
            rbExportArticlesOpenExcel.Selected = 0;
            rbExportArticlesOpenExcel.Size = new System.Drawing.Size(896, 93);
            rbExportArticlesOpenExcel.TabIndex = 20;
            rbExportArticlesOpenExcel.TabStop = false;
            rbExportArticlesOpenExcel.Text = "Öppna Excel";
            // 
            // rgSQLAPI
            // 
            rgSQLAPI.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rgSQLAPI.Location = new System.Drawing.Point(20, 117);
            rgSQLAPI.Name = "rgSQLAPI";
            rgSQLAPI.Selected = 0;
            rgSQLAPI.Size = new System.Drawing.Size(896, 93);
            rgSQLAPI.TabIndex = 20;
            rgSQLAPI.TabStop = false;
            rgSQLAPI.Text = "SQL/API";
            // 
            // cbExportArticlesDefRegistry
            // 
            cbExportArticlesDefRegistry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbExportArticlesDefRegistry.FormattingEnabled = true;
            cbExportArticlesDefRegistry.Location = new System.Drawing.Point(283, 64);
            cbExportArticlesDefRegistry.Name = "cbExportArticlesDefRegistry";
            cbExportArticlesDefRegistry.Size = new System.Drawing.Size(131, 21);
            cbExportArticlesDefRegistry.TabIndex = 11;
            // 
            // cbArticlesExportTranslateBarcodeTypes
            // 
            cbArticlesExportTranslateBarcodeTypes.AutoSize = true;
            cbArticlesExportTranslateBarcodeTypes.Location = new System.Drawing.Point(162, 94);
            cbArticlesExportTranslateBarcodeTypes.Name = "cbArticlesExportTranslateBarcodeTypes";
            cbArticlesExportTranslateBarcodeTypes.Size = new System.Drawing.Size(144, 17);
            cbArticlesExportTranslateBarcodeTypes.TabIndex = 18;
            cbArticlesExportTranslateBarcodeTypes.Text = "Översätt streckkodstyper";
            cbArticlesExportTranslateBarcodeTypes.UseVisualStyleBackColor = true;
            // 
            // cbArticlesExportInactive
            // 
            cbArticlesExportInactive.AutoSize = true;
            cbArticlesExportInactive.Location = new System.Drawing.Point(20, 94);
            cbArticlesExportInactive.Name = "cbArticlesExportInactive";
            cbArticlesExportInactive.Size = new System.Drawing.Size(145, 17);
            cbArticlesExportInactive.TabIndex = 19;
            cbArticlesExportInactive.Text = "Exportera inaktiva artiklar";
            cbArticlesExportInactive.UseVisualStyleBackColor = true;
            // 
            // btnDefaultExportArticles
            // 
            btnDefaultExportArticles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnDefaultExportArticles.Location = new System.Drawing.Point(824, 37);
            btnDefaultExportArticles.Name = "btnDefaultExportArticles";
            btnDefaultExportArticles.Size = new System.Drawing.Size(75, 23);
            btnDefaultExportArticles.TabIndex = 17;
            btnDefaultExportArticles.Text = "Bläddra";
            btnDefaultExportArticles.UseVisualStyleBackColor = true;
            btnDefaultExportArticles.Click += btnDefaultExportArticles_Click_1;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(20, 42);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(117, 13);
            label5.TabIndex = 16;
            label5.Text = "Standardsökväg export";
            // 
            // tbDefaultExportPath
            // 
            tbDefaultExportPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbDefaultExportPath.Location = new System.Drawing.Point(143, 39);
            tbDefaultExportPath.Name = "tbDefaultExportPath";
            tbDefaultExportPath.Size = new System.Drawing.Size(675, 20);
            tbDefaultExportPath.TabIndex = 15;
            // 
            // tbExportArticlesDefFilter
            // 
            tbExportArticlesDefFilter.Location = new System.Drawing.Point(143, 65);
            tbExportArticlesDefFilter.Name = "tbExportArticlesDefFilter";
            tbExportArticlesDefFilter.Size = new System.Drawing.Size(134, 20);
            tbExportArticlesDefFilter.TabIndex = 12;
            // 
            // tbArticleExportDataSheet
            // 
            tbArticleExportDataSheet.Location = new System.Drawing.Point(143, 13);
            tbArticleExportDataSheet.Name = "tbArticleExportDataSheet";
            tbArticleExportDataSheet.Size = new System.Drawing.Size(134, 20);
            tbArticleExportDataSheet.TabIndex = 13;
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Location = new System.Drawing.Point(20, 68);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(45, 13);
            label15.TabIndex = 9;
            label15.Text = "Std-filter";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(20, 16);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(70, 13);
            label1.TabIndex = 10;
            label1.Text = "Standardblad";
            // 
            // tabExportArticlesMappings
            // 
            tabExportArticlesMappings.Controls.Add(comboExportArticlesMappingsmode);
            tabExportArticlesMappings.Controls.Add(pExportArticleMappingsHolder);
            tabExportArticlesMappings.Controls.Add(label6);
            tabExportArticlesMappings.Location = new System.Drawing.Point(4, 22);
            tabExportArticlesMappings.Name = "tabExportArticlesMappings";
            tabExportArticlesMappings.Padding = new System.Windows.Forms.Padding(3);
            tabExportArticlesMappings.Size = new System.Drawing.Size(937, 644);
            tabExportArticlesMappings.TabIndex = 1;
            tabExportArticlesMappings.Text = "Mappningar";
            tabExportArticlesMappings.UseVisualStyleBackColor = true;
            // 
            // comboExportArticlesMappingsmode
            // 
            comboExportArticlesMappingsmode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboExportArticlesMappingsmode.FormattingEnabled = true;
            comboExportArticlesMappingsmode.Location = new System.Drawing.Point(89, 21);
            comboExportArticlesMappingsmode.Name = "comboExportArticlesMappingsmode";
            comboExportArticlesMappingsmode.Size = new System.Drawing.Size(155, 21);
            comboExportArticlesMappingsmode.TabIndex = 2;
            comboExportArticlesMappingsmode.SelectedIndexChanged += comboExportArticlesMappingsmode_SelectedIndexChanged;
            // 
            // pExportArticleMappingsHolder
            // 
            pExportArticleMappingsHolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pExportArticleMappingsHolder.BackColor = System.Drawing.SystemColors.Control;
            pExportArticleMappingsHolder.Controls.Add(labelExportArticleManualLicense);
            pExportArticleMappingsHolder.Controls.Add(ucArticlesMappings);
            pExportArticleMappingsHolder.Location = new System.Drawing.Point(11, 58);
            pExportArticleMappingsHolder.Name = "pExportArticleMappingsHolder";
            pExportArticleMappingsHolder.Size = new System.Drawing.Size(920, 580);
            pExportArticleMappingsHolder.TabIndex = 1;
            // 
            // labelExportArticleManualLicense
            // 
            labelExportArticleManualLicense.Anchor = System.Windows.Forms.AnchorStyles.None;
            labelExportArticleManualLicense.AutoSize = true;
            labelExportArticleManualLicense.Font = new System.Drawing.Font("Segoe UI", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            labelExportArticleManualLicense.Location = new System.Drawing.Point(126, 248);
            labelExportArticleManualLicense.Name = "labelExportArticleManualLicense";
            labelExportArticleManualLicense.Size = new System.Drawing.Size(675, 100);
            labelExportArticleManualLicense.TabIndex = 2;
            labelExportArticleManualLicense.Text = "Du har inte tillgång till funktionen.\r\nKontakta DraraLix för att beställa.";
            labelExportArticleManualLicense.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            labelExportArticleManualLicense.Visible = false;
            // 
            // ucArticlesMappings
            // 
            ucArticlesMappings.DataSource = null;
            ucArticlesMappings.Dock = System.Windows.Forms.DockStyle.Fill;
            ucArticlesMappings.Location = new System.Drawing.Point(0, 0);
            ucArticlesMappings.Name = "ucArticlesMappings";
            ucArticlesMappings.Size = new System.Drawing.Size(920, 580);
            ucArticlesMappings.TabIndex = 0;
            ucArticlesMappings.Visible = false;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(10, 24);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(73, 13);
            label6.TabIndex = 1;
            label6.Text = "Mappningstyp";
            // 
            // tabExportArticlesPricelists
            // 
            tabExportArticlesPricelists.Controls.Add(ucPricelists1);
            tabExportArticlesPricelists.Location = new System.Drawing.Point(4, 22);
            tabExportArticlesPricelists.Name = "tabExportArticlesPricelists";
            tabExportArticlesPricelists.Size = new System.Drawing.Size(937, 644);
            tabExportArticlesPricelists.TabIndex = 2;
            tabExportArticlesPricelists.Text = "Prislistor";
            tabExportArticlesPricelists.UseVisualStyleBackColor = true;
            // 
            // ucPricelists1
            // 
            ucPricelists1.AutoScroll = true;
            ucPricelists1.DataSource = null;
            ucPricelists1.Dock = System.Windows.Forms.DockStyle.Fill;
            ucPricelists1.Location = new System.Drawing.Point(0, 0);
            ucPricelists1.Name = "ucPricelists1";
            ucPricelists1.Size = new System.Drawing.Size(937, 644);
            ucPricelists1.TabIndex = 1;
            // 
            // tabImportArticles
            // 
            tabImportArticles.Controls.Add(tabControlImportArticles);
            tabImportArticles.Location = new System.Drawing.Point(4, 22);
            tabImportArticles.Name = "tabImportArticles";
            tabImportArticles.Padding = new System.Windows.Forms.Padding(3);
            tabImportArticles.Size = new System.Drawing.Size(951, 676);
            tabImportArticles.TabIndex = 0;
            tabImportArticles.Text = "Import artiklar";
            tabImportArticles.UseVisualStyleBackColor = true;
            // 
            // tabControlImportArticles
            // 
            tabControlImportArticles.Controls.Add(tabImportArticlesGeneral);
            tabControlImportArticles.Controls.Add(tabImportArticlesAddUpdate);
            tabControlImportArticles.Controls.Add(tabImportArticlesPricelists);
            tabControlImportArticles.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControlImportArticles.Location = new System.Drawing.Point(3, 3);
            tabControlImportArticles.Name = "tabControlImportArticles";
            tabControlImportArticles.SelectedIndex = 0;
            tabControlImportArticles.Size = new System.Drawing.Size(945, 670);
            tabControlImportArticles.TabIndex = 7;
            tabControlImportArticles.Enter += tabControlImportArticles_Enter;
            // 
            // tabImportArticlesGeneral
            // 
            tabImportArticlesGeneral.AutoScroll = true;
            tabImportArticlesGeneral.AutoScrollMargin = new System.Drawing.Size(0, 60);
            tabImportArticlesGeneral.Controls.Add(rgLongTexts);
            tabImportArticlesGeneral.Controls.Add(cbImportArticlesCustomFieldExcelCol);
            tabImportArticlesGeneral.Controls.Add(cbImportArticlesKey);
            tabImportArticlesGeneral.Controls.Add(label46);
            tabImportArticlesGeneral.Controls.Add(label45);
            tabImportArticlesGeneral.Controls.Add(label44);
            tabImportArticlesGeneral.Controls.Add(label21);
            tabImportArticlesGeneral.Controls.Add(label3);
            tabImportArticlesGeneral.Controls.Add(tbImportArticlesCustomFieldSQL);
            tabImportArticlesGeneral.Controls.Add(tbImportSheet);
            tabImportArticlesGeneral.Controls.Add(cbImportSelectSheet);
            tabImportArticlesGeneral.Controls.Add(tbDefaultImportPath);
            tabImportArticlesGeneral.Controls.Add(label4);
            tabImportArticlesGeneral.Controls.Add(btnDefaultImportArticles);
            tabImportArticlesGeneral.Location = new System.Drawing.Point(4, 22);
            tabImportArticlesGeneral.Name = "tabImportArticlesGeneral";
            tabImportArticlesGeneral.Padding = new System.Windows.Forms.Padding(3);
            tabImportArticlesGeneral.Size = new System.Drawing.Size(937, 644);
            tabImportArticlesGeneral.TabIndex = 0;
            tabImportArticlesGeneral.Text = "Generellt";
            tabImportArticlesGeneral.UseVisualStyleBackColor = true;
            // 
            // rgLongTexts
            // 
            rgLongTexts.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rgLongTexts.Location = new System.Drawing.Point(9, 144);
            rgLongTexts.Name = "rgLongTexts";
            rgLongTexts.Selected = 0;
            rgLongTexts.Size = new System.Drawing.Size(925, 85);
            rgLongTexts.TabIndex = 18;
            rgLongTexts.TabStop = false;
            rgLongTexts.Text = "Behandling av för långa texter";
            // 
            // cbImportArticlesCustomFieldExcelCol
            // 
            cbImportArticlesCustomFieldExcelCol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbImportArticlesCustomFieldExcelCol.FormattingEnabled = true;
            cbImportArticlesCustomFieldExcelCol.Location = new System.Drawing.Point(536, 107);
            cbImportArticlesCustomFieldExcelCol.Name = "cbImportArticlesCustomFieldExcelCol";
            cbImportArticlesCustomFieldExcelCol.Size = new System.Drawing.Size(174, 21);
            cbImportArticlesCustomFieldExcelCol.TabIndex = 8;
            // 
            // cbImportArticlesKey
            // 
            cbImportArticlesKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbImportArticlesKey.FormattingEnabled = true;
            cbImportArticlesKey.Location = new System.Drawing.Point(132, 107);
            cbImportArticlesKey.Name = "cbImportArticlesKey";
            cbImportArticlesKey.Size = new System.Drawing.Size(398, 21);
            cbImportArticlesKey.TabIndex = 8;
            cbImportArticlesKey.SelectedIndexChanged += cbImportArticlesKey_SelectedIndexChanged;
            // 
            // label46
            // 
            label46.AutoSize = true;
            label46.Font = new System.Drawing.Font("Segoe UI", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label46.Location = new System.Drawing.Point(714, 92);
            label46.Name = "label46";
            label46.Size = new System.Drawing.Size(73, 12);
            label46.TabIndex = 7;
            label46.Text = "Visma sql-namn";
            // 
            // label45
            // 
            label45.AutoSize = true;
            label45.Font = new System.Drawing.Font("Segoe UI", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label45.Location = new System.Drawing.Point(534, 92);
            label45.Name = "label45";
            label45.Size = new System.Drawing.Size(59, 12);
            label45.TabIndex = 7;
            label45.Text = "Excelkolumn";
            // 
            // label44
            // 
            label44.AutoSize = true;
            label44.Font = new System.Drawing.Font("Segoe UI", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label44.Location = new System.Drawing.Point(130, 92);
            label44.Name = "label44";
            label44.Size = new System.Drawing.Size(41, 12);
            label44.TabIndex = 7;
            label44.Text = "Strategi";
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new System.Drawing.Point(8, 110);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(54, 13);
            label21.TabIndex = 7;
            label21.Text = "Nyckelfält";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(8, 35);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(70, 13);
            label3.TabIndex = 1;
            label3.Text = "Standardblad";
            // 
            // tbImportArticlesCustomFieldSQL
            // 
            tbImportArticlesCustomFieldSQL.Location = new System.Drawing.Point(716, 107);
            tbImportArticlesCustomFieldSQL.Name = "tbImportArticlesCustomFieldSQL";
            tbImportArticlesCustomFieldSQL.Size = new System.Drawing.Size(126, 20);
            tbImportArticlesCustomFieldSQL.TabIndex = 2;
            // 
            // tbImportSheet
            // 
            tbImportSheet.Location = new System.Drawing.Point(132, 35);
            tbImportSheet.Name = "tbImportSheet";
            tbImportSheet.Size = new System.Drawing.Size(134, 20);
            tbImportSheet.TabIndex = 2;
            // 
            // cbImportSelectSheet
            // 
            cbImportSelectSheet.AutoSize = true;
            cbImportSelectSheet.Location = new System.Drawing.Point(272, 37);
            cbImportSelectSheet.Name = "cbImportSelectSheet";
            cbImportSelectSheet.Size = new System.Drawing.Size(66, 17);
            cbImportSelectSheet.TabIndex = 3;
            cbImportSelectSheet.Text = "Välj blad";
            cbImportSelectSheet.UseVisualStyleBackColor = true;
            // 
            // tbDefaultImportPath
            // 
            tbDefaultImportPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbDefaultImportPath.Location = new System.Drawing.Point(132, 62);
            tbDefaultImportPath.Name = "tbDefaultImportPath";
            tbDefaultImportPath.Size = new System.Drawing.Size(707, 20);
            tbDefaultImportPath.TabIndex = 4;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(8, 65);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(116, 13);
            label4.TabIndex = 5;
            label4.Text = "Standardsökväg import";
            // 
            // btnDefaultImportArticles
            // 
            btnDefaultImportArticles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnDefaultImportArticles.Location = new System.Drawing.Point(845, 60);
            btnDefaultImportArticles.Name = "btnDefaultImportArticles";
            btnDefaultImportArticles.Size = new System.Drawing.Size(75, 23);
            btnDefaultImportArticles.TabIndex = 6;
            btnDefaultImportArticles.Text = "Bläddra";
            btnDefaultImportArticles.UseVisualStyleBackColor = true;
            btnDefaultImportArticles.Click += btnDefaultImportArticles_Click;
            // 
            // tabImportArticlesAddUpdate
            // 
            tabImportArticlesAddUpdate.AutoScroll = true;
            tabImportArticlesAddUpdate.AutoScrollMargin = new System.Drawing.Size(0, 60);
            tabImportArticlesAddUpdate.Controls.Add(gbImportQtys);
            tabImportArticlesAddUpdate.Controls.Add(groupBox6);
            tabImportArticlesAddUpdate.Location = new System.Drawing.Point(4, 22);
            tabImportArticlesAddUpdate.Name = "tabImportArticlesAddUpdate";
            tabImportArticlesAddUpdate.Padding = new System.Windows.Forms.Padding(3);
            tabImportArticlesAddUpdate.Size = new System.Drawing.Size(937, 644);
            tabImportArticlesAddUpdate.TabIndex = 1;
            tabImportArticlesAddUpdate.Text = "Skapa/uppdatera";
            tabImportArticlesAddUpdate.UseVisualStyleBackColor = true;
            // 
            // gbImportQtys
            // 
            gbImportQtys.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gbImportQtys.Location = new System.Drawing.Point(6, 304);
            gbImportQtys.Name = "gbImportQtys";
            gbImportQtys.Selected = 0;
            gbImportQtys.Size = new System.Drawing.Size(925, 132);
            gbImportQtys.TabIndex = 17;
            gbImportQtys.TabStop = false;
            gbImportQtys.Text = "Hantering av fs. pris och stafflingar";
            // 
            // groupBox6
            // 
            groupBox6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBox6.Controls.Add(cbRulesArticleNamesNotExists);
            groupBox6.Controls.Add(cbRulesSuppliersNotExists);
            groupBox6.Controls.Add(cbRulesPricelistsNotExists);
            groupBox6.Controls.Add(btnResetRulesDef);
            groupBox6.Controls.Add(cbRulesArticleNamesExists);
            groupBox6.Controls.Add(cbRulesSuppliersExists);
            groupBox6.Controls.Add(cbRulesPricelistsExists);
            groupBox6.Controls.Add(cbRulesCountryNotExists);
            groupBox6.Controls.Add(cbRulesCountryExists);
            groupBox6.Controls.Add(cbRulesUnitsNotExists);
            groupBox6.Controls.Add(cbRulesUnitsExists);
            groupBox6.Controls.Add(cbRulesKontNotExists);
            groupBox6.Controls.Add(cbRulesKontExists);
            groupBox6.Controls.Add(cbRulesArtGroupsNotExists);
            groupBox6.Controls.Add(cbRulesArtGroupsExists);
            groupBox6.Controls.Add(label25);
            groupBox6.Controls.Add(cbRulesArticlesNotExists);
            groupBox6.Controls.Add(label20);
            groupBox6.Controls.Add(cbRulesArticlesExists);
            groupBox6.Controls.Add(label12);
            groupBox6.Controls.Add(label11);
            groupBox6.Controls.Add(label10);
            groupBox6.Controls.Add(label9);
            groupBox6.Controls.Add(label8);
            groupBox6.Controls.Add(label14);
            groupBox6.Controls.Add(label13);
            groupBox6.Controls.Add(label7);
            groupBox6.Location = new System.Drawing.Point(6, 6);
            groupBox6.Name = "groupBox6";
            groupBox6.Size = new System.Drawing.Size(925, 292);
            groupBox6.TabIndex = 5;
            groupBox6.TabStop = false;
            groupBox6.Text = "Skapa/uppdatera";
            // 
            // cbRulesArticleNamesNotExists
            // 
            cbRulesArticleNamesNotExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesArticleNamesNotExists.FormattingEnabled = true;
            cbRulesArticleNamesNotExists.Location = new System.Drawing.Point(245, 222);
            cbRulesArticleNamesNotExists.Name = "cbRulesArticleNamesNotExists";
            cbRulesArticleNamesNotExists.Size = new System.Drawing.Size(182, 21);
            cbRulesArticleNamesNotExists.TabIndex = 2;
            // 
            // cbRulesSuppliersNotExists
            // 
            cbRulesSuppliersNotExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesSuppliersNotExists.FormattingEnabled = true;
            cbRulesSuppliersNotExists.Location = new System.Drawing.Point(245, 195);
            cbRulesSuppliersNotExists.Name = "cbRulesSuppliersNotExists";
            cbRulesSuppliersNotExists.Size = new System.Drawing.Size(182, 21);
            cbRulesSuppliersNotExists.TabIndex = 2;
            // 
            // cbRulesPricelistsNotExists
            // 
            cbRulesPricelistsNotExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesPricelistsNotExists.FormattingEnabled = true;
            cbRulesPricelistsNotExists.Location = new System.Drawing.Point(245, 168);
            cbRulesPricelistsNotExists.Name = "cbRulesPricelistsNotExists";
            cbRulesPricelistsNotExists.Size = new System.Drawing.Size(182, 21);
            cbRulesPricelistsNotExists.TabIndex = 2;
            // 
            // btnResetRulesDef
            // 
            btnResetRulesDef.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnResetRulesDef.Location = new System.Drawing.Point(18, 254);
            btnResetRulesDef.Name = "btnResetRulesDef";
            btnResetRulesDef.Size = new System.Drawing.Size(75, 23);
            btnResetRulesDef.TabIndex = 3;
            btnResetRulesDef.Text = "Standard";
            btnResetRulesDef.UseVisualStyleBackColor = true;
            btnResetRulesDef.Click += btnResetRulesDef_Click;
            // 
            // cbRulesArticleNamesExists
            // 
            cbRulesArticleNamesExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesArticleNamesExists.FormattingEnabled = true;
            cbRulesArticleNamesExists.Location = new System.Drawing.Point(118, 222);
            cbRulesArticleNamesExists.Name = "cbRulesArticleNamesExists";
            cbRulesArticleNamesExists.Size = new System.Drawing.Size(121, 21);
            cbRulesArticleNamesExists.TabIndex = 2;
            // 
            // cbRulesSuppliersExists
            // 
            cbRulesSuppliersExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesSuppliersExists.FormattingEnabled = true;
            cbRulesSuppliersExists.Location = new System.Drawing.Point(118, 195);
            cbRulesSuppliersExists.Name = "cbRulesSuppliersExists";
            cbRulesSuppliersExists.Size = new System.Drawing.Size(121, 21);
            cbRulesSuppliersExists.TabIndex = 2;
            // 
            // cbRulesPricelistsExists
            // 
            cbRulesPricelistsExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesPricelistsExists.FormattingEnabled = true;
            cbRulesPricelistsExists.Location = new System.Drawing.Point(118, 168);
            cbRulesPricelistsExists.Name = "cbRulesPricelistsExists";
            cbRulesPricelistsExists.Size = new System.Drawing.Size(121, 21);
            cbRulesPricelistsExists.TabIndex = 2;
            // 
            // cbRulesCountryNotExists
            // 
            cbRulesCountryNotExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesCountryNotExists.FormattingEnabled = true;
            cbRulesCountryNotExists.Location = new System.Drawing.Point(245, 141);
            cbRulesCountryNotExists.Name = "cbRulesCountryNotExists";
            cbRulesCountryNotExists.Size = new System.Drawing.Size(182, 21);
            cbRulesCountryNotExists.TabIndex = 2;
            // 
            // cbRulesCountryExists
            // 
            cbRulesCountryExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesCountryExists.FormattingEnabled = true;
            cbRulesCountryExists.Location = new System.Drawing.Point(118, 141);
            cbRulesCountryExists.Name = "cbRulesCountryExists";
            cbRulesCountryExists.Size = new System.Drawing.Size(121, 21);
            cbRulesCountryExists.TabIndex = 2;
            // 
            // cbRulesUnitsNotExists
            // 
            cbRulesUnitsNotExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesUnitsNotExists.FormattingEnabled = true;
            cbRulesUnitsNotExists.Location = new System.Drawing.Point(245, 114);
            cbRulesUnitsNotExists.Name = "cbRulesUnitsNotExists";
            cbRulesUnitsNotExists.Size = new System.Drawing.Size(182, 21);
            cbRulesUnitsNotExists.TabIndex = 2;
            // 
            // cbRulesUnitsExists
            // 
            cbRulesUnitsExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesUnitsExists.FormattingEnabled = true;
            cbRulesUnitsExists.Location = new System.Drawing.Point(118, 114);
            cbRulesUnitsExists.Name = "cbRulesUnitsExists";
            cbRulesUnitsExists.Size = new System.Drawing.Size(121, 21);
            cbRulesUnitsExists.TabIndex = 2;
            // 
            // cbRulesKontNotExists
            // 
            cbRulesKontNotExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesKontNotExists.FormattingEnabled = true;
            cbRulesKontNotExists.Location = new System.Drawing.Point(245, 87);
            cbRulesKontNotExists.Name = "cbRulesKontNotExists";
            cbRulesKontNotExists.Size = new System.Drawing.Size(182, 21);
            cbRulesKontNotExists.TabIndex = 2;
            // 
            // cbRulesKontExists
            // 
            cbRulesKontExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesKontExists.FormattingEnabled = true;
            cbRulesKontExists.Location = new System.Drawing.Point(118, 87);
            cbRulesKontExists.Name = "cbRulesKontExists";
            cbRulesKontExists.Size = new System.Drawing.Size(121, 21);
            cbRulesKontExists.TabIndex = 2;
            // 
            // cbRulesArtGroupsNotExists
            // 
            cbRulesArtGroupsNotExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesArtGroupsNotExists.FormattingEnabled = true;
            cbRulesArtGroupsNotExists.Location = new System.Drawing.Point(245, 60);
            cbRulesArtGroupsNotExists.Name = "cbRulesArtGroupsNotExists";
            cbRulesArtGroupsNotExists.Size = new System.Drawing.Size(182, 21);
            cbRulesArtGroupsNotExists.TabIndex = 2;
            // 
            // cbRulesArtGroupsExists
            // 
            cbRulesArtGroupsExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesArtGroupsExists.FormattingEnabled = true;
            cbRulesArtGroupsExists.Location = new System.Drawing.Point(118, 60);
            cbRulesArtGroupsExists.Name = "cbRulesArtGroupsExists";
            cbRulesArtGroupsExists.Size = new System.Drawing.Size(121, 21);
            cbRulesArtGroupsExists.TabIndex = 2;
            // 
            // label25
            // 
            label25.AutoSize = true;
            label25.Location = new System.Drawing.Point(15, 226);
            label25.Name = "label25";
            label25.Size = new System.Drawing.Size(62, 13);
            label25.TabIndex = 0;
            label25.Text = "Artikelspråk";
            // 
            // cbRulesArticlesNotExists
            // 
            cbRulesArticlesNotExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesArticlesNotExists.FormattingEnabled = true;
            cbRulesArticlesNotExists.Location = new System.Drawing.Point(245, 33);
            cbRulesArticlesNotExists.Name = "cbRulesArticlesNotExists";
            cbRulesArticlesNotExists.Size = new System.Drawing.Size(182, 21);
            cbRulesArticlesNotExists.TabIndex = 1;
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new System.Drawing.Point(15, 199);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(67, 13);
            label20.TabIndex = 0;
            label20.Text = "Leverantörer";
            // 
            // cbRulesArticlesExists
            // 
            cbRulesArticlesExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesArticlesExists.FormattingEnabled = true;
            cbRulesArticlesExists.Location = new System.Drawing.Point(118, 33);
            cbRulesArticlesExists.Name = "cbRulesArticlesExists";
            cbRulesArticlesExists.Size = new System.Drawing.Size(121, 21);
            cbRulesArticlesExists.TabIndex = 1;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(15, 172);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(99, 13);
            label12.TabIndex = 0;
            label12.Text = "Försäljningsprislistor";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(15, 145);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(63, 13);
            label11.TabIndex = 0;
            label11.Text = "Landskoder";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(15, 118);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(44, 13);
            label10.TabIndex = 0;
            label10.Text = "Enheter";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(15, 91);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(84, 13);
            label9.TabIndex = 0;
            label9.Text = "Konteringskoder";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(15, 64);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(72, 13);
            label8.TabIndex = 0;
            label8.Text = "Artikelgrupper";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new System.Drawing.Point(242, 16);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(80, 13);
            label14.TabIndex = 0;
            label14.Text = "Om inte finns ...";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(115, 16);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(60, 13);
            label13.TabIndex = 0;
            label13.Text = "Om finns ...";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(15, 37);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(39, 13);
            label7.TabIndex = 0;
            label7.Text = "Artiklar";
            // 
            // tabImportArticlesPricelists
            // 
            tabImportArticlesPricelists.AutoScroll = true;
            tabImportArticlesPricelists.AutoScrollMargin = new System.Drawing.Size(0, 60);
            tabImportArticlesPricelists.Controls.Add(ucPricelists2);
            tabImportArticlesPricelists.Location = new System.Drawing.Point(4, 22);
            tabImportArticlesPricelists.Name = "tabImportArticlesPricelists";
            tabImportArticlesPricelists.Size = new System.Drawing.Size(937, 644);
            tabImportArticlesPricelists.TabIndex = 2;
            tabImportArticlesPricelists.Text = "Prislistor";
            tabImportArticlesPricelists.UseVisualStyleBackColor = true;
            // 
            // ucPricelists2
            // 
            ucPricelists2.AutoScroll = true;
            ucPricelists2.DataSource = null;
            ucPricelists2.Dock = System.Windows.Forms.DockStyle.Fill;
            ucPricelists2.Location = new System.Drawing.Point(0, 0);
            ucPricelists2.MinimumSize = new System.Drawing.Size(50, 50);
            ucPricelists2.Name = "ucPricelists2";
            ucPricelists2.Size = new System.Drawing.Size(937, 644);
            ucPricelists2.TabIndex = 0;
            // 
            // tabExportPricelists
            // 
            tabExportPricelists.Controls.Add(tabControlExportPricelists);
            tabExportPricelists.Location = new System.Drawing.Point(4, 22);
            tabExportPricelists.Name = "tabExportPricelists";
            tabExportPricelists.Size = new System.Drawing.Size(951, 676);
            tabExportPricelists.TabIndex = 2;
            tabExportPricelists.Text = "Export prislistor";
            tabExportPricelists.UseVisualStyleBackColor = true;
            // 
            // tabControlExportPricelists
            // 
            tabControlExportPricelists.Controls.Add(tabExportPricelistsGeneral);
            tabControlExportPricelists.Controls.Add(tabExportPricelistsMappings);
            tabControlExportPricelists.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControlExportPricelists.Location = new System.Drawing.Point(0, 0);
            tabControlExportPricelists.Name = "tabControlExportPricelists";
            tabControlExportPricelists.SelectedIndex = 0;
            tabControlExportPricelists.Size = new System.Drawing.Size(951, 676);
            tabControlExportPricelists.TabIndex = 7;
            // 
            // tabExportPricelistsGeneral
            // 
            tabExportPricelistsGeneral.AutoScroll = true;
            tabExportPricelistsGeneral.Controls.Add(rbExportPricelistsOpenExcel);
            tabExportPricelistsGeneral.Controls.Add(cbPricelistsExportDefFilterReg);
            tabExportPricelistsGeneral.Controls.Add(cbPricelistsExportInactiveArticles);
            tabExportPricelistsGeneral.Controls.Add(tbPricelistsExportDefFilter);
            tabExportPricelistsGeneral.Controls.Add(btnDefaultExportPricelists);
            tabExportPricelistsGeneral.Controls.Add(label18);
            tabExportPricelistsGeneral.Controls.Add(label16);
            tabExportPricelistsGeneral.Controls.Add(label17);
            tabExportPricelistsGeneral.Controls.Add(tbPricelistsExportDefaultPathExport);
            tabExportPricelistsGeneral.Controls.Add(tbPricelistsExportSheet);
            tabExportPricelistsGeneral.Location = new System.Drawing.Point(4, 22);
            tabExportPricelistsGeneral.Name = "tabExportPricelistsGeneral";
            tabExportPricelistsGeneral.Padding = new System.Windows.Forms.Padding(3);
            tabExportPricelistsGeneral.Size = new System.Drawing.Size(943, 650);
            tabExportPricelistsGeneral.TabIndex = 1;
            tabExportPricelistsGeneral.Text = "Generellt";
            tabExportPricelistsGeneral.UseVisualStyleBackColor = true;
            // 
            // rbExportPricelistsOpenExcel
            // 
            rbExportPricelistsOpenExcel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rbExportPricelistsOpenExcel.Location = new System.Drawing.Point(15, 135);
            rbExportPricelistsOpenExcel.Name = "rbExportPricelistsOpenExcel";
            rbExportPricelistsOpenExcel.Selected = 0;
            rbExportPricelistsOpenExcel.Size = new System.Drawing.Size(906, 93);
            rbExportPricelistsOpenExcel.TabIndex = 21;
            rbExportPricelistsOpenExcel.TabStop = false;
            rbExportPricelistsOpenExcel.Text = "Öppna Excel";
            // 
            // cbPricelistsExportDefFilterReg
            // 
            cbPricelistsExportDefFilterReg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbPricelistsExportDefFilterReg.FormattingEnabled = true;
            cbPricelistsExportDefFilterReg.Location = new System.Drawing.Point(279, 70);
            cbPricelistsExportDefFilterReg.Name = "cbPricelistsExportDefFilterReg";
            cbPricelistsExportDefFilterReg.Size = new System.Drawing.Size(131, 21);
            cbPricelistsExportDefFilterReg.TabIndex = 2;
            // 
            // cbPricelistsExportInactiveArticles
            // 
            cbPricelistsExportInactiveArticles.AutoSize = true;
            cbPricelistsExportInactiveArticles.Location = new System.Drawing.Point(15, 100);
            cbPricelistsExportInactiveArticles.Name = "cbPricelistsExportInactiveArticles";
            cbPricelistsExportInactiveArticles.Size = new System.Drawing.Size(145, 17);
            cbPricelistsExportInactiveArticles.TabIndex = 7;
            cbPricelistsExportInactiveArticles.Text = "Exportera inaktiva artiklar";
            cbPricelistsExportInactiveArticles.UseVisualStyleBackColor = false;
            // 
            // tbPricelistsExportDefFilter
            // 
            tbPricelistsExportDefFilter.Location = new System.Drawing.Point(139, 71);
            tbPricelistsExportDefFilter.Name = "tbPricelistsExportDefFilter";
            tbPricelistsExportDefFilter.Size = new System.Drawing.Size(134, 20);
            tbPricelistsExportDefFilter.TabIndex = 2;
            // 
            // btnDefaultExportPricelists
            // 
            btnDefaultExportPricelists.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnDefaultExportPricelists.Location = new System.Drawing.Point(834, 43);
            btnDefaultExportPricelists.Name = "btnDefaultExportPricelists";
            btnDefaultExportPricelists.Size = new System.Drawing.Size(75, 23);
            btnDefaultExportPricelists.TabIndex = 6;
            btnDefaultExportPricelists.Text = "Bläddra";
            btnDefaultExportPricelists.UseVisualStyleBackColor = true;
            btnDefaultExportPricelists.Click += btnDefaultExportPricelists_click;
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Location = new System.Drawing.Point(15, 22);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(70, 13);
            label18.TabIndex = 1;
            label18.Text = "Standardblad";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new System.Drawing.Point(15, 48);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(117, 13);
            label16.TabIndex = 5;
            label16.Text = "Standardsökväg export";
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new System.Drawing.Point(15, 74);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(45, 13);
            label17.TabIndex = 1;
            label17.Text = "Std-filter";
            // 
            // tbPricelistsExportDefaultPathExport
            // 
            tbPricelistsExportDefaultPathExport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbPricelistsExportDefaultPathExport.Location = new System.Drawing.Point(139, 45);
            tbPricelistsExportDefaultPathExport.Name = "tbPricelistsExportDefaultPathExport";
            tbPricelistsExportDefaultPathExport.Size = new System.Drawing.Size(689, 20);
            tbPricelistsExportDefaultPathExport.TabIndex = 4;
            // 
            // tbPricelistsExportSheet
            // 
            tbPricelistsExportSheet.Location = new System.Drawing.Point(139, 19);
            tbPricelistsExportSheet.Name = "tbPricelistsExportSheet";
            tbPricelistsExportSheet.Size = new System.Drawing.Size(134, 20);
            tbPricelistsExportSheet.TabIndex = 2;
            // 
            // tabExportPricelistsMappings
            // 
            tabExportPricelistsMappings.Controls.Add(panel1);
            tabExportPricelistsMappings.Controls.Add(label19);
            tabExportPricelistsMappings.Controls.Add(comboExportPricelistsMappingsmode);
            tabExportPricelistsMappings.Location = new System.Drawing.Point(4, 22);
            tabExportPricelistsMappings.Name = "tabExportPricelistsMappings";
            tabExportPricelistsMappings.Padding = new System.Windows.Forms.Padding(3);
            tabExportPricelistsMappings.Size = new System.Drawing.Size(943, 650);
            tabExportPricelistsMappings.TabIndex = 0;
            tabExportPricelistsMappings.Text = "Mappningar";
            tabExportPricelistsMappings.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panel1.BackColor = System.Drawing.SystemColors.Control;
            panel1.Controls.Add(labelExportPricelistManualLicense);
            panel1.Controls.Add(ucPricelistMappings);
            panel1.Location = new System.Drawing.Point(6, 58);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(931, 586);
            panel1.TabIndex = 1;
            // 
            // labelExportPricelistManualLicense
            // 
            labelExportPricelistManualLicense.Anchor = System.Windows.Forms.AnchorStyles.None;
            labelExportPricelistManualLicense.AutoSize = true;
            labelExportPricelistManualLicense.Font = new System.Drawing.Font("Segoe UI", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            labelExportPricelistManualLicense.Location = new System.Drawing.Point(131, 251);
            labelExportPricelistManualLicense.Name = "labelExportPricelistManualLicense";
            labelExportPricelistManualLicense.Size = new System.Drawing.Size(675, 100);
            labelExportPricelistManualLicense.TabIndex = 1;
            labelExportPricelistManualLicense.Text = "Du har inte tillgång till funktionen.\r\nKontakta DraraLix för att beställa.";
            labelExportPricelistManualLicense.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            labelExportPricelistManualLicense.Visible = false;
            // 
            // ucPricelistMappings
            // 
            ucPricelistMappings.DataSource = null;
            ucPricelistMappings.Dock = System.Windows.Forms.DockStyle.Fill;
            ucPricelistMappings.Location = new System.Drawing.Point(0, 0);
            ucPricelistMappings.Name = "ucPricelistMappings";
            ucPricelistMappings.Size = new System.Drawing.Size(931, 586);
            ucPricelistMappings.TabIndex = 0;
            ucPricelistMappings.Visible = false;
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Location = new System.Drawing.Point(13, 23);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(73, 13);
            label19.TabIndex = 1;
            label19.Text = "Mappningstyp";
            // 
            // comboExportPricelistsMappingsmode
            // 
            comboExportPricelistsMappingsmode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboExportPricelistsMappingsmode.FormattingEnabled = true;
            comboExportPricelistsMappingsmode.Location = new System.Drawing.Point(92, 20);
            comboExportPricelistsMappingsmode.Name = "comboExportPricelistsMappingsmode";
            comboExportPricelistsMappingsmode.Size = new System.Drawing.Size(155, 21);
            comboExportPricelistsMappingsmode.TabIndex = 2;
            // 
            // tabImportPricelists
            // 
            tabImportPricelists.AutoScroll = true;
            tabImportPricelists.Controls.Add(cbImportPricelistsSelectSheet);
            tabImportPricelists.Controls.Add(label38);
            tabImportPricelists.Controls.Add(tbImportPricelistsDefaultSheet);
            tabImportPricelists.Controls.Add(rgPricelistImportImportMode);
            tabImportPricelists.Location = new System.Drawing.Point(4, 22);
            tabImportPricelists.Name = "tabImportPricelists";
            tabImportPricelists.Size = new System.Drawing.Size(951, 676);
            tabImportPricelists.TabIndex = 7;
            tabImportPricelists.Text = "Import prislistor";
            tabImportPricelists.UseVisualStyleBackColor = true;
            // 
            // cbImportPricelistsSelectSheet
            // 
            cbImportPricelistsSelectSheet.AutoSize = true;
            cbImportPricelistsSelectSheet.Location = new System.Drawing.Point(242, 27);
            cbImportPricelistsSelectSheet.Name = "cbImportPricelistsSelectSheet";
            cbImportPricelistsSelectSheet.Size = new System.Drawing.Size(66, 17);
            cbImportPricelistsSelectSheet.TabIndex = 28;
            cbImportPricelistsSelectSheet.Text = "Välj blad";
            cbImportPricelistsSelectSheet.UseVisualStyleBackColor = true;
            // 
            // label38
            // 
            label38.AutoSize = true;
            label38.Location = new System.Drawing.Point(26, 28);
            label38.Name = "label38";
            label38.Size = new System.Drawing.Size(70, 13);
            label38.TabIndex = 22;
            label38.Text = "Standardblad";
            // 
            // tbImportPricelistsDefaultSheet
            // 
            tbImportPricelistsDefaultSheet.Location = new System.Drawing.Point(102, 25);
            tbImportPricelistsDefaultSheet.Name = "tbImportPricelistsDefaultSheet";
            tbImportPricelistsDefaultSheet.Size = new System.Drawing.Size(134, 20);
            tbImportPricelistsDefaultSheet.TabIndex = 23;
            // 
            // rgPricelistImportImportMode
            // 
            rgPricelistImportImportMode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rgPricelistImportImportMode.Location = new System.Drawing.Point(29, 51);
            rgPricelistImportImportMode.Name = "rgPricelistImportImportMode";
            rgPricelistImportImportMode.Selected = 0;
            rgPricelistImportImportMode.Size = new System.Drawing.Size(906, 99);
            rgPricelistImportImportMode.TabIndex = 27;
            rgPricelistImportImportMode.TabStop = false;
            rgPricelistImportImportMode.Text = "Hantering av fs. pris och stafflingar";
            // 
            // tabExportPurchasePrices
            // 
            tabExportPurchasePrices.AutoScroll = true;
            tabExportPurchasePrices.Controls.Add(rbExportPurchasePricesOpenExcel);
            tabExportPurchasePrices.Controls.Add(cbPurchasePricesExportDefFilterReg);
            tabExportPurchasePrices.Controls.Add(tbPurchasePricesExportDefFilter);
            tabExportPurchasePrices.Controls.Add(btnDefaultExportPurchasePrices);
            tabExportPurchasePrices.Controls.Add(label22);
            tabExportPurchasePrices.Controls.Add(label23);
            tabExportPurchasePrices.Controls.Add(label24);
            tabExportPurchasePrices.Controls.Add(tbPurchasePricesExportDefaultPathExport);
            tabExportPurchasePrices.Controls.Add(tbPurchasePricesExportSheet);
            tabExportPurchasePrices.Location = new System.Drawing.Point(4, 22);
            tabExportPurchasePrices.Name = "tabExportPurchasePrices";
            tabExportPurchasePrices.Size = new System.Drawing.Size(951, 676);
            tabExportPurchasePrices.TabIndex = 3;
            tabExportPurchasePrices.Text = "tabExportPurchasePrices";
            tabExportPurchasePrices.UseVisualStyleBackColor = true;
            // 
            // rbExportPurchasePricesOpenExcel
            // 
            rbExportPurchasePricesOpenExcel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rbExportPurchasePricesOpenExcel.Location = new System.Drawing.Point(16, 101);
            rbExportPurchasePricesOpenExcel.Name = "rbExportPurchasePricesOpenExcel";
            rbExportPurchasePricesOpenExcel.Selected = 0;
            rbExportPurchasePricesOpenExcel.Size = new System.Drawing.Size(906, 93);
            rbExportPurchasePricesOpenExcel.TabIndex = 31;
            rbExportPurchasePricesOpenExcel.TabStop = false;
            rbExportPurchasePricesOpenExcel.Text = "Öppna Excel";
            // 
            // cbPurchasePricesExportDefFilterReg
            // 
            cbPurchasePricesExportDefFilterReg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbPurchasePricesExportDefFilterReg.FormattingEnabled = true;
            cbPurchasePricesExportDefFilterReg.Location = new System.Drawing.Point(280, 65);
            cbPurchasePricesExportDefFilterReg.Name = "cbPurchasePricesExportDefFilterReg";
            cbPurchasePricesExportDefFilterReg.Size = new System.Drawing.Size(131, 21);
            cbPurchasePricesExportDefFilterReg.TabIndex = 24;
            // 
            // tbPurchasePricesExportDefFilter
            // 
            tbPurchasePricesExportDefFilter.Location = new System.Drawing.Point(140, 66);
            tbPurchasePricesExportDefFilter.Name = "tbPurchasePricesExportDefFilter";
            tbPurchasePricesExportDefFilter.Size = new System.Drawing.Size(134, 20);
            tbPurchasePricesExportDefFilter.TabIndex = 25;
            // 
            // btnDefaultExportPurchasePrices
            // 
            btnDefaultExportPurchasePrices.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnDefaultExportPurchasePrices.Location = new System.Drawing.Point(835, 38);
            btnDefaultExportPurchasePrices.Name = "btnDefaultExportPurchasePrices";
            btnDefaultExportPurchasePrices.Size = new System.Drawing.Size(75, 23);
            btnDefaultExportPurchasePrices.TabIndex = 29;
            btnDefaultExportPurchasePrices.Text = "Bläddra";
            btnDefaultExportPurchasePrices.UseVisualStyleBackColor = true;
            btnDefaultExportPurchasePrices.Click += btnDefaultExportPurchasePrices_Click;
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new System.Drawing.Point(16, 17);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(70, 13);
            label22.TabIndex = 22;
            label22.Text = "Standardblad";
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Location = new System.Drawing.Point(16, 43);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(117, 13);
            label23.TabIndex = 28;
            label23.Text = "Standardsökväg export";
            // 
            // label24
            // 
            label24.AutoSize = true;
            label24.Location = new System.Drawing.Point(16, 69);
            label24.Name = "label24";
            label24.Size = new System.Drawing.Size(45, 13);
            label24.TabIndex = 23;
            label24.Text = "Std-filter";
            // 
            // tbPurchasePricesExportDefaultPathExport
            // 
            tbPurchasePricesExportDefaultPathExport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbPurchasePricesExportDefaultPathExport.Location = new System.Drawing.Point(140, 40);
            tbPurchasePricesExportDefaultPathExport.Name = "tbPurchasePricesExportDefaultPathExport";
            tbPurchasePricesExportDefaultPathExport.Size = new System.Drawing.Size(689, 20);
            tbPurchasePricesExportDefaultPathExport.TabIndex = 27;
            // 
            // tbPurchasePricesExportSheet
            // 
            tbPurchasePricesExportSheet.Location = new System.Drawing.Point(140, 14);
            tbPurchasePricesExportSheet.Name = "tbPurchasePricesExportSheet";
            tbPurchasePricesExportSheet.Size = new System.Drawing.Size(134, 20);
            tbPurchasePricesExportSheet.TabIndex = 26;
            // 
            // tabImportPurchasePrices
            // 
            tabImportPurchasePrices.AutoScroll = true;
            tabImportPurchasePrices.AutoScrollMargin = new System.Drawing.Size(0, 60);
            tabImportPurchasePrices.Controls.Add(rgPurchasePricesLongTexts);
            tabImportPurchasePrices.Controls.Add(gbImportPurchaseQtys);
            tabImportPurchasePrices.Controls.Add(groupBox1);
            tabImportPurchasePrices.Controls.Add(label26);
            tabImportPurchasePrices.Controls.Add(tbPurchasePricesImportSheet);
            tabImportPurchasePrices.Controls.Add(cbImportPurchasePricesSelectSheetOnImport);
            tabImportPurchasePrices.Controls.Add(tbPurchasePricesImportDefPath);
            tabImportPurchasePrices.Controls.Add(label27);
            tabImportPurchasePrices.Controls.Add(btnDefaultImportPurchasePrices);
            tabImportPurchasePrices.Location = new System.Drawing.Point(4, 22);
            tabImportPurchasePrices.Name = "tabImportPurchasePrices";
            tabImportPurchasePrices.Size = new System.Drawing.Size(951, 676);
            tabImportPurchasePrices.TabIndex = 4;
            tabImportPurchasePrices.Text = "tabImportPurchasePrices";
            tabImportPurchasePrices.UseVisualStyleBackColor = true;
            // 
            // rgPurchasePricesLongTexts
            // 
            rgPurchasePricesLongTexts.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rgPurchasePricesLongTexts.Location = new System.Drawing.Point(11, 304);
            rgPurchasePricesLongTexts.Name = "rgPurchasePricesLongTexts";
            rgPurchasePricesLongTexts.Selected = 0;
            rgPurchasePricesLongTexts.Size = new System.Drawing.Size(925, 85);
            rgPurchasePricesLongTexts.TabIndex = 27;
            rgPurchasePricesLongTexts.TabStop = false;
            rgPurchasePricesLongTexts.Text = "Behandling av för långa texter";
            // 
            // gbImportPurchaseQtys
            // 
            gbImportPurchaseQtys.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gbImportPurchaseQtys.Location = new System.Drawing.Point(11, 195);
            gbImportPurchaseQtys.Name = "gbImportPurchaseQtys";
            gbImportPurchaseQtys.Selected = 0;
            gbImportPurchaseQtys.Size = new System.Drawing.Size(925, 103);
            gbImportPurchaseQtys.TabIndex = 17;
            gbImportPurchaseQtys.TabStop = false;
            gbImportPurchaseQtys.Text = "Import av stafflingar ink. pris";
            // 
            // groupBox1
            // 
            groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBox1.Controls.Add(btnResetDefault);
            groupBox1.Controls.Add(cbRulesPurchasePricesNotExists);
            groupBox1.Controls.Add(cbRulesPurchasePricesExists);
            groupBox1.Controls.Add(label33);
            groupBox1.Controls.Add(label34);
            groupBox1.Controls.Add(label35);
            groupBox1.Location = new System.Drawing.Point(11, 85);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(925, 104);
            groupBox1.TabIndex = 15;
            groupBox1.TabStop = false;
            groupBox1.Text = "Skapa/Uppdatera";
            // 
            // btnResetDefault
            // 
            btnResetDefault.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnResetDefault.Location = new System.Drawing.Point(18, 65);
            btnResetDefault.Name = "btnResetDefault";
            btnResetDefault.Size = new System.Drawing.Size(75, 23);
            btnResetDefault.TabIndex = 3;
            btnResetDefault.Text = "Standard";
            btnResetDefault.UseVisualStyleBackColor = true;
            btnResetDefault.Click += btnResetDefault_Click;
            // 
            // cbRulesPurchasePricesNotExists
            // 
            cbRulesPurchasePricesNotExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesPurchasePricesNotExists.FormattingEnabled = true;
            cbRulesPurchasePricesNotExists.Location = new System.Drawing.Point(242, 33);
            cbRulesPurchasePricesNotExists.Name = "cbRulesPurchasePricesNotExists";
            cbRulesPurchasePricesNotExists.Size = new System.Drawing.Size(182, 21);
            cbRulesPurchasePricesNotExists.TabIndex = 1;
            // 
            // cbRulesPurchasePricesExists
            // 
            cbRulesPurchasePricesExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRulesPurchasePricesExists.FormattingEnabled = true;
            cbRulesPurchasePricesExists.Location = new System.Drawing.Point(115, 33);
            cbRulesPurchasePricesExists.Name = "cbRulesPurchasePricesExists";
            cbRulesPurchasePricesExists.Size = new System.Drawing.Size(121, 21);
            cbRulesPurchasePricesExists.TabIndex = 1;
            // 
            // label33
            // 
            label33.AutoSize = true;
            label33.Location = new System.Drawing.Point(242, 16);
            label33.Name = "label33";
            label33.Size = new System.Drawing.Size(80, 13);
            label33.TabIndex = 0;
            label33.Text = "Om inte finns ...";
            // 
            // label34
            // 
            label34.AutoSize = true;
            label34.Location = new System.Drawing.Point(115, 16);
            label34.Name = "label34";
            label34.Size = new System.Drawing.Size(60, 13);
            label34.TabIndex = 0;
            label34.Text = "Om finns ...";
            // 
            // label35
            // 
            label35.AutoSize = true;
            label35.Location = new System.Drawing.Point(15, 37);
            label35.Name = "label35";
            label35.Size = new System.Drawing.Size(64, 13);
            label35.TabIndex = 0;
            label35.Text = "Inköpspriser";
            // 
            // label26
            // 
            label26.AutoSize = true;
            label26.Location = new System.Drawing.Point(11, 21);
            label26.Name = "label26";
            label26.Size = new System.Drawing.Size(70, 13);
            label26.TabIndex = 9;
            label26.Text = "Standardblad";
            // 
            // tbPurchasePricesImportSheet
            // 
            tbPurchasePricesImportSheet.Location = new System.Drawing.Point(135, 21);
            tbPurchasePricesImportSheet.Name = "tbPurchasePricesImportSheet";
            tbPurchasePricesImportSheet.Size = new System.Drawing.Size(134, 20);
            tbPurchasePricesImportSheet.TabIndex = 10;
            // 
            // cbImportPurchasePricesSelectSheetOnImport
            // 
            cbImportPurchasePricesSelectSheetOnImport.AutoSize = true;
            cbImportPurchasePricesSelectSheetOnImport.Location = new System.Drawing.Point(275, 23);
            cbImportPurchasePricesSelectSheetOnImport.Name = "cbImportPurchasePricesSelectSheetOnImport";
            cbImportPurchasePricesSelectSheetOnImport.Size = new System.Drawing.Size(66, 17);
            cbImportPurchasePricesSelectSheetOnImport.TabIndex = 11;
            cbImportPurchasePricesSelectSheetOnImport.Text = "Välj blad";
            cbImportPurchasePricesSelectSheetOnImport.UseVisualStyleBackColor = true;
            // 
            // tbPurchasePricesImportDefPath
            // 
            tbPurchasePricesImportDefPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbPurchasePricesImportDefPath.Location = new System.Drawing.Point(135, 48);
            tbPurchasePricesImportDefPath.Name = "tbPurchasePricesImportDefPath";
            tbPurchasePricesImportDefPath.Size = new System.Drawing.Size(707, 20);
            tbPurchasePricesImportDefPath.TabIndex = 12;
            // 
            // label27
            // 
            label27.AutoSize = true;
            label27.Location = new System.Drawing.Point(11, 51);
            label27.Name = "label27";
            label27.Size = new System.Drawing.Size(116, 13);
            label27.TabIndex = 13;
            label27.Text = "Standardsökväg import";
            // 
            // btnDefaultImportPurchasePrices
            // 
            btnDefaultImportPurchasePrices.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnDefaultImportPurchasePrices.Location = new System.Drawing.Point(848, 46);
            btnDefaultImportPurchasePrices.Name = "btnDefaultImportPurchasePrices";
            btnDefaultImportPurchasePrices.Size = new System.Drawing.Size(75, 23);
            btnDefaultImportPurchasePrices.TabIndex = 14;
            btnDefaultImportPurchasePrices.Text = "Bläddra";
            btnDefaultImportPurchasePrices.UseVisualStyleBackColor = true;
            btnDefaultImportPurchasePrices.Click += btnDefaultImportPurchasePrices_Click;
            // 
            // tabExportDiscount
            // 
            tabExportDiscount.AutoScroll = true;
            tabExportDiscount.AutoScrollMargin = new System.Drawing.Size(0, 60);
            tabExportDiscount.Controls.Add(rgExportDOpenExcel);
            tabExportDiscount.Controls.Add(btnExportDSelectPath);
            tabExportDiscount.Controls.Add(label36);
            tabExportDiscount.Controls.Add(label37);
            tabExportDiscount.Controls.Add(tbExportDDefPath);
            tabExportDiscount.Controls.Add(tbExportDDefSheet);
            tabExportDiscount.Location = new System.Drawing.Point(4, 22);
            tabExportDiscount.Name = "tabExportDiscount";
            tabExportDiscount.Size = new System.Drawing.Size(951, 676);
            tabExportDiscount.TabIndex = 5;
            tabExportDiscount.Text = "tabExportDiscount";
            tabExportDiscount.UseVisualStyleBackColor = true;
            // 
            // rgExportDOpenExcel
            // 
            rgExportDOpenExcel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rgExportDOpenExcel.Location = new System.Drawing.Point(16, 76);
            rgExportDOpenExcel.Name = "rgExportDOpenExcel";
            rgExportDOpenExcel.Selected = 0;
            rgExportDOpenExcel.Size = new System.Drawing.Size(906, 93);
            rgExportDOpenExcel.TabIndex = 40;
            rgExportDOpenExcel.TabStop = false;
            rgExportDOpenExcel.Text = "Öppna Excel";
            // 
            // btnExportDSelectPath
            // 
            btnExportDSelectPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnExportDSelectPath.Location = new System.Drawing.Point(835, 47);
            btnExportDSelectPath.Name = "btnExportDSelectPath";
            btnExportDSelectPath.Size = new System.Drawing.Size(75, 23);
            btnExportDSelectPath.TabIndex = 39;
            btnExportDSelectPath.Text = "Bläddra";
            btnExportDSelectPath.UseVisualStyleBackColor = true;
            btnExportDSelectPath.Click += btnExportDSelectPath_Click;
            // 
            // label36
            // 
            label36.AutoSize = true;
            label36.Location = new System.Drawing.Point(16, 26);
            label36.Name = "label36";
            label36.Size = new System.Drawing.Size(70, 13);
            label36.TabIndex = 32;
            label36.Text = "Standardblad";
            // 
            // label37
            // 
            label37.AutoSize = true;
            label37.Location = new System.Drawing.Point(16, 52);
            label37.Name = "label37";
            label37.Size = new System.Drawing.Size(117, 13);
            label37.TabIndex = 38;
            label37.Text = "Standardsökväg export";
            // 
            // tbExportDDefPath
            // 
            tbExportDDefPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbExportDDefPath.Location = new System.Drawing.Point(140, 49);
            tbExportDDefPath.Name = "tbExportDDefPath";
            tbExportDDefPath.Size = new System.Drawing.Size(689, 20);
            tbExportDDefPath.TabIndex = 37;
            // 
            // tbExportDDefSheet
            // 
            tbExportDDefSheet.Location = new System.Drawing.Point(140, 23);
            tbExportDDefSheet.Name = "tbExportDDefSheet";
            tbExportDDefSheet.Size = new System.Drawing.Size(134, 20);
            tbExportDDefSheet.TabIndex = 36;
            // 
            // tabImportDiscount
            // 
            tabImportDiscount.AutoScroll = true;
            tabImportDiscount.AutoScrollMargin = new System.Drawing.Size(0, 60);
            tabImportDiscount.Controls.Add(rgDiscountLongTexts);
            tabImportDiscount.Controls.Add(rgImportRowDMode);
            tabImportDiscount.Controls.Add(groupBox2);
            tabImportDiscount.Controls.Add(label31);
            tabImportDiscount.Controls.Add(tbImportDefSheet);
            tabImportDiscount.Controls.Add(cbImportDSelectSheetOnImport);
            tabImportDiscount.Controls.Add(tbImportDDefPath);
            tabImportDiscount.Controls.Add(label32);
            tabImportDiscount.Controls.Add(btnImportDSelectPath);
            tabImportDiscount.Location = new System.Drawing.Point(4, 22);
            tabImportDiscount.Name = "tabImportDiscount";
            tabImportDiscount.Size = new System.Drawing.Size(951, 676);
            tabImportDiscount.TabIndex = 6;
            tabImportDiscount.Text = "tabImportDiscount";
            tabImportDiscount.UseVisualStyleBackColor = true;
            // 
            // rgDiscountLongTexts
            // 
            rgDiscountLongTexts.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rgDiscountLongTexts.Location = new System.Drawing.Point(14, 306);
            rgDiscountLongTexts.Name = "rgDiscountLongTexts";
            rgDiscountLongTexts.Selected = 0;
            rgDiscountLongTexts.Size = new System.Drawing.Size(925, 81);
            rgDiscountLongTexts.TabIndex = 26;
            rgDiscountLongTexts.TabStop = false;
            rgDiscountLongTexts.Text = "Behandling av för långa texter";
            // 
            // rgImportRowDMode
            // 
            rgImportRowDMode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rgImportRowDMode.Location = new System.Drawing.Point(14, 197);
            rgImportRowDMode.Name = "rgImportRowDMode";
            rgImportRowDMode.Selected = 0;
            rgImportRowDMode.Size = new System.Drawing.Size(925, 103);
            rgImportRowDMode.TabIndex = 25;
            rgImportRowDMode.TabStop = false;
            rgImportRowDMode.Text = "Rabattavtalsrader";
            // 
            // groupBox2
            // 
            groupBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBox2.Controls.Add(button1);
            groupBox2.Controls.Add(cbNotDiscountExists);
            groupBox2.Controls.Add(cbDiscountExists);
            groupBox2.Controls.Add(label28);
            groupBox2.Controls.Add(label29);
            groupBox2.Controls.Add(label30);
            groupBox2.Location = new System.Drawing.Point(14, 87);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(925, 104);
            groupBox2.TabIndex = 24;
            groupBox2.TabStop = false;
            groupBox2.Text = "Skapa/Uppdatera";
            // 
            // button1
            // 
            button1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            button1.Location = new System.Drawing.Point(15, 75);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(75, 23);
            button1.TabIndex = 3;
            button1.Text = "Standard";
            button1.UseVisualStyleBackColor = true;
            // 
            // cbNotDiscountExists
            // 
            cbNotDiscountExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbNotDiscountExists.FormattingEnabled = true;
            cbNotDiscountExists.Location = new System.Drawing.Point(245, 33);
            cbNotDiscountExists.Name = "cbNotDiscountExists";
            cbNotDiscountExists.Size = new System.Drawing.Size(182, 21);
            cbNotDiscountExists.TabIndex = 1;
            // 
            // cbDiscountExists
            // 
            cbDiscountExists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbDiscountExists.FormattingEnabled = true;
            cbDiscountExists.Location = new System.Drawing.Point(118, 33);
            cbDiscountExists.Name = "cbDiscountExists";
            cbDiscountExists.Size = new System.Drawing.Size(121, 21);
            cbDiscountExists.TabIndex = 1;
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.Location = new System.Drawing.Point(242, 16);
            label28.Name = "label28";
            label28.Size = new System.Drawing.Size(80, 13);
            label28.TabIndex = 0;
            label28.Text = "Om inte finns ...";
            // 
            // label29
            // 
            label29.AutoSize = true;
            label29.Location = new System.Drawing.Point(115, 16);
            label29.Name = "label29";
            label29.Size = new System.Drawing.Size(60, 13);
            label29.TabIndex = 0;
            label29.Text = "Om finns ...";
            // 
            // label30
            // 
            label30.AutoSize = true;
            label30.Location = new System.Drawing.Point(15, 37);
            label30.Name = "label30";
            label30.Size = new System.Drawing.Size(62, 13);
            label30.TabIndex = 0;
            label30.Text = "Rabattavtal";
            // 
            // label31
            // 
            label31.AutoSize = true;
            label31.Location = new System.Drawing.Point(14, 23);
            label31.Name = "label31";
            label31.Size = new System.Drawing.Size(70, 13);
            label31.TabIndex = 18;
            label31.Text = "Standardblad";
            // 
            // tbImportDefSheet
            // 
            tbImportDefSheet.Location = new System.Drawing.Point(138, 23);
            tbImportDefSheet.Name = "tbImportDefSheet";
            tbImportDefSheet.Size = new System.Drawing.Size(134, 20);
            tbImportDefSheet.TabIndex = 19;
            // 
            // cbImportDSelectSheetOnImport
            // 
            cbImportDSelectSheetOnImport.AutoSize = true;
            cbImportDSelectSheetOnImport.Location = new System.Drawing.Point(278, 25);
            cbImportDSelectSheetOnImport.Name = "cbImportDSelectSheetOnImport";
            cbImportDSelectSheetOnImport.Size = new System.Drawing.Size(66, 17);
            cbImportDSelectSheetOnImport.TabIndex = 20;
            cbImportDSelectSheetOnImport.Text = "Välj blad";
            cbImportDSelectSheetOnImport.UseVisualStyleBackColor = true;
            // 
            // tbImportDDefPath
            // 
            tbImportDDefPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbImportDDefPath.Location = new System.Drawing.Point(138, 50);
            tbImportDDefPath.Name = "tbImportDDefPath";
            tbImportDDefPath.Size = new System.Drawing.Size(707, 20);
            tbImportDDefPath.TabIndex = 21;
            // 
            // label32
            // 
            label32.AutoSize = true;
            label32.Location = new System.Drawing.Point(14, 53);
            label32.Name = "label32";
            label32.Size = new System.Drawing.Size(116, 13);
            label32.TabIndex = 22;
            label32.Text = "Standardsökväg import";
            // 
            // btnImportDSelectPath
            // 
            btnImportDSelectPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnImportDSelectPath.Location = new System.Drawing.Point(851, 48);
            btnImportDSelectPath.Name = "btnImportDSelectPath";
            btnImportDSelectPath.Size = new System.Drawing.Size(75, 23);
            btnImportDSelectPath.TabIndex = 23;
            btnImportDSelectPath.Text = "Bläddra";
            btnImportDSelectPath.UseVisualStyleBackColor = true;
            btnImportDSelectPath.Click += btnImportDSelectPath_Click;
            // 
            // tabImportInvoices
            // 
            tabImportInvoices.Controls.Add(cbImportInvoiceRoundMax);
            tabImportInvoices.Controls.Add(label41);
            tabImportInvoices.Controls.Add(cbImportInvoiceChangeToCreditForNegativeInvoices);
            tabImportInvoices.Controls.Add(cbImportInvoicesIgnoreZeroInvoices);
            tabImportInvoices.Controls.Add(comboBox1);
            tabImportInvoices.Controls.Add(label39);
            tabImportInvoices.Controls.Add(tbImportInvoiceSheet);
            tabImportInvoices.Controls.Add(cbImportInvoicesSelectSheet);
            tabImportInvoices.Controls.Add(tbImportInvoicesDefaultPath);
            tabImportInvoices.Controls.Add(label40);
            tabImportInvoices.Controls.Add(button2);
            tabImportInvoices.Location = new System.Drawing.Point(4, 22);
            tabImportInvoices.Name = "tabImportInvoices";
            tabImportInvoices.Padding = new System.Windows.Forms.Padding(3);
            tabImportInvoices.Size = new System.Drawing.Size(951, 676);
            tabImportInvoices.TabIndex = 8;
            tabImportInvoices.Text = "Import - Fakturor";
            tabImportInvoices.UseVisualStyleBackColor = true;
            // 
            // cbImportInvoiceRoundMax
            // 
            cbImportInvoiceRoundMax.AutoSize = true;
            cbImportInvoiceRoundMax.Location = new System.Drawing.Point(13, 151);
            cbImportInvoiceRoundMax.Name = "cbImportInvoiceRoundMax";
            cbImportInvoiceRoundMax.Size = new System.Drawing.Size(167, 17);
            cbImportInvoiceRoundMax.TabIndex = 17;
            cbImportInvoiceRoundMax.Text = "Avrunda pris till max decimaler";
            cbImportInvoiceRoundMax.UseVisualStyleBackColor = true;
            // 
            // label41
            // 
            label41.AutoSize = true;
            label41.Location = new System.Drawing.Point(10, 70);
            label41.Name = "label41";
            label41.Size = new System.Drawing.Size(93, 13);
            label41.TabIndex = 16;
            label41.Text = "Gruppera fakturor:";
            // 
            // cbImportInvoiceChangeToCreditForNegativeInvoices
            // 
            cbImportInvoiceChangeToCreditForNegativeInvoices.AutoSize = true;
            cbImportInvoiceChangeToCreditForNegativeInvoices.Location = new System.Drawing.Point(13, 128);
            cbImportInvoiceChangeToCreditForNegativeInvoices.Name = "cbImportInvoiceChangeToCreditForNegativeInvoices";
            cbImportInvoiceChangeToCreditForNegativeInvoices.Size = new System.Drawing.Size(211, 17);
            cbImportInvoiceChangeToCreditForNegativeInvoices.TabIndex = 15;
            cbImportInvoiceChangeToCreditForNegativeInvoices.Text = "Vänd negativa fakturor till kreditfakturor";
            cbImportInvoiceChangeToCreditForNegativeInvoices.UseVisualStyleBackColor = true;
            // 
            // cbImportInvoicesIgnoreZeroInvoices
            // 
            cbImportInvoicesIgnoreZeroInvoices.AutoSize = true;
            cbImportInvoicesIgnoreZeroInvoices.Location = new System.Drawing.Point(13, 105);
            cbImportInvoicesIgnoreZeroInvoices.Name = "cbImportInvoicesIgnoreZeroInvoices";
            cbImportInvoicesIgnoreZeroInvoices.Size = new System.Drawing.Size(132, 17);
            cbImportInvoicesIgnoreZeroInvoices.TabIndex = 14;
            cbImportInvoicesIgnoreZeroInvoices.Text = "Bortse från nollfakturor";
            cbImportInvoicesIgnoreZeroInvoices.UseVisualStyleBackColor = true;
            // 
            // comboBox1
            // 
            comboBox1.FormattingEnabled = true;
            comboBox1.Location = new System.Drawing.Point(134, 67);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new System.Drawing.Size(121, 21);
            comboBox1.TabIndex = 13;
            // 
            // label39
            // 
            label39.AutoSize = true;
            label39.Location = new System.Drawing.Point(10, 14);
            label39.Name = "label39";
            label39.Size = new System.Drawing.Size(70, 13);
            label39.TabIndex = 7;
            label39.Text = "Standardblad";
            // 
            // tbImportInvoiceSheet
            // 
            tbImportInvoiceSheet.Location = new System.Drawing.Point(134, 14);
            tbImportInvoiceSheet.Name = "tbImportInvoiceSheet";
            tbImportInvoiceSheet.Size = new System.Drawing.Size(134, 20);
            tbImportInvoiceSheet.TabIndex = 8;
            // 
            // cbImportInvoicesSelectSheet
            // 
            cbImportInvoicesSelectSheet.AutoSize = true;
            cbImportInvoicesSelectSheet.Location = new System.Drawing.Point(274, 16);
            cbImportInvoicesSelectSheet.Name = "cbImportInvoicesSelectSheet";
            cbImportInvoicesSelectSheet.Size = new System.Drawing.Size(66, 17);
            cbImportInvoicesSelectSheet.TabIndex = 9;
            cbImportInvoicesSelectSheet.Text = "Välj blad";
            cbImportInvoicesSelectSheet.UseVisualStyleBackColor = true;
            // 
            // tbImportInvoicesDefaultPath
            // 
            tbImportInvoicesDefaultPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbImportInvoicesDefaultPath.Location = new System.Drawing.Point(134, 41);
            tbImportInvoicesDefaultPath.Name = "tbImportInvoicesDefaultPath";
            tbImportInvoicesDefaultPath.Size = new System.Drawing.Size(707, 20);
            tbImportInvoicesDefaultPath.TabIndex = 10;
            // 
            // label40
            // 
            label40.AutoSize = true;
            label40.Location = new System.Drawing.Point(10, 44);
            label40.Name = "label40";
            label40.Size = new System.Drawing.Size(116, 13);
            label40.TabIndex = 11;
            label40.Text = "Standardsökväg import";
            // 
            // button2
            // 
            button2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            button2.Location = new System.Drawing.Point(847, 39);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(75, 23);
            button2.TabIndex = 12;
            button2.Text = "Bläddra";
            button2.UseVisualStyleBackColor = true;
            button2.Click += btnImportInvoiceSelectPath_Click;
            // 
            // tabExportCustomers
            // 
            tabExportCustomers.Controls.Add(cbCustomersExportFTP);
            tabExportCustomers.Controls.Add(rbExportCustomersOpenExcel);
            tabExportCustomers.Controls.Add(btnDefaultExportCustomers);
            tabExportCustomers.Controls.Add(label42);
            tabExportCustomers.Controls.Add(label43);
            tabExportCustomers.Controls.Add(tbCustomersExportDefaultPathExport);
            tabExportCustomers.Controls.Add(tbCustomersExportSheet);
            tabExportCustomers.Location = new System.Drawing.Point(4, 22);
            tabExportCustomers.Name = "tabExportCustomers";
            tabExportCustomers.Size = new System.Drawing.Size(951, 676);
            tabExportCustomers.TabIndex = 9;
            tabExportCustomers.Text = "Kunder - Export";
            tabExportCustomers.UseVisualStyleBackColor = true;
            // 
            // cbCustomersExportFTP
            // 
            cbCustomersExportFTP.AutoSize = true;
            cbCustomersExportFTP.Location = new System.Drawing.Point(13, 183);
            cbCustomersExportFTP.Name = "cbCustomersExportFTP";
            cbCustomersExportFTP.Size = new System.Drawing.Size(106, 17);
            cbCustomersExportFTP.TabIndex = 32;
            cbCustomersExportFTP.Text = "Exportera till FTP";
            cbCustomersExportFTP.UseVisualStyleBackColor = true;
            // 
            // rbExportCustomersOpenExcel
            // 
            rbExportCustomersOpenExcel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rbExportCustomersOpenExcel.Location = new System.Drawing.Point(13, 69);
            rbExportCustomersOpenExcel.Name = "rbExportCustomersOpenExcel";
            rbExportCustomersOpenExcel.Selected = 0;
            rbExportCustomersOpenExcel.Size = new System.Drawing.Size(906, 93);
            rbExportCustomersOpenExcel.TabIndex = 31;
            rbExportCustomersOpenExcel.TabStop = false;
            rbExportCustomersOpenExcel.Text = "Öppna Excel";
            // 
            // btnDefaultExportCustomers
            // 
            btnDefaultExportCustomers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnDefaultExportCustomers.Location = new System.Drawing.Point(833, 40);
            btnDefaultExportCustomers.Name = "btnDefaultExportCustomers";
            btnDefaultExportCustomers.Size = new System.Drawing.Size(75, 23);
            btnDefaultExportCustomers.TabIndex = 29;
            btnDefaultExportCustomers.Text = "Bläddra";
            btnDefaultExportCustomers.UseVisualStyleBackColor = true;
            btnDefaultExportCustomers.Click += btnDefaultExportCustomers_Click;
            // 
            // label42
            // 
            label42.AutoSize = true;
            label42.Location = new System.Drawing.Point(14, 19);
            label42.Name = "label42";
            label42.Size = new System.Drawing.Size(70, 13);
            label42.TabIndex = 22;
            label42.Text = "Standardblad";
            // 
            // label43
            // 
            label43.AutoSize = true;
            label43.Location = new System.Drawing.Point(14, 45);
            label43.Name = "label43";
            label43.Size = new System.Drawing.Size(117, 13);
            label43.TabIndex = 28;
            label43.Text = "Standardsökväg export";
            // 
            // tbCustomersExportDefaultPathExport
            // 
            tbCustomersExportDefaultPathExport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbCustomersExportDefaultPathExport.Location = new System.Drawing.Point(138, 42);
            tbCustomersExportDefaultPathExport.Name = "tbCustomersExportDefaultPathExport";
            tbCustomersExportDefaultPathExport.Size = new System.Drawing.Size(689, 20);
            tbCustomersExportDefaultPathExport.TabIndex = 27;
            // 
            // tbCustomersExportSheet
            // 
            tbCustomersExportSheet.Location = new System.Drawing.Point(138, 16);
            tbCustomersExportSheet.Name = "tbCustomersExportSheet";
            tbCustomersExportSheet.Size = new System.Drawing.Size(134, 20);
            tbCustomersExportSheet.TabIndex = 26;
            // 
            // tabImportVouchers
            // 
            tabImportVouchers.Controls.Add(pVoucherMappings);
            tabImportVouchers.Controls.Add(cbImportVouchersMappings);
            tabImportVouchers.Controls.Add(label49);
            tabImportVouchers.Controls.Add(label47);
            tabImportVouchers.Controls.Add(tbVoucherThousandsSeparator);
            tabImportVouchers.Controls.Add(tbImportVouchersSheet);
            tabImportVouchers.Controls.Add(cbImportVouchersSelectSheet);
            tabImportVouchers.Controls.Add(tbImportVouchersDefaultPath);
            tabImportVouchers.Controls.Add(label48);
            tabImportVouchers.Controls.Add(button3);
            tabImportVouchers.Location = new System.Drawing.Point(4, 22);
            tabImportVouchers.Name = "tabImportVouchers";
            tabImportVouchers.Size = new System.Drawing.Size(951, 676);
            tabImportVouchers.TabIndex = 10;
            tabImportVouchers.Text = "Verifikat - Import";
            tabImportVouchers.UseVisualStyleBackColor = true;
            // 
            // pVoucherMappings
            // 
            pVoucherMappings.Location = new System.Drawing.Point(13, 116);
            pVoucherMappings.Name = "pVoucherMappings";
            pVoucherMappings.Size = new System.Drawing.Size(826, 265);
            pVoucherMappings.TabIndex = 20;
            // 
            // cbImportVouchersMappings
            // 
            cbImportVouchersMappings.AutoSize = true;
            cbImportVouchersMappings.Location = new System.Drawing.Point(13, 92);
            cbImportVouchersMappings.Name = "cbImportVouchersMappings";
            cbImportVouchersMappings.Size = new System.Drawing.Size(69, 17);
            cbImportVouchersMappings.TabIndex = 19;
            cbImportVouchersMappings.Text = "Mappa fil";
            cbImportVouchersMappings.UseVisualStyleBackColor = true;
            cbImportVouchersMappings.CheckedChanged += cbImportVouchersMappings_CheckedChanged;
            // 
            // label49
            // 
            label49.AutoSize = true;
            label49.Location = new System.Drawing.Point(12, 399);
            label49.Name = "label49";
            label49.Size = new System.Drawing.Size(106, 13);
            label49.TabIndex = 13;
            label49.Text = "Tusentalsavgränsare";
            // 
            // label47
            // 
            label47.AutoSize = true;
            label47.Location = new System.Drawing.Point(8, 16);
            label47.Name = "label47";
            label47.Size = new System.Drawing.Size(70, 13);
            label47.TabIndex = 13;
            label47.Text = "Standardblad";
            // 
            // tbVoucherThousandsSeparator
            // 
            tbVoucherThousandsSeparator.Location = new System.Drawing.Point(124, 396);
            tbVoucherThousandsSeparator.Name = "tbVoucherThousandsSeparator";
            tbVoucherThousandsSeparator.Size = new System.Drawing.Size(76, 20);
            tbVoucherThousandsSeparator.TabIndex = 14;
            // 
            // tbImportVouchersSheet
            // 
            tbImportVouchersSheet.Location = new System.Drawing.Point(132, 16);
            tbImportVouchersSheet.Name = "tbImportVouchersSheet";
            tbImportVouchersSheet.Size = new System.Drawing.Size(134, 20);
            tbImportVouchersSheet.TabIndex = 14;
            // 
            // cbImportVouchersSelectSheet
            // 
            cbImportVouchersSelectSheet.AutoSize = true;
            cbImportVouchersSelectSheet.Location = new System.Drawing.Point(272, 18);
            cbImportVouchersSelectSheet.Name = "cbImportVouchersSelectSheet";
            cbImportVouchersSelectSheet.Size = new System.Drawing.Size(66, 17);
            cbImportVouchersSelectSheet.TabIndex = 15;
            cbImportVouchersSelectSheet.Text = "Välj blad";
            cbImportVouchersSelectSheet.UseVisualStyleBackColor = true;
            // 
            // tbImportVouchersDefaultPath
            // 
            tbImportVouchersDefaultPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbImportVouchersDefaultPath.Location = new System.Drawing.Point(132, 43);
            tbImportVouchersDefaultPath.Name = "tbImportVouchersDefaultPath";
            tbImportVouchersDefaultPath.Size = new System.Drawing.Size(707, 20);
            tbImportVouchersDefaultPath.TabIndex = 16;
            // 
            // label48
            // 
            label48.AutoSize = true;
            label48.Location = new System.Drawing.Point(8, 46);
            label48.Name = "label48";
            label48.Size = new System.Drawing.Size(116, 13);
            label48.TabIndex = 17;
            label48.Text = "Standardsökväg import";
            // 
            // button3
            // 
            button3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            button3.Location = new System.Drawing.Point(845, 41);
            button3.Name = "button3";
            button3.Size = new System.Drawing.Size(75, 23);
            button3.TabIndex = 18;
            button3.Text = "Bläddra";
            button3.UseVisualStyleBackColor = true;
            // 
            // tabImportAgreements
            // 
            tabImportAgreements.Controls.Add(label50);
            tabImportAgreements.Controls.Add(tbImportAgreementsSheet);
            tabImportAgreements.Controls.Add(cbImportAgreementsSelectSheet);
            tabImportAgreements.Controls.Add(tbImportAgreementsDefaultPath);
            tabImportAgreements.Controls.Add(label51);
            tabImportAgreements.Controls.Add(button4);
            tabImportAgreements.Location = new System.Drawing.Point(4, 22);
            tabImportAgreements.Name = "tabImportAgreements";
            tabImportAgreements.Padding = new System.Windows.Forms.Padding(3);
            tabImportAgreements.Size = new System.Drawing.Size(951, 676);
            tabImportAgreements.TabIndex = 11;
            tabImportAgreements.Text = "Avtal - Import";
            tabImportAgreements.UseVisualStyleBackColor = true;
            // 
            // label50
            // 
            label50.AutoSize = true;
            label50.Location = new System.Drawing.Point(11, 15);
            label50.Name = "label50";
            label50.Size = new System.Drawing.Size(70, 13);
            label50.TabIndex = 19;
            label50.Text = "Standardblad";
            // 
            // tbImportAgreementsSheet
            // 
            tbImportAgreementsSheet.Location = new System.Drawing.Point(135, 15);
            tbImportAgreementsSheet.Name = "tbImportAgreementsSheet";
            tbImportAgreementsSheet.Size = new System.Drawing.Size(134, 20);
            tbImportAgreementsSheet.TabIndex = 20;
            // 
            // cbImportAgreementsSelectSheet
            // 
            cbImportAgreementsSelectSheet.AutoSize = true;
            cbImportAgreementsSelectSheet.Location = new System.Drawing.Point(275, 17);
            cbImportAgreementsSelectSheet.Name = "cbImportAgreementsSelectSheet";
            cbImportAgreementsSelectSheet.Size = new System.Drawing.Size(66, 17);
            cbImportAgreementsSelectSheet.TabIndex = 21;
            cbImportAgreementsSelectSheet.Text = "Välj blad";
            cbImportAgreementsSelectSheet.UseVisualStyleBackColor = true;
            // 
            // tbImportAgreementsDefaultPath
            // 
            tbImportAgreementsDefaultPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbImportAgreementsDefaultPath.Location = new System.Drawing.Point(135, 42);
            tbImportAgreementsDefaultPath.Name = "tbImportAgreementsDefaultPath";
            tbImportAgreementsDefaultPath.Size = new System.Drawing.Size(707, 20);
            tbImportAgreementsDefaultPath.TabIndex = 22;
            // 
            // label51
            // 
            label51.AutoSize = true;
            label51.Location = new System.Drawing.Point(11, 45);
            label51.Name = "label51";
            label51.Size = new System.Drawing.Size(116, 13);
            label51.TabIndex = 23;
            label51.Text = "Standardsökväg import";
            // 
            // button4
            // 
            button4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            button4.Location = new System.Drawing.Point(848, 40);
            button4.Name = "button4";
            button4.Size = new System.Drawing.Size(75, 23);
            button4.TabIndex = 24;
            button4.Text = "Bläddra";
            button4.UseVisualStyleBackColor = true;
            button4.Click += btnImportAgreementSelectPath_Click;
            // 
            // tabImportCustomers
            // 
            tabImportCustomers.Controls.Add(tabControl1);
            tabImportCustomers.Location = new System.Drawing.Point(4, 22);
            tabImportCustomers.Name = "tabImportCustomers";
            tabImportCustomers.Padding = new System.Windows.Forms.Padding(3);
            tabImportCustomers.Size = new System.Drawing.Size(951, 676);
            tabImportCustomers.TabIndex = 12;
            tabImportCustomers.Text = "Kunder - Import";
            tabImportCustomers.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControl1.Location = new System.Drawing.Point(3, 3);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(945, 670);
            tabControl1.TabIndex = 8;
            // 
            // tabPage1
            // 
            tabPage1.AutoScroll = true;
            tabPage1.AutoScrollMargin = new System.Drawing.Size(0, 60);
            tabPage1.Controls.Add(label56);
            tabPage1.Controls.Add(tbStandardSheetImportCustomer);
            tabPage1.Controls.Add(ckbChooseSheetImportCustomer);
            tabPage1.Controls.Add(tbStandardFilePathImportCustomer);
            tabPage1.Controls.Add(label57);
            tabPage1.Controls.Add(btChooseStandardFilePathImportCustomer);
            tabPage1.Location = new System.Drawing.Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new System.Windows.Forms.Padding(3);
            tabPage1.Size = new System.Drawing.Size(937, 644);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "Generellt";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // label56
            // 
            label56.AutoSize = true;
            label56.Location = new System.Drawing.Point(8, 35);
            label56.Name = "label56";
            label56.Size = new System.Drawing.Size(70, 13);
            label56.TabIndex = 1;
            label56.Text = "Standardblad";
            // 
            // tbStandardSheetImportCustomer
            // 
            tbStandardSheetImportCustomer.Location = new System.Drawing.Point(132, 35);
            tbStandardSheetImportCustomer.Name = "tbStandardSheetImportCustomer";
            tbStandardSheetImportCustomer.Size = new System.Drawing.Size(134, 20);
            tbStandardSheetImportCustomer.TabIndex = 2;
            // 
            // ckbChooseSheetImportCustomer
            // 
            ckbChooseSheetImportCustomer.AutoSize = true;
            ckbChooseSheetImportCustomer.Location = new System.Drawing.Point(272, 37);
            ckbChooseSheetImportCustomer.Name = "ckbChooseSheetImportCustomer";
            ckbChooseSheetImportCustomer.Size = new System.Drawing.Size(66, 17);
            ckbChooseSheetImportCustomer.TabIndex = 3;
            ckbChooseSheetImportCustomer.Text = "Välj blad";
            ckbChooseSheetImportCustomer.UseVisualStyleBackColor = true;
            // 
            // tbStandardFilePathImportCustomer
            // 
            tbStandardFilePathImportCustomer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbStandardFilePathImportCustomer.Location = new System.Drawing.Point(132, 62);
            tbStandardFilePathImportCustomer.Name = "tbStandardFilePathImportCustomer";
            tbStandardFilePathImportCustomer.Size = new System.Drawing.Size(707, 20);
            tbStandardFilePathImportCustomer.TabIndex = 4;
            // 
            // label57
            // 
            label57.AutoSize = true;
            label57.Location = new System.Drawing.Point(8, 65);
            label57.Name = "label57";
            label57.Size = new System.Drawing.Size(116, 13);
            label57.TabIndex = 5;
            label57.Text = "Standardsökväg import";
            // 
            // btChooseStandardFilePathImportCustomer
            // 
            btChooseStandardFilePathImportCustomer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btChooseStandardFilePathImportCustomer.Location = new System.Drawing.Point(845, 60);
            btChooseStandardFilePathImportCustomer.Name = "btChooseStandardFilePathImportCustomer";
            btChooseStandardFilePathImportCustomer.Size = new System.Drawing.Size(75, 23);
            btChooseStandardFilePathImportCustomer.TabIndex = 6;
            btChooseStandardFilePathImportCustomer.Text = "Bläddra";
            btChooseStandardFilePathImportCustomer.UseVisualStyleBackColor = true;
            btChooseStandardFilePathImportCustomer.Click += btChooseStandardFilePathImportCustomer_Click;
            // 
            // tabPage2
            // 
            tabPage2.AutoScroll = true;
            tabPage2.AutoScrollMargin = new System.Drawing.Size(0, 60);
            tabPage2.Controls.Add(groupBox3);
            tabPage2.Location = new System.Drawing.Point(4, 22);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new System.Windows.Forms.Padding(3);
            tabPage2.Size = new System.Drawing.Size(937, 644);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "Skapa/uppdatera";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            groupBox3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBox3.Controls.Add(cbIfCustomerDoesntExist);
            groupBox3.Controls.Add(cbIfCustomerExist);
            groupBox3.Controls.Add(label65);
            groupBox3.Controls.Add(label66);
            groupBox3.Controls.Add(label67);
            groupBox3.Location = new System.Drawing.Point(6, 6);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(925, 292);
            groupBox3.TabIndex = 5;
            groupBox3.TabStop = false;
            groupBox3.Text = "Skapa/uppdatera";
            // 
            // cbIfCustomerDoesntExist
            // 
            cbIfCustomerDoesntExist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbIfCustomerDoesntExist.FormattingEnabled = true;
            cbIfCustomerDoesntExist.Location = new System.Drawing.Point(245, 33);
            cbIfCustomerDoesntExist.Name = "cbIfCustomerDoesntExist";
            cbIfCustomerDoesntExist.Size = new System.Drawing.Size(182, 21);
            cbIfCustomerDoesntExist.TabIndex = 1;
            // 
            // cbIfCustomerExist
            // 
            cbIfCustomerExist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbIfCustomerExist.FormattingEnabled = true;
            cbIfCustomerExist.Location = new System.Drawing.Point(118, 33);
            cbIfCustomerExist.Name = "cbIfCustomerExist";
            cbIfCustomerExist.Size = new System.Drawing.Size(121, 21);
            cbIfCustomerExist.TabIndex = 1;
            // 
            // label65
            // 
            label65.AutoSize = true;
            label65.Location = new System.Drawing.Point(242, 16);
            label65.Name = "label65";
            label65.Size = new System.Drawing.Size(80, 13);
            label65.TabIndex = 0;
            label65.Text = "Om inte finns ...";
            // 
            // label66
            // 
            label66.AutoSize = true;
            label66.Location = new System.Drawing.Point(115, 16);
            label66.Name = "label66";
            label66.Size = new System.Drawing.Size(60, 13);
            label66.TabIndex = 0;
            label66.Text = "Om finns ...";
            // 
            // label67
            // 
            label67.AutoSize = true;
            label67.Location = new System.Drawing.Point(15, 37);
            label67.Name = "label67";
            label67.Size = new System.Drawing.Size(32, 13);
            label67.TabIndex = 0;
            label67.Text = "Kund";
            // 
            // tabImportSuppliers
            // 
            tabImportSuppliers.Controls.Add(tabControl2);
            tabImportSuppliers.Location = new System.Drawing.Point(4, 22);
            tabImportSuppliers.Name = "tabImportSuppliers";
            tabImportSuppliers.Padding = new System.Windows.Forms.Padding(3);
            tabImportSuppliers.Size = new System.Drawing.Size(951, 676);
            tabImportSuppliers.TabIndex = 13;
            tabImportSuppliers.Text = "Leverantörer - Import";
            tabImportSuppliers.UseVisualStyleBackColor = true;
            // 
            // tabControl2
            // 
            tabControl2.Controls.Add(tabPage3);
            tabControl2.Controls.Add(tabPage4);
            tabControl2.Location = new System.Drawing.Point(4, 4);
            tabControl2.Name = "tabControl2";
            tabControl2.SelectedIndex = 0;
            tabControl2.Size = new System.Drawing.Size(944, 666);
            tabControl2.TabIndex = 0;
            // 
            // tabPage3
            // 
            tabPage3.Controls.Add(label52);
            tabPage3.Controls.Add(tbStandardSheetImportSupplier);
            tabPage3.Controls.Add(ckbChooseSheetImportSupplier);
            tabPage3.Controls.Add(tbStandardFilePathImportSupplier);
            tabPage3.Controls.Add(label53);
            tabPage3.Controls.Add(btChooseStandardFilePathImportSupplier);
            tabPage3.Location = new System.Drawing.Point(4, 22);
            tabPage3.Name = "tabPage3";
            tabPage3.Padding = new System.Windows.Forms.Padding(3);
            tabPage3.Size = new System.Drawing.Size(936, 640);
            tabPage3.TabIndex = 0;
            tabPage3.Text = "Generellt";
            tabPage3.UseVisualStyleBackColor = true;
            // 
            // label52
            // 
            label52.AutoSize = true;
            label52.Location = new System.Drawing.Point(6, 45);
            label52.Name = "label52";
            label52.Size = new System.Drawing.Size(70, 13);
            label52.TabIndex = 7;
            label52.Text = "Standardblad";
            // 
            // tbStandardSheetImportSupplier
            // 
            tbStandardSheetImportSupplier.Location = new System.Drawing.Point(130, 42);
            tbStandardSheetImportSupplier.Name = "tbStandardSheetImportSupplier";
            tbStandardSheetImportSupplier.Size = new System.Drawing.Size(134, 20);
            tbStandardSheetImportSupplier.TabIndex = 8;
            // 
            // ckbChooseSheetImportSupplier
            // 
            ckbChooseSheetImportSupplier.AutoSize = true;
            ckbChooseSheetImportSupplier.Location = new System.Drawing.Point(270, 44);
            ckbChooseSheetImportSupplier.Name = "ckbChooseSheetImportSupplier";
            ckbChooseSheetImportSupplier.Size = new System.Drawing.Size(66, 17);
            ckbChooseSheetImportSupplier.TabIndex = 9;
            ckbChooseSheetImportSupplier.Text = "Välj blad";
            ckbChooseSheetImportSupplier.UseVisualStyleBackColor = true;
            // 
            // tbStandardFilePathImportSupplier
            // 
            tbStandardFilePathImportSupplier.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbStandardFilePathImportSupplier.Location = new System.Drawing.Point(130, 69);
            tbStandardFilePathImportSupplier.Name = "tbStandardFilePathImportSupplier";
            tbStandardFilePathImportSupplier.Size = new System.Drawing.Size(707, 20);
            tbStandardFilePathImportSupplier.TabIndex = 10;
            // 
            // label53
            // 
            label53.AutoSize = true;
            label53.Location = new System.Drawing.Point(6, 72);
            label53.Name = "label53";
            label53.Size = new System.Drawing.Size(116, 13);
            label53.TabIndex = 11;
            label53.Text = "Standardsökväg import";
            // 
            // btChooseStandardFilePathImportSupplier
            // 
            btChooseStandardFilePathImportSupplier.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btChooseStandardFilePathImportSupplier.Location = new System.Drawing.Point(843, 67);
            btChooseStandardFilePathImportSupplier.Name = "btChooseStandardFilePathImportSupplier";
            btChooseStandardFilePathImportSupplier.Size = new System.Drawing.Size(75, 23);
            btChooseStandardFilePathImportSupplier.TabIndex = 12;
            btChooseStandardFilePathImportSupplier.Text = "Bläddra";
            btChooseStandardFilePathImportSupplier.UseVisualStyleBackColor = true;
            btChooseStandardFilePathImportSupplier.Click += btChooseStandardFilePathImportSupplier_Click;
            // 
            // tabPage4
            // 
            tabPage4.Controls.Add(groupBox4);
            tabPage4.Location = new System.Drawing.Point(4, 22);
            tabPage4.Name = "tabPage4";
            tabPage4.Padding = new System.Windows.Forms.Padding(3);
            tabPage4.Size = new System.Drawing.Size(936, 640);
            tabPage4.TabIndex = 1;
            tabPage4.Text = "Skapa/Uppdatera";
            tabPage4.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            groupBox4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBox4.Controls.Add(cbIfSupplierDoesntExist);
            groupBox4.Controls.Add(cbIfSupplierExist);
            groupBox4.Controls.Add(label54);
            groupBox4.Controls.Add(label55);
            groupBox4.Controls.Add(label58);
            groupBox4.Location = new System.Drawing.Point(5, 6);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new System.Drawing.Size(925, 292);
            groupBox4.TabIndex = 6;
            groupBox4.TabStop = false;
            groupBox4.Text = "Skapa/uppdatera";
            // 
            // cbIfSupplierDoesntExist
            // 
            cbIfSupplierDoesntExist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbIfSupplierDoesntExist.FormattingEnabled = true;
            cbIfSupplierDoesntExist.Location = new System.Drawing.Point(245, 33);
            cbIfSupplierDoesntExist.Name = "cbIfSupplierDoesntExist";
            cbIfSupplierDoesntExist.Size = new System.Drawing.Size(182, 21);
            cbIfSupplierDoesntExist.TabIndex = 1;
            // 
            // cbIfSupplierExist
            // 
            cbIfSupplierExist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbIfSupplierExist.FormattingEnabled = true;
            cbIfSupplierExist.Location = new System.Drawing.Point(118, 33);
            cbIfSupplierExist.Name = "cbIfSupplierExist";
            cbIfSupplierExist.Size = new System.Drawing.Size(121, 21);
            cbIfSupplierExist.TabIndex = 1;
            // 
            // label54
            // 
            label54.AutoSize = true;
            label54.Location = new System.Drawing.Point(242, 16);
            label54.Name = "label54";
            label54.Size = new System.Drawing.Size(80, 13);
            label54.TabIndex = 0;
            label54.Text = "Om inte finns ...";
            // 
            // label55
            // 
            label55.AutoSize = true;
            label55.Location = new System.Drawing.Point(115, 16);
            label55.Name = "label55";
            label55.Size = new System.Drawing.Size(60, 13);
            label55.TabIndex = 0;
            label55.Text = "Om finns ...";
            // 
            // label58
            // 
            label58.AutoSize = true;
            label58.Location = new System.Drawing.Point(15, 37);
            label58.Name = "label58";
            label58.Size = new System.Drawing.Size(58, 13);
            label58.TabIndex = 0;
            label58.Text = "Leverantör";
            // 
            // tabExportSuppliers
            // 
            tabExportSuppliers.Controls.Add(cbSuppliersExportFTP);
            tabExportSuppliers.Controls.Add(rbExportSuppliersOpenExcel);
            tabExportSuppliers.Controls.Add(btnDefaultExportSuppliers);
            tabExportSuppliers.Controls.Add(label59);
            tabExportSuppliers.Controls.Add(label60);
            tabExportSuppliers.Controls.Add(tbSuppliersExportDefaultPathExport);
            tabExportSuppliers.Controls.Add(tbSuppliersExportSheet);
            tabExportSuppliers.Location = new System.Drawing.Point(4, 22);
            tabExportSuppliers.Name = "tabExportSuppliers";
            tabExportSuppliers.Size = new System.Drawing.Size(951, 676);
            tabExportSuppliers.TabIndex = 14;
            tabExportSuppliers.Text = "Leverantörer - Export";
            tabExportSuppliers.UseVisualStyleBackColor = true;
            // 
            // cbSuppliersExportFTP
            // 
            cbSuppliersExportFTP.AutoSize = true;
            cbSuppliersExportFTP.Location = new System.Drawing.Point(13, 184);
            cbSuppliersExportFTP.Name = "cbSuppliersExportFTP";
            cbSuppliersExportFTP.Size = new System.Drawing.Size(106, 17);
            cbSuppliersExportFTP.TabIndex = 39;
            cbSuppliersExportFTP.Text = "Exportera till FTP";
            cbSuppliersExportFTP.UseVisualStyleBackColor = true;
            // 
            // rbExportSuppliersOpenExcel
            // 
            rbExportSuppliersOpenExcel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rbExportSuppliersOpenExcel.Location = new System.Drawing.Point(13, 70);
            rbExportSuppliersOpenExcel.Name = "rbExportSuppliersOpenExcel";
            rbExportSuppliersOpenExcel.Selected = 0;
            rbExportSuppliersOpenExcel.Size = new System.Drawing.Size(906, 93);
            rbExportSuppliersOpenExcel.TabIndex = 38;
            rbExportSuppliersOpenExcel.TabStop = false;
            rbExportSuppliersOpenExcel.Text = "Öppna Excel";
            // 
            // btnDefaultExportSuppliers
            // 
            btnDefaultExportSuppliers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnDefaultExportSuppliers.Location = new System.Drawing.Point(833, 41);
            btnDefaultExportSuppliers.Name = "btnDefaultExportSuppliers";
            btnDefaultExportSuppliers.Size = new System.Drawing.Size(75, 23);
            btnDefaultExportSuppliers.TabIndex = 37;
            btnDefaultExportSuppliers.Text = "Bläddra";
            btnDefaultExportSuppliers.UseVisualStyleBackColor = true;
            btnDefaultExportSuppliers.Click += btnDefaultExportSuppliers_Click;
            // 
            // label59
            // 
            label59.AutoSize = true;
            label59.Location = new System.Drawing.Point(14, 20);
            label59.Name = "label59";
            label59.Size = new System.Drawing.Size(70, 13);
            label59.TabIndex = 33;
            label59.Text = "Standardblad";
            // 
            // label60
            // 
            label60.AutoSize = true;
            label60.Location = new System.Drawing.Point(14, 46);
            label60.Name = "label60";
            label60.Size = new System.Drawing.Size(117, 13);
            label60.TabIndex = 36;
            label60.Text = "Standardsökväg export";
            // 
            // tbSuppliersExportDefaultPathExport
            // 
            tbSuppliersExportDefaultPathExport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbSuppliersExportDefaultPathExport.Location = new System.Drawing.Point(138, 43);
            tbSuppliersExportDefaultPathExport.Name = "tbSuppliersExportDefaultPathExport";
            tbSuppliersExportDefaultPathExport.Size = new System.Drawing.Size(689, 20);
            tbSuppliersExportDefaultPathExport.TabIndex = 35;
            // 
            // tbSuppliersExportSheet
            // 
            tbSuppliersExportSheet.Location = new System.Drawing.Point(138, 17);
            tbSuppliersExportSheet.Name = "tbSuppliersExportSheet";
            tbSuppliersExportSheet.Size = new System.Drawing.Size(134, 20);
            tbSuppliersExportSheet.TabIndex = 34;
            // 
            // tabImportContacts
            // 
            tabImportContacts.Controls.Add(tabControl3);
            tabImportContacts.Location = new System.Drawing.Point(4, 22);
            tabImportContacts.Name = "tabImportContacts";
            tabImportContacts.Padding = new System.Windows.Forms.Padding(3);
            tabImportContacts.Size = new System.Drawing.Size(951, 676);
            tabImportContacts.TabIndex = 15;
            tabImportContacts.Text = "Kontakter - Import";
            tabImportContacts.UseVisualStyleBackColor = true;
            // 
            // tabControl3
            // 
            tabControl3.Controls.Add(tabPage5);
            tabControl3.Controls.Add(tabPage6);
            tabControl3.Location = new System.Drawing.Point(4, 7);
            tabControl3.Name = "tabControl3";
            tabControl3.SelectedIndex = 0;
            tabControl3.Size = new System.Drawing.Size(944, 666);
            tabControl3.TabIndex = 0;
            // 
            // tabPage5
            // 
            tabPage5.Controls.Add(label61);
            tabPage5.Controls.Add(tbStandardSheetImportContact);
            tabPage5.Controls.Add(ckbChooseSheetImportContact);
            tabPage5.Controls.Add(tbStandardFilePathImportContact);
            tabPage5.Controls.Add(label62);
            tabPage5.Controls.Add(btChooseStandardFilePathImportContact);
            tabPage5.Location = new System.Drawing.Point(4, 22);
            tabPage5.Name = "tabPage5";
            tabPage5.Padding = new System.Windows.Forms.Padding(3);
            tabPage5.Size = new System.Drawing.Size(936, 640);
            tabPage5.TabIndex = 0;
            tabPage5.Text = "Generellt";
            tabPage5.UseVisualStyleBackColor = true;
            // 
            // label61
            // 
            label61.AutoSize = true;
            label61.Location = new System.Drawing.Point(6, 9);
            label61.Name = "label61";
            label61.Size = new System.Drawing.Size(70, 13);
            label61.TabIndex = 13;
            label61.Text = "Standardblad";
            // 
            // tbStandardSheetImportContact
            // 
            tbStandardSheetImportContact.Location = new System.Drawing.Point(130, 6);
            tbStandardSheetImportContact.Name = "tbStandardSheetImportContact";
            tbStandardSheetImportContact.Size = new System.Drawing.Size(134, 20);
            tbStandardSheetImportContact.TabIndex = 14;
            // 
            // ckbChooseSheetImportContact
            // 
            ckbChooseSheetImportContact.AutoSize = true;
            ckbChooseSheetImportContact.Location = new System.Drawing.Point(270, 8);
            ckbChooseSheetImportContact.Name = "ckbChooseSheetImportContact";
            ckbChooseSheetImportContact.Size = new System.Drawing.Size(66, 17);
            ckbChooseSheetImportContact.TabIndex = 15;
            ckbChooseSheetImportContact.Text = "Välj blad";
            ckbChooseSheetImportContact.UseVisualStyleBackColor = true;
            // 
            // tbStandardFilePathImportContact
            // 
            tbStandardFilePathImportContact.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbStandardFilePathImportContact.Location = new System.Drawing.Point(130, 33);
            tbStandardFilePathImportContact.Name = "tbStandardFilePathImportContact";
            tbStandardFilePathImportContact.Size = new System.Drawing.Size(707, 20);
            tbStandardFilePathImportContact.TabIndex = 16;
            // 
            // label62
            // 
            label62.AutoSize = true;
            label62.Location = new System.Drawing.Point(6, 36);
            label62.Name = "label62";
            label62.Size = new System.Drawing.Size(116, 13);
            label62.TabIndex = 17;
            label62.Text = "Standardsökväg import";
            // 
            // btChooseStandardFilePathImportContact
            // 
            btChooseStandardFilePathImportContact.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btChooseStandardFilePathImportContact.Location = new System.Drawing.Point(843, 31);
            btChooseStandardFilePathImportContact.Name = "btChooseStandardFilePathImportContact";
            btChooseStandardFilePathImportContact.Size = new System.Drawing.Size(75, 23);
            btChooseStandardFilePathImportContact.TabIndex = 18;
            btChooseStandardFilePathImportContact.Text = "Bläddra";
            btChooseStandardFilePathImportContact.UseVisualStyleBackColor = true;
            btChooseStandardFilePathImportContact.Click += btChooseStandardFilePathImportContact_Click;
            // 
            // tabPage6
            // 
            tabPage6.Controls.Add(groupBox5);
            tabPage6.Location = new System.Drawing.Point(4, 22);
            tabPage6.Name = "tabPage6";
            tabPage6.Padding = new System.Windows.Forms.Padding(3);
            tabPage6.Size = new System.Drawing.Size(936, 640);
            tabPage6.TabIndex = 1;
            tabPage6.Text = "Skapa/Uppdatera";
            tabPage6.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            groupBox5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBox5.Controls.Add(cbIfContactDoesntExist);
            groupBox5.Controls.Add(cbIfContactExist);
            groupBox5.Controls.Add(label63);
            groupBox5.Controls.Add(label64);
            groupBox5.Controls.Add(label68);
            groupBox5.Location = new System.Drawing.Point(5, 6);
            groupBox5.Name = "groupBox5";
            groupBox5.Size = new System.Drawing.Size(925, 292);
            groupBox5.TabIndex = 7;
            groupBox5.TabStop = false;
            groupBox5.Text = "Skapa/uppdatera";
            // 
            // cbIfContactDoesntExist
            // 
            cbIfContactDoesntExist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbIfContactDoesntExist.FormattingEnabled = true;
            cbIfContactDoesntExist.Location = new System.Drawing.Point(245, 33);
            cbIfContactDoesntExist.Name = "cbIfContactDoesntExist";
            cbIfContactDoesntExist.Size = new System.Drawing.Size(182, 21);
            cbIfContactDoesntExist.TabIndex = 1;
            // 
            // cbIfContactExist
            // 
            cbIfContactExist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbIfContactExist.FormattingEnabled = true;
            cbIfContactExist.Location = new System.Drawing.Point(118, 33);
            cbIfContactExist.Name = "cbIfContactExist";
            cbIfContactExist.Size = new System.Drawing.Size(121, 21);
            cbIfContactExist.TabIndex = 1;
            // 
            // label63
            // 
            label63.AutoSize = true;
            label63.Location = new System.Drawing.Point(242, 16);
            label63.Name = "label63";
            label63.Size = new System.Drawing.Size(80, 13);
            label63.TabIndex = 0;
            label63.Text = "Om inte finns ...";
            // 
            // label64
            // 
            label64.AutoSize = true;
            label64.Location = new System.Drawing.Point(115, 16);
            label64.Name = "label64";
            label64.Size = new System.Drawing.Size(60, 13);
            label64.TabIndex = 0;
            label64.Text = "Om finns ...";
            // 
            // label68
            // 
            label68.AutoSize = true;
            label68.Location = new System.Drawing.Point(15, 37);
            label68.Name = "label68";
            label68.Size = new System.Drawing.Size(58, 13);
            label68.TabIndex = 0;
            label68.Text = "Leverantör";
            // 
            // tabExportContacts
            // 
            tabExportContacts.Controls.Add(cbContactsExportFTP);
            tabExportContacts.Controls.Add(rbExportContactsOpenExcel);
            tabExportContacts.Controls.Add(btnDefaultExportContacts);
            tabExportContacts.Controls.Add(label69);
            tabExportContacts.Controls.Add(label70);
            tabExportContacts.Controls.Add(tbContactsExportDefaultPathExport);
            tabExportContacts.Controls.Add(tbContactsExportSheet);
            tabExportContacts.Location = new System.Drawing.Point(4, 22);
            tabExportContacts.Name = "tabExportContacts";
            tabExportContacts.Padding = new System.Windows.Forms.Padding(3);
            tabExportContacts.Size = new System.Drawing.Size(951, 676);
            tabExportContacts.TabIndex = 16;
            tabExportContacts.Text = "Kontakter - Export";
            tabExportContacts.UseVisualStyleBackColor = true;
            // 
            // cbContactsExportFTP
            // 
            cbContactsExportFTP.AutoSize = true;
            cbContactsExportFTP.Location = new System.Drawing.Point(13, 186);
            cbContactsExportFTP.Name = "cbContactsExportFTP";
            cbContactsExportFTP.Size = new System.Drawing.Size(106, 17);
            cbContactsExportFTP.TabIndex = 46;
            cbContactsExportFTP.Text = "Exportera till FTP";
            cbContactsExportFTP.UseVisualStyleBackColor = true;
            // 
            // rbExportContactsOpenExcel
            // 
            rbExportContactsOpenExcel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rbExportContactsOpenExcel.Location = new System.Drawing.Point(13, 72);
            rbExportContactsOpenExcel.Name = "rbExportContactsOpenExcel";
            rbExportContactsOpenExcel.Selected = 0;
            rbExportContactsOpenExcel.Size = new System.Drawing.Size(906, 93);
            rbExportContactsOpenExcel.TabIndex = 45;
            rbExportContactsOpenExcel.TabStop = false;
            rbExportContactsOpenExcel.Text = "Öppna Excel";
            // 
            // btnDefaultExportContacts
            // 
            btnDefaultExportContacts.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnDefaultExportContacts.Location = new System.Drawing.Point(833, 43);
            btnDefaultExportContacts.Name = "btnDefaultExportContacts";
            btnDefaultExportContacts.Size = new System.Drawing.Size(75, 23);
            btnDefaultExportContacts.TabIndex = 44;
            btnDefaultExportContacts.Text = "Bläddra";
            btnDefaultExportContacts.UseVisualStyleBackColor = true;
            btnDefaultExportContacts.Click += btnDefaultExportContacts_Click;
            // 
            // label69
            // 
            label69.AutoSize = true;
            label69.Location = new System.Drawing.Point(14, 22);
            label69.Name = "label69";
            label69.Size = new System.Drawing.Size(70, 13);
            label69.TabIndex = 40;
            label69.Text = "Standardblad";
            // 
            // label70
            // 
            label70.AutoSize = true;
            label70.Location = new System.Drawing.Point(14, 48);
            label70.Name = "label70";
            label70.Size = new System.Drawing.Size(117, 13);
            label70.TabIndex = 43;
            label70.Text = "Standardsökväg export";
            // 
            // tbContactsExportDefaultPathExport
            // 
            tbContactsExportDefaultPathExport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbContactsExportDefaultPathExport.Location = new System.Drawing.Point(138, 45);
            tbContactsExportDefaultPathExport.Name = "tbContactsExportDefaultPathExport";
            tbContactsExportDefaultPathExport.Size = new System.Drawing.Size(689, 20);
            tbContactsExportDefaultPathExport.TabIndex = 42;
            // 
            // tbContactsExportSheet
            // 
            tbContactsExportSheet.Location = new System.Drawing.Point(138, 19);
            tbContactsExportSheet.Name = "tbContactsExportSheet";
            tbContactsExportSheet.Size = new System.Drawing.Size(134, 20);
            tbContactsExportSheet.TabIndex = 41;
            // 
            // tabCustomerArticleImport
            // 
            tabCustomerArticleImport.Controls.Add(tabControlImportCustomerArticles);
            tabCustomerArticleImport.Location = new System.Drawing.Point(4, 22);
            tabCustomerArticleImport.Name = "tabCustomerArticleImport";
            tabCustomerArticleImport.Padding = new System.Windows.Forms.Padding(3);
            tabCustomerArticleImport.Size = new System.Drawing.Size(951, 676);
            tabCustomerArticleImport.TabIndex = 17;
            tabCustomerArticleImport.Text = "Kundartiklar - Import";
            tabCustomerArticleImport.UseVisualStyleBackColor = true;
            // 
            // tabControlImportCustomerArticles
            // 
            tabControlImportCustomerArticles.Controls.Add(tabPage9);
            tabControlImportCustomerArticles.Controls.Add(tabPage10);
            tabControlImportCustomerArticles.Location = new System.Drawing.Point(3, 5);
            tabControlImportCustomerArticles.Name = "tabControlImportCustomerArticles";
            tabControlImportCustomerArticles.SelectedIndex = 0;
            tabControlImportCustomerArticles.Size = new System.Drawing.Size(944, 666);
            tabControlImportCustomerArticles.TabIndex = 1;
            // 
            // tabPage9
            // 
            tabPage9.Controls.Add(label71);
            tabPage9.Controls.Add(tbStandardFilePathImportCustomerArticle);
            tabPage9.Controls.Add(ckbChooseSheetImportCustomerArticle);
            tabPage9.Controls.Add(tbStandardSheetImportCustomerArticle);
            tabPage9.Controls.Add(label72);
            tabPage9.Controls.Add(button5);
            tabPage9.Location = new System.Drawing.Point(4, 22);
            tabPage9.Name = "tabPage9";
            tabPage9.Padding = new System.Windows.Forms.Padding(3);
            tabPage9.Size = new System.Drawing.Size(936, 640);
            tabPage9.TabIndex = 0;
            tabPage9.Text = "Generellt";
            tabPage9.UseVisualStyleBackColor = true;
            // 
            // label71
            // 
            label71.AutoSize = true;
            label71.Location = new System.Drawing.Point(6, 9);
            label71.Name = "label71";
            label71.Size = new System.Drawing.Size(70, 13);
            label71.TabIndex = 13;
            label71.Text = "Standardblad";
            // 
            // tbStandardFilePathImportCustomerArticle
            // 
            tbStandardFilePathImportCustomerArticle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbStandardFilePathImportCustomerArticle.Location = new System.Drawing.Point(130, 33);
            tbStandardFilePathImportCustomerArticle.Name = "tbStandardFilePathImportCustomerArticle";
            tbStandardFilePathImportCustomerArticle.Size = new System.Drawing.Size(707, 20);
            tbStandardFilePathImportCustomerArticle.TabIndex = 16;
            // 
            // ckbChooseSheetImportCustomerArticle
            // 
            ckbChooseSheetImportCustomerArticle.AutoSize = true;
            ckbChooseSheetImportCustomerArticle.Location = new System.Drawing.Point(270, 8);
            ckbChooseSheetImportCustomerArticle.Name = "ckbChooseSheetImportCustomerArticle";
            ckbChooseSheetImportCustomerArticle.Size = new System.Drawing.Size(66, 17);
            ckbChooseSheetImportCustomerArticle.TabIndex = 15;
            ckbChooseSheetImportCustomerArticle.Text = "Välj blad";
            ckbChooseSheetImportCustomerArticle.UseVisualStyleBackColor = true;
            // 
            // tbStandardSheetImportCustomerArticle
            // 
            tbStandardSheetImportCustomerArticle.Location = new System.Drawing.Point(130, 6);
            tbStandardSheetImportCustomerArticle.Name = "tbStandardSheetImportCustomerArticle";
            tbStandardSheetImportCustomerArticle.Size = new System.Drawing.Size(134, 20);
            tbStandardSheetImportCustomerArticle.TabIndex = 14;
            // 
            // label72
            // 
            label72.AutoSize = true;
            label72.Location = new System.Drawing.Point(6, 36);
            label72.Name = "label72";
            label72.Size = new System.Drawing.Size(116, 13);
            label72.TabIndex = 17;
            label72.Text = "Standardsökväg import";
            // 
            // button5
            // 
            button5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            button5.Location = new System.Drawing.Point(843, 31);
            button5.Name = "button5";
            button5.Size = new System.Drawing.Size(75, 23);
            button5.TabIndex = 18;
            button5.Text = "Bläddra";
            button5.UseVisualStyleBackColor = true;
            // 
            // tabPage10
            // 
            tabPage10.Controls.Add(groupBox7);
            tabPage10.Location = new System.Drawing.Point(4, 22);
            tabPage10.Name = "tabPage10";
            tabPage10.Padding = new System.Windows.Forms.Padding(3);
            tabPage10.Size = new System.Drawing.Size(936, 640);
            tabPage10.TabIndex = 1;
            tabPage10.Text = "Skapa/Uppdatera";
            tabPage10.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            groupBox7.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBox7.Controls.Add(cbIfCustomerArticleDoesntExist);
            groupBox7.Controls.Add(cbIfCustomerArticleExist);
            groupBox7.Controls.Add(label73);
            groupBox7.Controls.Add(label74);
            groupBox7.Controls.Add(label75);
            groupBox7.Location = new System.Drawing.Point(5, 6);
            groupBox7.Name = "groupBox7";
            groupBox7.Size = new System.Drawing.Size(925, 292);
            groupBox7.TabIndex = 7;
            groupBox7.TabStop = false;
            groupBox7.Text = "Skapa/uppdatera";
            // 
            // cbIfCustomerArticleDoesntExist
            // 
            cbIfCustomerArticleDoesntExist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbIfCustomerArticleDoesntExist.FormattingEnabled = true;
            cbIfCustomerArticleDoesntExist.Location = new System.Drawing.Point(245, 33);
            cbIfCustomerArticleDoesntExist.Name = "cbIfCustomerArticleDoesntExist";
            cbIfCustomerArticleDoesntExist.Size = new System.Drawing.Size(182, 21);
            cbIfCustomerArticleDoesntExist.TabIndex = 1;
            // 
            // cbIfCustomerArticleExist
            // 
            cbIfCustomerArticleExist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbIfCustomerArticleExist.FormattingEnabled = true;
            cbIfCustomerArticleExist.Location = new System.Drawing.Point(118, 33);
            cbIfCustomerArticleExist.Name = "cbIfCustomerArticleExist";
            cbIfCustomerArticleExist.Size = new System.Drawing.Size(121, 21);
            cbIfCustomerArticleExist.TabIndex = 1;
            // 
            // label73
            // 
            label73.AutoSize = true;
            label73.Location = new System.Drawing.Point(242, 16);
            label73.Name = "label73";
            label73.Size = new System.Drawing.Size(80, 13);
            label73.TabIndex = 0;
            label73.Text = "Om inte finns ...";
            // 
            // label74
            // 
            label74.AutoSize = true;
            label74.Location = new System.Drawing.Point(115, 16);
            label74.Name = "label74";
            label74.Size = new System.Drawing.Size(60, 13);
            label74.TabIndex = 0;
            label74.Text = "Om finns ...";
            // 
            // label75
            // 
            label75.AutoSize = true;
            label75.Location = new System.Drawing.Point(15, 37);
            label75.Name = "label75";
            label75.Size = new System.Drawing.Size(60, 13);
            label75.TabIndex = 0;
            label75.Text = "Kundartikel";
            // 
            // tabCustomerArticleExport
            // 
            tabCustomerArticleExport.Controls.Add(cbCustomerArticlesExportFTP);
            tabCustomerArticleExport.Controls.Add(rbExportCustomerArticlesOpenExcel);
            tabCustomerArticleExport.Controls.Add(button6);
            tabCustomerArticleExport.Controls.Add(label76);
            tabCustomerArticleExport.Controls.Add(label77);
            tabCustomerArticleExport.Controls.Add(tbCustomerArticlesExportSheet);
            tabCustomerArticleExport.Controls.Add(tbCustomerArticlesExportDefaultPathExport);
            tabCustomerArticleExport.Location = new System.Drawing.Point(4, 22);
            tabCustomerArticleExport.Name = "tabCustomerArticleExport";
            tabCustomerArticleExport.Padding = new System.Windows.Forms.Padding(3);
            tabCustomerArticleExport.Size = new System.Drawing.Size(951, 676);
            tabCustomerArticleExport.TabIndex = 18;
            tabCustomerArticleExport.Text = "Kundartiklar - Export";
            tabCustomerArticleExport.UseVisualStyleBackColor = true;
            // 
            // cbCustomerArticlesExportFTP
            // 
            cbCustomerArticlesExportFTP.AutoSize = true;
            cbCustomerArticlesExportFTP.Location = new System.Drawing.Point(23, 197);
            cbCustomerArticlesExportFTP.Name = "cbCustomerArticlesExportFTP";
            cbCustomerArticlesExportFTP.Size = new System.Drawing.Size(106, 17);
            cbCustomerArticlesExportFTP.TabIndex = 53;
            cbCustomerArticlesExportFTP.Text = "Exportera till FTP";
            cbCustomerArticlesExportFTP.UseVisualStyleBackColor = true;
            // 
            // rbExportCustomerArticlesOpenExcel
            // 
            rbExportCustomerArticlesOpenExcel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            rbExportCustomerArticlesOpenExcel.Location = new System.Drawing.Point(23, 83);
            rbExportCustomerArticlesOpenExcel.Name = "rbExportCustomerArticlesOpenExcel";
            rbExportCustomerArticlesOpenExcel.Selected = 0;
            rbExportCustomerArticlesOpenExcel.Size = new System.Drawing.Size(906, 92);
            rbExportCustomerArticlesOpenExcel.TabIndex = 52;
            rbExportCustomerArticlesOpenExcel.TabStop = false;
            rbExportCustomerArticlesOpenExcel.Text = "Öppna Excel";
            // 
            // button6
            // 
            button6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            button6.Location = new System.Drawing.Point(843, 54);
            button6.Name = "button6";
            button6.Size = new System.Drawing.Size(75, 22);
            button6.TabIndex = 51;
            button6.Text = "Bläddra";
            button6.UseVisualStyleBackColor = true;
            // 
            // label76
            // 
            label76.AutoSize = true;
            label76.Location = new System.Drawing.Point(24, 33);
            label76.Name = "label76";
            label76.Size = new System.Drawing.Size(70, 13);
            label76.TabIndex = 47;
            label76.Text = "Standardblad";
            // 
            // label77
            // 
            label77.AutoSize = true;
            label77.Location = new System.Drawing.Point(24, 59);
            label77.Name = "label77";
            label77.Size = new System.Drawing.Size(117, 13);
            label77.TabIndex = 50;
            label77.Text = "Standardsökväg export";
            // 
            // tbCustomerArticlesExportSheet
            // 
            tbCustomerArticlesExportSheet.Location = new System.Drawing.Point(148, 30);
            tbCustomerArticlesExportSheet.Name = "tbCustomerArticlesExportSheet";
            tbCustomerArticlesExportSheet.Size = new System.Drawing.Size(134, 20);
            tbCustomerArticlesExportSheet.TabIndex = 48;
            // 
            // tbCustomerArticlesExportDefaultPathExport
            // 
            tbCustomerArticlesExportDefaultPathExport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbCustomerArticlesExportDefaultPathExport.Location = new System.Drawing.Point(148, 56);
            tbCustomerArticlesExportDefaultPathExport.Name = "tbCustomerArticlesExportDefaultPathExport";
            tbCustomerArticlesExportDefaultPathExport.Size = new System.Drawing.Size(689, 20);
            tbCustomerArticlesExportDefaultPathExport.TabIndex = 49;
            // 
            // filedialog
            // 
            filedialog.FileName = "openFileDialog1";
            filedialog.Filter = "Excel|*.xls;*.xlsx";
            // 
            // ExcelPadSettings
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(pMappingsMiddleHolder);
            Controls.Add(pMappingsTop);
            Name = "ExcelPadSettings";
            Size = new System.Drawing.Size(959, 742);
            Load += ExcelPadSettings_Load;
            pMappingsTop.ResumeLayout(false);
            pMappingsTop.PerformLayout();
            pMappingsMiddleHolder.ResumeLayout(false);
            tabModulesInner.ResumeLayout(false);
            tabExportArticles.ResumeLayout(false);
            tabControlExportArticles.ResumeLayout(false);
            tabExportArticlesGeneral.ResumeLayout(false);
            tabExportArticlesGeneral.PerformLayout();
            tabExportArticlesMappings.ResumeLayout(false);
            tabExportArticlesMappings.PerformLayout();
            pExportArticleMappingsHolder.ResumeLayout(false);
            pExportArticleMappingsHolder.PerformLayout();
            tabExportArticlesPricelists.ResumeLayout(false);
            tabImportArticles.ResumeLayout(false);
            tabControlImportArticles.ResumeLayout(false);
            tabImportArticlesGeneral.ResumeLayout(false);
            tabImportArticlesGeneral.PerformLayout();
            tabImportArticlesAddUpdate.ResumeLayout(false);
            groupBox6.ResumeLayout(false);
            groupBox6.PerformLayout();
            tabImportArticlesPricelists.ResumeLayout(false);
            tabExportPricelists.ResumeLayout(false);
            tabControlExportPricelists.ResumeLayout(false);
            tabExportPricelistsGeneral.ResumeLayout(false);
            tabExportPricelistsGeneral.PerformLayout();
            tabExportPricelistsMappings.ResumeLayout(false);
            tabExportPricelistsMappings.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            tabImportPricelists.ResumeLayout(false);
            tabImportPricelists.PerformLayout();
            tabExportPurchasePrices.ResumeLayout(false);
            tabExportPurchasePrices.PerformLayout();
            tabImportPurchasePrices.ResumeLayout(false);
            tabImportPurchasePrices.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tabExportDiscount.ResumeLayout(false);
            tabExportDiscount.PerformLayout();
            tabImportDiscount.ResumeLayout(false);
            tabImportDiscount.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            tabImportInvoices.ResumeLayout(false);
            tabImportInvoices.PerformLayout();
            tabExportCustomers.ResumeLayout(false);
            tabExportCustomers.PerformLayout();
            tabImportVouchers.ResumeLayout(false);
            tabImportVouchers.PerformLayout();
            tabImportAgreements.ResumeLayout(false);
            tabImportAgreements.PerformLayout();
            tabImportCustomers.ResumeLayout(false);
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            tabPage2.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            tabImportSuppliers.ResumeLayout(false);
            tabControl2.ResumeLayout(false);
            tabPage3.ResumeLayout(false);
            tabPage3.PerformLayout();
            tabPage4.ResumeLayout(false);
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            tabExportSuppliers.ResumeLayout(false);
            tabExportSuppliers.PerformLayout();
            tabImportContacts.ResumeLayout(false);
            tabControl3.ResumeLayout(false);
            tabPage5.ResumeLayout(false);
            tabPage5.PerformLayout();
            tabPage6.ResumeLayout(false);
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            tabExportContacts.ResumeLayout(false);
            tabExportContacts.PerformLayout();
            tabCustomerArticleImport.ResumeLayout(false);
            tabControlImportCustomerArticles.ResumeLayout(false);
            tabPage9.ResumeLayout(false);
            tabPage9.PerformLayout();
            tabPage10.ResumeLayout(false);
            groupBox7.ResumeLayout(false);
            groupBox7.PerformLayout();
            tabCustomerArticleExport.ResumeLayout(false);
            tabCustomerArticleExport.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)bindingSource).EndInit();
            ResumeLayout(false);
        }
    }
}
