// E: the program's enums. The code reaches them as E.X (alias below, in each file), as
// RegisterVACommon.E.X and through using RegisterVACommon.E.
global using E = RegisterVACommon.E;

using RegisterVACommon.Attributes;
using RegisterVAExcelPad.Attributes;
using System.ComponentModel;

namespace RegisterVACommon.E
{
    /// <summary>
    /// The registers in results and import rules. Names for the same register have the same value, so
    /// that the rules (ImportActionsHelper) reach the import (the mediators and the models' Save).
    /// </summary>
    public enum ExcelPadRegistrys
    {
        /// <summary>
        /// Registers are compared and stored by value, not by name. NONE is 0, so it is what an
        /// unassigned field of this type holds.
        /// </summary>
        [Description("Okänt")] NONE = 0,
        [Description("Alla")] ALL = 1,
        [Description("Fel")] Error = 2,
        /// <summary>
        /// ARTICLES, Articles and ARTIKEL are aliases of 10. Enum.Parse accepts each and returns
        /// 10, but turning 10 back into a name may give any of the four, so compare values and not
        /// ToString() results.
        /// </summary>
        [Description("Artiklar")] ARTICLE = 10,
        /// <summary>
        /// Every alias repeats the Description of its value, so the text found for a value is the
        /// same whichever alias a lookup meets.
        /// </summary>
        [Description("Artiklar")] ARTICLES = ARTICLE,
        [Description("Artiklar")] Articles = ARTICLE,
        [Description("Artiklar")] ARTIKEL = ARTICLE,
        [Description("Artikelgrupper")] ARTICLE_GROUP = 11,
        [Description("Artikelgrupper")] ARTICLEGROUPS = ARTICLE_GROUP,
        [Description("Artikelgrupper")] ARTIKELGRUPP = ARTICLE_GROUP,
        [Description("Enheter")] UNIT = 12,
        [Description("Enheter")] UNITS = UNIT,
        [Description("Enheter")] RK01_UNITS = UNIT,
        [Description("Landskoder")] COUNTRY = 13,
        [Description("Landskoder")] COUNTRYCODES = COUNTRY,
        [Description("Landskoder")] COUNTRIES = COUNTRY,
        [Description("Artikelkonteringar")] BOOK_KEEPING_AC = 14,
        [Description("Artikelkonteringar")] ACCOUNTINGCODES = BOOK_KEEPING_AC,
        [Description("Leverantörer")] SUPPLIER = 15,
        [Description("Leverantörer")] SUPPLIERNR = SUPPLIER,
        [Description("Leverantörer")] SUPPLIERS = SUPPLIER,
        [Description("Leverantörer")] Suppliers = SUPPLIER,
        [Description("Prislistor")] PRICE_LIST = 16,
        [Description("Prislistor")] PRICELIST = PRICE_LIST,
        [Description("Prislistor")] PRICELIST_HEAD = PRICE_LIST,
        [Description("Prislistor")] PRICELISTS = PRICE_LIST,
        [Description("Prislistor")] Pricelists = PRICE_LIST,
        /// <summary>
        /// SUPPLIER_ARTICLE and LANGUAGECODES share 17 and the description Språk. The text follows
        /// the value, not the name.
        /// </summary>
        [Description("Språk")] SUPPLIER_ARTICLE = 17,
        [Description("Språk")] LANGUAGECODES = SUPPLIER_ARTICLE,
        [Description("Rabattavtal")] SUPPLIER_DISCOUNT = 18,
        [Description("Rabattavtal")] DISCOUNTAGREEMENT = SUPPLIER_DISCOUNT,
        [Description("Rabattavtal")] DISCOUNT_AGREEMENT = SUPPLIER_DISCOUNT,
        [Description("Rabattavtal")] Discounts = SUPPLIER_DISCOUNT,
        /// <summary>
        /// Value 19 has four names, RabattavtalR and GRP_DISCOUNT_AGREEMENT_ROW among them, and all
        /// of them are the same register.
        /// </summary>
        [Description("Rabattavtalsrader")] DISCOUNTAGREEMENT_ROW = 19,
        [Description("Rabattavtalsrader")] DISCOUNT_AGREEMENT_ROW = DISCOUNTAGREEMENT_ROW,
        [Description("Rabattavtalsrader")] RabattavtalR = DISCOUNTAGREEMENT_ROW,
        [Description("Rabattavtalsrader")] GRP_DISCOUNT_AGREEMENT_ROW = DISCOUNTAGREEMENT_ROW,
        [Description("Fakturor")] INVOICE = 20,
        [Description("Fakturor")] FAKTURA = INVOICE,
        [Description("Fakturarader")] INVOICE_ROW = 21,
        [Description("Fakturarader")] INVOICE_ROW_STATIC = 22,
        [Description("Kunder")] CUSTOMER = 23,
        [Description("Kunder")] CUSTOMERS = CUSTOMER,
        [Description("Kunder")] ExcelPadCustomerCard = CUSTOMER,
        [Description("Kunder")] KUNDNUMMER = CUSTOMER,
        [Description("Kundleverantörer")] CUSTOMER_SUPPLIER = 24,
        [Description("Kontakter")] CONTACT = 25,
        [Description("Kontakter")] VISMA_CONTACT = CONTACT,
        [Description("Kontakter")] Kontakter = CONTACT,
        [Description("Kundartiklar")] CUSTOMER_ARTICLE = 26,
        [Description("Kundartiklar")] CUSTOMERARTICLE = CUSTOMER_ARTICLE,
        [Description("Kundartiklar")] Kundartiklar = CUSTOMER_ARTICLE,
        /// <summary>
        /// PROJECT_ACCOUNTING_DEP (27) is a value of its own, separate from PROJECT (28) and
        /// PROFITCENTRE (29).
        /// </summary>
        [Description("Projekt och resultatenheter")] PROJECT_ACCOUNTING_DEP = 27,
        [Description("Projekt")] PROJECT = 28,
        [Description("Projekt")] PROJECTS = PROJECT,
        [Description("Projekt")] PROJEKT = PROJECT,
        [Description("Resultatenheter")] PROFITCENTRE = 29,
        [Description("Resultatenheter")] PROFIT_CENTRES = PROFITCENTRE,
        [Description("Resultatenheter")] RESULTATENHET = PROFITCENTRE,
        [Description("Inköpspriser")] PURCHASEPRICES = 30,
        [Description("Inköpspriser")] PurchasePrices = PURCHASEPRICES,
        [Description("Inköpspriser")] RK301_PURCHASE_PRICES = PURCHASEPRICES,
        [Description("Avtal")] AGREEMENTS = 31,
        [Description("Avtal")] AGREEMENTFILE = AGREEMENTS,
        [Description("Verifikat")] VOUCHER = 32,
        [Description("Verifikat")] Vouchers = VOUCHER,
        [Description("Order")] ORDER = 33,
        [Description("Fakturahuvud")] TRNSHEAD = 34,
        /// <summary>
        /// TRNSROW (35) has the same description as INVOICE_ROW (21) but a different value, so a
        /// description does not identify a single register.
        /// </summary>
        [Description("Fakturarader")] TRNSROW = 35,
        [Description("Fakturaimport")] E803_InvoicesImport = 36,
        [Description("Orderimport")] E804_OrdersImport = 37,
        [Description("Streckkodstyper")] BARCODETYPES = 38,
        [Description("Bokföringsår")] BOOKKEEPINGYEAR = 39,
        [Description("Verifikationsserier")] VERIFICATESERIES = 40,
        /// <summary>
        /// EXCEL_PAD_ARTICLES (41) is a separate register from ARTICLE (10) and has its own
        /// description.
        /// </summary>
        [Description("Lagerartiklar")] EXCEL_PAD_ARTICLES = 41,
        [Description("Lager")] EXCEL_PAD_STOCK = 42,
        [Description("Egna strukturer")] EXCEL_PAD_USER_DEFINED_STRUCTURES = 43,
        [Description("Inleveranser")] MANINOUT_IN_MANUAL = 44,
        [Description("Utleveranser")] MANINOUT_OUT_MANUAL = 45,
        [Description("Utleveransregistrering")] UTLEVERANSREGISTRERING = 46,
        [Description("Objektregister")] ORDER_OBJEKTREGISTER_1 = 47,
        [Description("Artikelkostnader")] VISMA_ARTICLE_COST = 48,
        [Description("Återrapportering")] BACKFLUSH = 49,
        [Description("Kiggvärden")] ENUM_KIGGVARDENAO = 50,
        [Description("Text")] SingleText = 51,
        /// <summary>
        /// The values run without gaps from 10 to 52. A new register needs an unused number;
        /// reusing one makes it an alias of the existing register without any error.
        /// </summary>
        [Description("Artikelegenskaper")] ArticleFeatureValueOut_Base = 52,
    }

