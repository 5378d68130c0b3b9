/*
 * Holds the program's settings as typed properties over the base class's Get and Set. Each
 * property reads through Get, whose argument, where given, is its default, and writes through Set.
 * Most choices are kept as plain ints whose meaning comes from the enums in RegisterVACommon.E, so
 * the numbers saved matter and must stay stable. SetDefaultRulesArticles and
 * SetDefaultRulesPurchasePrices reset groups of import rules by copying from a new instance, which
 * ties their lists of names to the property names here.
 */
using BELNOLIO.Settings;
using RegisterVACommon.E;
using System.Linq;
using System.Xml.Serialization;

namespace RegisterVACommon.DataTypes
{
    /// <summary>
    /// The program's settings. Saved as XML in the profile folder by Globals.
    /// </summary>
    public class StdAppSettings : CommonBelnolioSettings
    {
        public bool FTPActive { get => Get<bool>(); set => Set(value); }
        public string FTPHostname { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// 21 is the standard FTP control port.
        /// </summary>
        public int FTPPort { get => Get(21); set => Set(value); }
        public string FTPUsername { get => Get<string>(); set => Set(value); }
        public string FTPPassword { get => Get<string>(); set => Set(value); }
        public string FTPPath { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// Passive mode is on unless turned off.
        /// </summary>
        public bool FTPPassiveMode { get => Get(true); set => Set(value); }

        public string OrganizationNumber { get => Get<string>(); set => Set(value); }
        public string OrganizationSecret { get => Get<string>(); set => Set(value); }
        public string BackOfficeUrl { get => Get("https://backoffice.example"); set => Set(value); }

        // ExcelPad: sheets, import rules (E.ExcelPadIfExistsRules/ExcelPadIfNotExistsRules as int,
        // 1 = ask), modes and settings for articles, prices, invoices and vouchers.
        public string ArticleImportDataSheet { get => Get<string>(); set => Set(value); }
        public string ArticleExportDataSheet { get => Get<string>(); set => Set(value); }
        public string CustomerImportDataSheet { get => Get<string>(); set => Set(value); }
        public string CustomerExportDataSheet { get => Get<string>(); set => Set(value); }
        public string SupplierImportDataSheet { get => Get<string>(); set => Set(value); }
        public string SupplierExportDataSheet { get => Get<string>(); set => Set(value); }
        public string ContactImportDataSheet { get => Get<string>(); set => Set(value); }
        public string ContactExportDataSheet { get => Get<string>(); set => Set(value); }
        public string CustomerArticleImportDataSheet { get => Get<string>(); set => Set(value); }
        public string CustomerArticleExportDataSheet { get => Get<string>(); set => Set(value); }
        public string PurchasePricesImportSheet { get => Get<string>(); set => Set(value); }
        public string PurchasePricesExportSheet { get => Get<string>(); set => Set(value); }
        public string PricelistImportSheet { get => Get<string>(); set => Set(value); }
        public string DiscountImportSheet { get => Get<string>(); set => Set(value); }
        public string InvoicesDefaultPathImportDataSheet { get => Get<string>(); set => Set(value); }
        public string AgreementsImportDataSheet { get => Get<string>(); set => Set(value); }
        public string VouchersImportDataSheet { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// The rule ints follow ExcelPadIfExistsRules and ExcelPadIfNotExistsRules. 3 means
        /// UPDATE_AS_FULL for an existing article and AUTO_CREATE for a missing one, so by default
        /// articles are updated and created without asking.
        /// </summary>
        public int RulesExistsArticle { get => Get(3); set => Set(value); }
        public int RulesNotExistsArticle { get => Get(3); set => Set(value); }
        /// <summary>
        /// 0 for an existing account is IGNORE, while a missing account still gets 3, AUTO_CREATE.
        /// </summary>
        public int RulesExistsAccount { get => Get(0); set => Set(value); }
        public int RulesNotExistsAccount { get => Get(3); set => Set(value); }
        /// <summary>
        /// Article groups are ignored when they exist (0) and created when missing (3). Units and
        /// countries below use the same pair.
        /// </summary>
        public int RulesExistsArticleGroup { get => Get(0); set => Set(value); }
        public int RulesNotExistsArticleGroup { get => Get(3); set => Set(value); }
        public int RulesExistsCountry { get => Get(0); set => Set(value); }
        public int RulesNotExistsCountry { get => Get(3); set => Set(value); }
        /// <summary>
        /// Both supplier rules default to 0. Existing suppliers are ignored and missing ones are
        /// skipped (SKIP), not created.
        /// </summary>
        public int RulesExistsSupplier { get => Get(0); set => Set(value); }
        public int RulesNotExistsSupplier { get => Get(0); set => Set(value); }
        public int RulesExistsUnit { get => Get(0); set => Set(value); }
        public int RulesNotExistsUnit { get => Get(3); set => Set(value); }
        public int RulesExistsArticleNames { get => Get(3); set => Set(value); }
        public int RulesNotExistsArticleNames { get => Get(3); set => Set(value); }
        /// <summary>
        /// Price lists, discounts, customers, contacts and customer articles default to 3 on both
        /// sides, like articles.
        /// </summary>
        public int RulesExistsPricelist { get => Get(3); set => Set(value); }
        public int RulesNotExistsPricelist { get => Get(3); set => Set(value); }
        public int RulesExistsDiscount { get => Get(3); set => Set(value); }
        public int RulesNotExistsDiscount { get => Get(3); set => Set(value); }
        public int RulesExistsCustomer { get => Get(3); set => Set(value); }
        public int RulesNotExistsCustomer { get => Get(3); set => Set(value); }
        public int RulesExistsContact { get => Get(3); set => Set(value); }
        public int RulesNotExistsContact { get => Get(3); set => Set(value); }
        public int RulesExistsCustomerArticle { get => Get(3); set => Set(value); }
        public int RulesNotExistsCustomerArticle { get => Get(3); set => Set(value); }
        /// <summary>
        /// Read as ExcelPadImportArticlesKey: 0 is the article number, 1 the supplier's article
        /// number, 2 a custom field.
        /// </summary>
        public int ArticlesImportKey { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Nullable, so an unset value (null) is kept apart from 0.
        /// </summary>
        public int? ArticlesImportCustomFieldFile { get => Get<int?>(); set => Set(value); }
        public string ArticlesImportCustomFieldVisma { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// Read as ExcelPadLongTexts: 0 aborts the import on a text that is too long, 1 shortens it
        /// with a warning.
        /// </summary>
        public int ArticlesLongTextMode { get => Get<int>(); set => Set(value); }
        public int ArticlesFetchMode { get => Get<int>(); set => Set(value); }
        public int ArticlesSearchStrategy { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Inactive articles are exported unless this is turned off.
        /// </summary>
        public bool ArticleExportInactive { get => Get(true); set => Set(value); }
        public bool ArticlesExportTranslateBarcodetypes { get => Get<bool>(); set => Set(value); }
        /// <summary>
        /// Read as ExcelPadMappingsmode: 0 exports all fields, 1 the custom mapping, 2 the standard
        /// fields.
        /// </summary>
        public int ExportArticlesMappingMode { get => Get<int>(); set => Set(value); }
        public int ExportPricelistsMappingsMode { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Stored as the enum itself, defaulting to ALL. The int property below is only a view of
        /// it.
        /// </summary>
        public ExcelPadLanguagesEnabledModes ExportArticleLanguages { get => Get(ExcelPadLanguagesEnabledModes.ALL); set => Set(value); }
        /// <summary>
        /// XmlIgnore keeps the int view out of the XML, so the language choice is written once. The
        /// setter casts without checking: 1 gives ONLYISO, and a number outside 0–2 is kept as an
        /// enum value with no name.
        /// </summary>
        [XmlIgnore]
        public int ExportArticleLanguagesAsInt { get => (int)ExportArticleLanguages; set => ExportArticleLanguages = (ExcelPadLanguagesEnabledModes)value; }
        public int DeletePriceItemsMode { get => Get<int>(); set => Set(value); }
        public int DeletePurchasePriceItemsMode { get => Get<int>(); set => Set(value); }
        public int DiscountAgreementLongTextMode { get => Get<int>(); set => Set(value); }
        public int PurchasePricesLongTextMode { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// These nullable flags keep null as a third state besides true and false.
        /// </summary>
        public bool? ImportInvoiceIgnoreZeroInvoices { get => Get<bool?>(); set => Set(value); }
        public bool? ImportInvoicesChangeToCreditOnNegative { get => Get<bool?>(); set => Set(value); }
        public bool? ImportInvoicesRoundToMaxDecimals { get => Get<bool?>(); set => Set(value); }
        /// <summary>
        /// Nullable, so null stays distinct from IDENTIFIER, which is 0.
        /// </summary>
        public InvoiceGroupBy? ImportInvoicesGroupBy { get => Get<InvoiceGroupBy?>(); set => Set(value); }
        /// <summary>
        /// Unlike the other nullable flags, this one passes false to Get, so it starts as false
        /// rather than null.
        /// </summary>
        public bool? VouchersMapping { get => Get<bool?>(false); set => Set(value); }
        public string VoucherThousandsSeparator { get => Get<string>(); set => Set(value); }
        public string VouchersTransDat { get => Get<string>(); set => Set(value); }
        public string VouchersTransText { get => Get<string>(); set => Set(value); }
        public string VouchersVerSeries { get => Get<string>(); set => Set(value); }
        public string VouchersRowsStart { get => Get<string>(); set => Set(value); }

        // The ExcelPad window and the settings page: paths, search conditions, choice of sheet, open Excel
        // (E.ExcelPadOpenExcelAfterExportModes as int), export via FTP.
        public string ArticlesDefaultImportPath { get => Get<string>(); set => Set(value); }
        public string ArticlesExportDefaultPath { get => Get<string>(); set => Set(value); }
        public string ArticlesExportDefFilter { get => Get<string>(); set => Set(value); }
        public int ArticlesExportDefRegistry { get => Get<int>(); set => Set(value); }
        public bool SelectSheetOnImport { get => Get<bool>(); set => Set(value); }
        /// <summary>
        /// Read as ExcelPadOpenExcelAfterExportModes: 0 never opens, 1 always opens, 2 asks. The
        /// other …OpenExcel ints use the same numbers.
        /// </summary>
        public int ExportArticlesOpenExcel { get => Get<int>(); set => Set(value); }
        public string PricelistsDefaultPathExport { get => Get<string>(); set => Set(value); }
        public string PricelistsExportDefFilter { get => Get<string>(); set => Set(value); }
        public int PricelistsExportDefFilterReg { get => Get<int>(); set => Set(value); }
        public string PricelistsExportSheet { get => Get<string>(); set => Set(value); }
        public bool PricelistExportInactive { get => Get<bool>(); set => Set(value); }
        public int PricelistsExportOpenExcel { get => Get<int>(); set => Set(value); }
        public bool PricelistImportSelectSheet { get => Get<bool>(); set => Set(value); }
        public string PurchasePricesDefaultPathExport { get => Get<string>(); set => Set(value); }
        public string PurchasePricesDefaultPathImport { get => Get<string>(); set => Set(value); }
        public string PurchasePricesExportDefFilter { get => Get<string>(); set => Set(value); }
        public int PurchasePricesExportDefFilterReg { get => Get<int>(); set => Set(value); }
        public int PurchasePricesExportOpenExcel { get => Get<int>(); set => Set(value); }
        public bool PurchasePricesSelectSheetOnImport { get => Get<bool>(); set => Set(value); }
        /// <summary>
        /// The purchase-price rules default to 3 like the article rules. They are reset only by
        /// SetDefaultRulesPurchasePrices, not by SetDefaultRulesArticles.
        /// </summary>
        public int RulesExistsPurchasePrice { get => Get(3); set => Set(value); }
        public int RulesNotExistsPurchasePrice { get => Get(3); set => Set(value); }
        public string ManDelInDefaultImportPath { get => Get<string>(); set => Set(value); }
        public string ManDelOutDefaultImportPath { get => Get<string>(); set => Set(value); }
        public string DiscountDefaultPathExport { get => Get<string>(); set => Set(value); }
        public string DiscountDefaultImportPath { get => Get<string>(); set => Set(value); }
        public string DiscountExportSheet { get => Get<string>(); set => Set(value); }
        public int DiscountExportOpenExcel { get => Get<int>(); set => Set(value); }
        public bool DiscountSelectSheetOnImport { get => Get<bool>(); set => Set(value); }
        public int DiscountUpdateMode { get => Get<int>(); set => Set(value); }
        public string InvoicesDefaultPathImport { get => Get<string>(); set => Set(value); }
        public bool InvoicesSelectSheetOnImport { get => Get<bool>(); set => Set(value); }
        public string AgreementsDefaultPathImport { get => Get<string>(); set => Set(value); }
        public bool AgreementsSelectSheetOnImport { get => Get<bool>(); set => Set(value); }
        public string VouchersImportDefaultPathExport { get => Get<string>(); set => Set(value); }
        public bool VouchersSelectSheetOnImport { get => Get<bool>(); set => Set(value); }
        public string CustomersDefaultPathExport { get => Get<string>(); set => Set(value); }
        public string CustomersDefaultPathImport { get => Get<string>(); set => Set(value); }
        public int CustomersOpenExcel { get => Get<int>(); set => Set(value); }
        public bool CustomersExportFTP { get => Get<bool>(); set => Set(value); }
        public bool ImportCustomersSelectSheet { get => Get<bool>(); set => Set(value); }
        public string SuppliersDefaultPathExport { get => Get<string>(); set => Set(value); }
        public string SuppliersDefaultPathImport { get => Get<string>(); set => Set(value); }
        public int SuppliersOpenExcel { get => Get<int>(); set => Set(value); }
        public bool SuppliersExportFTP { get => Get<bool>(); set => Set(value); }
        public bool ImportSuppliersSelectSheet { get => Get<bool>(); set => Set(value); }
        public string ContactsDefaultPathExport { get => Get<string>(); set => Set(value); }
        public string ContactsDefaultPathImport { get => Get<string>(); set => Set(value); }
        public int ContactsOpenExcel { get => Get<int>(); set => Set(value); }
        public bool ContactsExportFTP { get => Get<bool>(); set => Set(value); }
        public bool ImportContactsSelectSheet { get => Get<bool>(); set => Set(value); }
        public string CustomerArticlesDefaultPathExport { get => Get<string>(); set => Set(value); }
        public string CustomerArticlesDefaultPathImport { get => Get<string>(); set => Set(value); }
        public int CustomerArticlesOpenExcel { get => Get<int>(); set => Set(value); }
        public bool CustomerArticlesExportFTP { get => Get<bool>(); set => Set(value); }
        public bool ImportCustomerArticlesSelectSheet { get => Get<bool>(); set => Set(value); }

        /// <summary>The article import's rules get their default values.</summary>
        public void SetDefaultRulesArticles()
        {
            // The 16 names cover the rules for articles, article groups, countries, accounts,
            // price lists, units, suppliers and article names. Discounts, customers, contacts,
            // customer articles and purchase prices are left alone. For example,
            // RulesExistsAccount set to 1 (ask) is 0 again after the call, and
            // RulesNotExistsSupplier returns to 0.
            SetDefaults("RulesExistsArticle", "RulesNotExistsArticle", "RulesExistsArticleGroup", "RulesNotExistsArticleGroup", "RulesExistsCountry",
                "RulesNotExistsCountry", "RulesExistsAccount", "RulesNotExistsAccount", "RulesExistsPricelist", "RulesNotExistsPricelist",
                "RulesExistsUnit", "RulesNotExistsUnit", "RulesExistsSupplier", "RulesNotExistsSupplier", "RulesExistsArticleNames", "RulesNotExistsArticleNames");
        }

        /// <summary>The purchase-price import's rules get their default values.</summary>
        public void SetDefaultRulesPurchasePrices()
        {
            SetDefaults("RulesExistsPurchasePrice", "RulesNotExistsPurchasePrice");
        }

        /// <summary>
        /// Copies each named property from a fresh instance, whose getters give the defaults, onto
        /// this one, and leaves every other setting untouched. Each string must match a public
        /// property name exactly. A name that matches none gives a null PropertyInfo, and the copy
        /// then throws, so renaming a property means renaming it in these lists as well.
        /// </summary>
        void SetDefaults(params string[] names)
        {
            var defaults = new StdAppSettings();
            foreach (var p in names.Select(n => GetType().GetProperty(n)))
            {
                p.SetValue(this, p.GetValue(defaults));
            }
        }
    }
}