    /// <summary>
    /// What is done with a record. Names for the same action have the same value; UNKNOWN (0) is the
    /// action of results built without one, NONE is hidden in the result tree.
    /// </summary>
    public enum ExcelPadAddUpdateAction
    {
        /// <summary>
        /// As 0, UNKNOWN is also what default(ExcelPadAddUpdateAction) and any field never assigned
        /// hold.
        /// </summary>
        [Description("Okänd")] UNKNOWN = 0,
        [Description("Ingen")] NONE = 1,
        /// <summary>
        /// Nine names share 2. As with the registers, compare values, since turning 2 back into a
        /// name may give any alias.
        /// </summary>
        [Description("Skapa")] ADD = 2,
        [Description("Skapa")] Add = ADD,
        [Description("Skapa")] CreateNew = ADD,
        [Description("Skapa")] Skapa = ADD,
        [Description("Skapa")] CREATED = ADD,
        [Description("Skapa")] NEW = ADD,
        [Description("Skapa")] New = ADD,
        [Description("Skapa")] INSERT = ADD,
        [Description("Skapa")] INSERTED = ADD,
        /// <summary>
        /// Five names share 3, Replace among them, so a replace and an update cannot be told apart
        /// by this value.
        /// </summary>
        [Description("Uppdatera")] UPDATE = 3,
        [Description("Uppdatera")] Update = UPDATE,
        [Description("Uppdatera")] Uppdatera = UPDATE,
        [Description("Uppdatera")] Replace = UPDATE,
        [Description("Uppdatera")] UPDATED = UPDATE,
        /// <summary>
        /// Ten names share 4, IGNORE and SKIP among them, so skipping and ignoring a record give
        /// the same value.
        /// </summary>
        [Description("Gör inget")] DONOTHING = 4,
        [Description("Gör inget")] DoNothing = DONOTHING,
        [Description("Gör inget")] NOTHING = DONOTHING,
        [Description("Gör inget")] NO_ACTION_PERFORMED = DONOTHING,
        [Description("Gör inget")] IGNORE = DONOTHING,
        [Description("Gör inget")] Ignore = DONOTHING,
        [Description("Gör inget")] Ingen = DONOTHING,
        [Description("Gör inget")] SKIP = DONOTHING,
        [Description("Gör inget")] Skip = DONOTHING,
        [Description("Gör inget")] SKIPPED = DONOTHING,
        /// <summary>
        /// Four names share 5, CANCEL_ALL and CANCEL_IMPORT among them.
        /// </summary>
        [Description("Avbryt importen")] CANCEL = 5,
        [Description("Avbryt importen")] Cancel = CANCEL,
        [Description("Avbryt importen")] CANCEL_ALL = CANCEL,
        [Description("Avbryt importen")] CANCEL_IMPORT = CANCEL,
        [Description("Ignorera")] UPDATE_ARTICLE = 6,
        [Description("Ta bort")] DELETE = 7,
        [Description("Ta bort")] REMOVE = DELETE,
        [Description("Ta bort")] Remove = DELETE,
        [Description("Sök")] SEARCH = 8,
        [Description("Sök")] SearchArticleNumber = SEARCH,
        [Description("Hittades inte")] NOTFOUND = 9,
        [Description("Hittades inte")] NotFound = NOTFOUND,
        [Description("Misslyckades")] FAILED = 10,
        [Description("Uppdateringsfel")] Uppdateringsfel = 11,
        [Description("Kontrollsumma")] ADD_CHECKSUM = 12,
        /// <summary>
        /// ADD_UPDATE (13) is a value of its own, so a check for ADD or UPDATE does not match it.
        /// </summary>
        [Description("Skapa eller uppdatera")] ADD_UPDATE = 13,
        [Description("Jämför")] COMPARE = 14,
        [Description("Valideringsdata saknas")] HINT_MISSING_VALIDATION_DATA = 15,
        /// <summary>
        /// The values run from 0 to 16 with no gaps.
        /// </summary>
        [Description("Hoppade över vid omvandling")] TRANSFORM_SKIPPED = 16,
    }

    public enum MessageType
    {
        /// <summary>
        /// No explicit values: ACTION is 0 and each member is one more than the last, so inserting
        /// or reordering members changes the number of every later one.
        /// </summary>
        [Description("Händelse")] ACTION,
        [Description("Varning")] WARNING,
        [Description("Fel")] ERROR,
        [Description("Fråga")] QUESTION,
        [Description("Validering")] VALIDATION,
        [Description("Kontrollsumma")] CHECKSUM,
    }

    public enum ExistenceType
    {
        /// <summary>
        /// EXISTS is 0 and DOES_NOT_EXIST is 1, by declaration order alone.
        /// </summary>
        EXISTS,
        DOES_NOT_EXIST,
    }

    /// <summary>Rule when a record in the file exists in Visma (1 = ask).</summary>
    public enum ExcelPadIfExistsRules
    {
        /// <summary>
        /// These are the numbers the RulesExists… int settings store, so they must stay fixed. A
        /// saved 3 means UPDATE_AS_FULL, and 0, what default gives, is IGNORE.
        /// </summary>
        [Description("Ignorera")] IGNORE = 0,
        [Description("Fråga")] ASK = 1,
        [Description("Avbryt importen")] CANCEL = 2,
        [Description("Uppdatera alla fält")] UPDATE_AS_FULL = 3,
    }

    /// <summary>Rule when a record in the file is missing in Visma (1 = ask, 3 = report).</summary>
    public enum ExcelPadIfNotExistsRules
    {
        /// <summary>
        /// Here 0 is SKIP, so a saved 0 in a RulesNotExists… setting skips the record, while 3
        /// creates it.
        /// </summary>
        [Description("Hoppa över")] SKIP = 0,
        [Description("Fråga")] ASK = 1,
        [Description("Avbryt importen")] CANCEL = 2,
        [Description("Skapa")] AUTO_CREATE = 3,
    }

    public enum Rules
    {
        /// <summary>
        /// ASK and ABORT use the same numbers as ASK and CANCEL in the two rule enums, so an int
        /// rule compared against either type gives the same answer.
        /// </summary>
        ASK = 1,
        ABORT = 2,
    }

    public enum ExcelPadLongTextMode
    {
        /// <summary>
        /// ExcelPadLongTextMode, ArticleLongTextMode and ExcelPadLongTexts all define ERROR as 0
        /// and SHORTEN as 1, so one int setting casts to any of them with the same meaning.
        /// </summary>
        [Description("Avbryt importen")] ERROR = 0,
        [Description("Korta av med varning")] SHORTEN = 1,
    }

    public enum ArticleLongTextMode
    {
        [Description("Avbryt importen")] ERROR = 0,
        [Description("Korta av med varning")] SHORTEN = 1,
    }

    /// <summary>The article export's columns (ExportArticlesMappingMode): 1 = the mapping, 2 = the standard fields.</summary>
    public enum ExcelPadMappingsmode
    {
        /// <summary>
        /// ALL is 0, the value default(ExcelPadMappingsmode) gives.
        /// </summary>
        [Description("Alla fält")] ALL = 0,
        [Description("Egen mappning")] CUSTOM = 1,
        [Description("Standardfält")] STANDARD = 2,
    }

    /// <summary>Texts that are too long on import (ArticlesLongTextMode and others).</summary>
    public enum ExcelPadLongTexts
    {
        [Description("Avbryt importen")] ERROR = 0,
        [Description("Korta av med varning")] SHORTEN = 1,
    }

    /// <summary>What the article import recognises the article by (ArticlesImportKey).</summary>
    public enum ExcelPadImportArticlesKey
    {
        /// <summary>
        /// These are the numbers ArticlesImportKey stores, so changing them changes what saved
        /// settings mean.
        /// </summary>
        [Description("Artikelnummer")] ArticleNo = 0,
        [Description("Leverantörens artikelnummer")] SupplierArticleNo = 1,
        [Description("Eget fält")] Custom = 2,
    }

    public enum ExcelPadLanguagesEnabledModes
    {
        /// <summary>
        /// Upper-case and mixed-case names are aliases on 0, 1 and 2. ExportArticleLanguagesAsInt
        /// casts an int straight to these values.
        /// </summary>
        [Description("Alla språk")] ALL = 0,
        [Description("Alla språk")] All = ALL,
        [Description("Endast ISO-språk")] ONLYISO = 1,
        [Description("Endast ISO-språk")] ISOOnly = ONLYISO,
        [Description("Endast ISO-språk")] IsoOnly = ONLYISO,
        [Description("Inga språk")] NONE = 2,
        [Description("Inga språk")] None = NONE,
    }

    public enum ExcelPadOpenExcelAfterExportModes
    {
        /// <summary>
        /// Each mode's names share one value: 0 never opens, 1 always opens, 2 asks. The …OpenExcel
        /// int settings store these numbers.
        /// </summary>
        [Description("Öppna inte")] Never = 0,
        [Description("Öppna inte")] No = Never,
        [Description("Öppna alltid")] Always = 1,
        [Description("Öppna alltid")] Yes = Always,
        [Description("Öppna alltid")] AlwaysOpenExcel = Always,
        [Description("Öppna alltid")] OpenAutomatic = Always,
        [Description("Fråga")] Ask = 2,
        [Description("Fråga")] Prompt = Ask,
        [Description("Fråga")] AskUser = Ask,
        [Description("Fråga")] AskIfUserWantsToOpenExcel = Ask,
    }

    /// <summary>Search registers of the article export; the column in art that the condition applies to.</summary>
    public enum ExcelPadArticleSearchRegistry
    {
        /// <summary>
        /// A member with VismaColName names the art column its condition applies to. NONE and
        /// Undefined carry no column.
        /// </summary>
        [Description("Alla")] NONE = 0,
        [Description("Odefinierat")] Undefined = 1,
        [Description("Artikelnummer"), VismaColName("artnr")] ArticleNo = 2,
        [Description("Artikelgrupp"), VismaColName("artgrp")] ArticleGroup = 3,
        [Description("Sorteringsbegrepp"), VismaColName("sortbegr")] Department = 4,
        [Description("Leverantörsnummer"), VismaColName("levnr1")] PurveyorNo = 5,
        [Description("Lagerplats"), VismaColName("lagerpl")] Warehouse = 6,
        /// <summary>
        /// EXCEL_PAD_ARTICLE_SEARCH_REGISTRY_MAIN (7) has the same column artnr and the same
        /// description as ArticleNo (2), but it is a different value.
        /// </summary>
        [Description("Artikelnummer"), VismaColName("artnr")] EXCELPAD_ARTICLE_SEARCH_REGISTRY_MAIN = 7,
    }

    public enum ExcelPadPurchasePricesSearchRegistry
    {
        /// <summary>
        /// This enum has no column attributes, and Undefined (0) is described as Alla.
        /// </summary>
        [Description("Alla")] Undefined = 0,
        [Description("Artikelnummer")] ArticleNo = 1,
        [Description("Leverantörsnummer")] PurveyorNo = 2,
        [Description("Leverantörens artikelnummer")] PurveyorArticleNo = 3,
    }

    public enum ArticlesFetchModes
    {
        /// <summary>
        /// NotSpecified is 0 here and in ArticleSearchStrategies, so it is what default gives for
        /// either type.
        /// </summary>
        [Description("Ej angivet")] NotSpecified = 0,
        [Description("Hämta allt med SQL")] FetchAllThenMatch = 1,
        [Description("Hämta nycklar, sedan varje artikel")] UseKeysInManyFetch = 2,
    }

    public enum ArticleSearchStrategies
    {
        [Description("Ej angivet")] NotSpecified = 0,
        [Description("Bläddra")] UsingNext = 1,
        [Description("Sök")] UsingFind = 2,
    }

    public enum DeletePriceItemsModes
    {
        /// <summary>
        /// The first mode is 0 and so is what default(DeletePriceItemsModes) gives.
        /// DeletePurchasePriceItemsModes below uses the same three numbers.
        /// </summary>
        [Description("Ta bort stafflingar för artiklar och prislistor i filen")] DELETE_ITEMS_RELATED_TO_ARTICLE_NUMBERS_AND_PRICELISTS_IN_FILE = 0,
        [Description("Importera inga priser")] DELETE_PRICES = 1,
        [Description("Endast grundpriser")] BASE_PRICES_ONLY = 2,
    }

    public enum DeletePurchasePriceItemsModes
    {
        [Description("Ta bort stafflingar för artiklar och leverantörer i filen")] DELETE_ITEMS_RELATED_TO_ARTICLE_NUMBERS_AND_SUPLLIERS_IN_FILE = 0,
        [Description("Importera inga priser")] DELETE_PRICES = 1,
        [Description("Endast grundpriser")] BASE_PRICES_ONLY = 2,
    }

    public enum InvoiceGroupBy
    {
        /// <summary>
        /// ImportInvoicesGroupBy holds this as a nullable, so null stays distinct from IDENTIFIER
        /// (0).
        /// </summary>
        [Description("Identitet")] IDENTIFIER = 0,
        [Description("Kund")] CUSTOMER = 1,
    }

    public enum TemplateBuildingRules
    {
        ARTICLE_PRICELISTS_QTY_ALL,
    }

    public enum MappingRegistrys
    {
        /// <summary>
        /// The values 0 to 3 are set explicitly, so reordering the members keeps them.
        /// </summary>
        [Description("Artiklar")] Article = 0,
        [Description("Prislistor")] Pricelists = 1,
        [Description("Kunder")] Customer = 2,
        [Description("Språk")] Language = 3,
    }

    public enum ModuleTypes
    {
        /// <summary>
        /// NA is 0, the default, with EXPORT 1 and IMPORT 2 by order.
        /// </summary>
        NA,
        EXPORT,
        IMPORT,
    }

    public enum BarcodeTypes
    {
        /// <summary>
        /// EMPTY is 0 and the types are numbered 1 to 8 explicitly, so the numbers do not depend on
        /// member order.
        /// </summary>
        EMPTY = 0,
        EAN_13 = 1,
        EAN_8 = 2,
        UPC_A = 3,
        UPC_E = 4,
        CODE39 = 5,
        CODE128 = 6,
        INTERLEAVED_2_5 = 7,
        US_POSTNET = 8,
    }

    /// <summary>
    /// ExcelPad's modules (the list in the window, example files, licence features) and, from
    /// ArticleGroup on, the settings page's licence features.
    /// </summary>
    public enum Modules
    {
        /// <summary>
        /// No explicit values: EXPORT_ARTICLES is 0 and each member is one more, so inserting or
        /// moving a member renumbers everything after it. Most entries pass two texts, an array of
        /// example file names and a ModuleTypes value.
        /// </summary>
        [Module("Artiklar - Exportera artiklar", "Artiklar", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLE_ARTICLES_EXPORT }, ModuleTypes.EXPORT)] EXPORT_ARTICLES,
        [Module("Artiklar - Importera artiklar", "Artiklar", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLE_ARTICLES_IMPORT }, ModuleTypes.IMPORT)] IMPORT_ARTICLES,
        [Module("Lager - Manuell inleverans", "Lager", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLE_STOCK_MAN_IN }, ModuleTypes.IMPORT)] MANUAL_DELIVERY_IN,
        /// <summary>
        /// MANUAL_DELIVERY_OUT and IMPORT_VOUCHERS each list two example files.
        /// </summary>
        [Module("Lager - Manuell utleverans", "Lager", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLE_STOCK_MAN_OUT_XLSX, RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLE_STOCK_MAN_OUT_TXT }, ModuleTypes.IMPORT)] MANUAL_DELIVERY_OUT,
        [Module("Lager - Nollställ lager", "Lager", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLE_CLEAR_STOCK }, ModuleTypes.IMPORT)] CLEARSTOCK,
        [Module("Priser - Exportera kundpriser", "Prislistor", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLE_SALES_PRICELISTS_EXPORT }, ModuleTypes.EXPORT)] EXPORT_SALES_PRICES,
        [Module("Priser - Importera försäljningspriser", "Prislistor", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLE_SALES_PRICELISTS_IMPORT }, ModuleTypes.IMPORT)] IMPORT_SALES_PRICES,
        /// <summary>
        /// EXAMPLEFILES and ShowSettings pass only two texts, the second one empty.
        /// </summary>
        [Module("Exempelfiler", "")] EXAMPLEFILES,
        [Module("Priser - Exportera inköpspriser", "Inköpspriser", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLE_PURCHASE_PRICELISTS_EXPORT }, ModuleTypes.EXPORT)] EXPORT_PURCHASE_PRICES,
        [Module("Priser - Importera inköpspriser", "Inköpspriser", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLE_PURCHASE_PRICELISTS_IMPORT }, ModuleTypes.IMPORT)] IMPORT_PURCHASE_PRICES,
        [Module("Priser - Exportera rabattavtal", "Rabattavtal", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLE_DISCOUNT_AGREEMENTS_EXPORT }, ModuleTypes.EXPORT)] EXPORT_DISCOUNT_AGREEMENTS,
        [Module("Priser - Importera rabattavtal", "Rabattavtal", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLE_DISCOUNT_AGREEMENTS_IMPORT }, ModuleTypes.IMPORT)] IMPORT_DISCOUNT_AGREEMENTS,
        [Module("Importera fakturor - Order / Faktura", "Fakturor", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLES_INVOICES_IMPORT }, ModuleTypes.IMPORT)] IMPORT_INVOICES,
        [Module("Importera order - Order / Faktura", "Order", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLES_ORDER_IMPORT }, ModuleTypes.IMPORT)] IMPORT_ORDER,
        [Module("Importera avtal - Order / Faktura", "Avtal", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLES_AGREEMENTS_IMPORT }, ModuleTypes.IMPORT)] IMPORT_AGREEMENTS,
        [Module("Kunder - Exportera kunder", "Kunder", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLES_CUTOMERS_EXPORT }, ModuleTypes.EXPORT)] EXPORT_CUSTOMERS,
        [Module("Kunder - Importera kunder", "Kunder", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLES_CUTOMERS_IMPORT }, ModuleTypes.IMPORT)] IMPORT_CUSTOMERS,
        [Module("Leverantörer - Exportera leverantörer", "Leverantörer", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLES_SUPPLIERS_EXPORT }, ModuleTypes.EXPORT)] EXPORT_SUPPLIERS,
        [Module("Leverantörer - Importera leverantörer", "Leverantörer", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLES_SUPPLIERS_IMPORT }, ModuleTypes.IMPORT)] IMPORT_SUPPLIERS,
        [Module("Verifikat - Importera verifikat", "Verifikat", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLE_VOUCHERS_IMPORT, RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLE_VOUCHERS_RAW_IMPORT }, ModuleTypes.IMPORT)] IMPORT_VOUCHERS,
        [Module("Kontakter - Exportera kontakter", "Kontakter", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLES_CONTACTS_EXPORT }, ModuleTypes.EXPORT)] EXPORT_CONTACTS,
        [Module("Kontakter - Importera kontakter", "Kontakter", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLES_CONTACTS_IMPORT }, ModuleTypes.IMPORT)] IMPORT_CONTACTS,
        [Module("Kundartiklar - Importera kundartiklar", "Kundartiklar", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLES_CUSTOMER_ARTICLES_IMPORT }, ModuleTypes.IMPORT)] IMPORT_CUSTOMER_ARTICLES,
        [Module("Kundartiklar - Exportera kundartiklar", "Kundartiklar", new[] { RegisterVAExcelPad.Defs.FILE_NAME_EXAMPLES_CUSTOMER_ARTICLES_EXPORT }, ModuleTypes.EXPORT)] EXPORT_CUSTOMER_ARTICLES,
        [Module("Inställningar", "")] ShowSettings,
        /// <summary>
        /// From here to IMPORT_SUPPLIER_INVOICES the entries pass null in place of example files.
        /// </summary>
        [Module("Exportera rapport", "Quavanex", null, ModuleTypes.EXPORT)] EXPORT_QUAVANEX_REP,
        [Module("Exportera fakturor", "Fakturor", null, ModuleTypes.EXPORT)] EXPORT_INVOICES,
        [Module("Exportera kunder", "Quavanex", null, ModuleTypes.EXPORT)] EXPORT_QUAVANEX_CUST,
        [Module("Exportera artiklar", "Artiklar", null, ModuleTypes.EXPORT)] EXPORT_DYNAMIC,
        [Module("Importera leverantörsfakturor", "Leverantörsfakturor", null, ModuleTypes.IMPORT)] IMPORT_SUPPLIER_INVOICES,
        /// <summary>
        /// ALLA_FALT is 30. The settings page's features run from ArticleGroup (31) to Vouchers
        /// (44), and each passes the same text twice and nothing else.
        /// </summary>
        [Module("Alla fält", "Alla fält")] ALLA_FALT,
        [Module("Artikelgrupper", "Artikelgrupper")] ArticleGroup,
        [Module("Enheter", "Enheter")] Units,
        [Module("Ursprungsland", "Ursprungsland")] ArticleCountry,
        [Module("Konteringar", "Konteringar")] Accounts,
        [Module("Prislistor", "Prislistor")] PriceLists,
        [Module("Kundartiklar", "Kundartiklar")] CustomerArticles,
        [Module("Artikelleverantörer", "Artikelleverantörer")] ArticleSuppliers,
        [Module("Kunder", "Kunder")] Customers,
        [Module("Leverantörer", "Leverantörer")] Suppliers,
        [Module("Kontakter", "Kontakter")] Contacts,
        [Module("Avtal", "Avtal")] Agreements,
        [Module("Fakturor", "Fakturor")] Invoices,
        [Module("Fakturarader", "Fakturarader")] InvoiceRows,
        [Module("Verifikat", "Verifikat")] Vouchers,
    }
}
