/*
 * Holds the program's shared constants: example spreadsheet and text file names for stock, import
 * and export jobs, format patterns for price list and language column names and IDs, search
 * separators, the plugins folder path and the colors for enabled and disabled controls. The name
 * and ID patterns carry {0} and {1} placeholders for string.Format-style filling.
 */
using System;

namespace RegisterVAExcelPad
{
    public class Defs
    {
        /*
		 * Definitionsfilen med en massa statiska konstanter
		 */

        // Lagersaldoimport/-uppdatering
        internal const string FILE_NAME_EXAMPLE_STOCK_MAN_IN = "ManIn.xlsx";
        /// <summary>
        /// The stock out example comes in an .xlsx and a .txt variant.
        /// </summary>
        internal const string FILE_NAME_EXAMPLE_STOCK_MAN_OUT_XLSX = "ManUt.xlsx";
        internal const string FILE_NAME_EXAMPLE_STOCK_MAN_OUT_TXT = "ManUt.txt";
        /// <summary>
        /// Holds the same text as FILE_NAME_EXAMPLE_STOCK_MAN_OUT_TXT, so both suggest the same
        /// example file.
        /// </summary>
        internal const string FILE_NAME_EXAMPLE_CLEAR_STOCK = "ManUt.txt";

        // Export
        internal const string FILE_NAME_EXAMPLE_ARTICLES_IMPORT = "Artiklar.xlsx";
        /// <summary>
        /// Import and export constants here share one file name per kind, so an exported file
        /// carries the same example name as the one offered for import.
        /// </summary>
        internal const string FILE_NAME_EXAMPLE_ARTICLES_EXPORT = "Artiklar.xlsx";
        internal const string FILE_NAME_EXAMPLE_SALES_PRICELISTS_EXPORT = "Försäljningsprislistor.xlsx";
        internal const string FILE_NAME_EXAMPLE_SALES_PRICELISTS_IMPORT = "Försäljningsprislistor.xlsx";
        internal const string FILE_NAME_EXAMPLE_PURCHASE_PRICELISTS_IMPORT = "Inköpspriser.xlsx";
        internal const string FILE_NAME_EXAMPLE_PURCHASE_PRICELISTS_EXPORT = "Inköpspriser.xlsx";
        internal const string FILE_NAME_EXAMPLE_LANGUAGE_EXPORT = "Språk.xlsx";
        internal const string FILE_NAME_EXAMPLE_LANGUAGE_IMPORT = "Språk.xlsx";
        internal const string FILE_NAME_EXAMPLE_DISCOUNT_AGREEMENTS_IMPORT = "Rabattavtal.xlsx";
        internal const string FILE_NAME_EXAMPLE_DISCOUNT_AGREEMENTS_EXPORT = "Rabattavtal.xlsx";
        internal const string FILE_NAME_EXAMPLES_INVOICES_IMPORT = "Fakturor.xlsx";
        internal const string FILE_NAME_EXAMPLES_ORDER_IMPORT = "Order.xlsx";
        internal const string FILE_NAME_EXAMPLES_AGREEMENTS_IMPORT = "Avtal.xlsx";
        internal const string FILE_NAME_EXAMPLES_SWEBOAT_EXPORT = "";
        internal const string FILE_NAME_EXAMPLES_NAYAX_EXPORT = "";
        internal const string FILE_NAME_EXAMPLES_CUTOMERS_EXPORT = "kunder.xlsx";
        /// <summary>
        /// Defined through the export constant, so renaming the export example also renames the
        /// import example.
        /// </summary>
        internal const string FILE_NAME_EXAMPLES_CUTOMERS_IMPORT = FILE_NAME_EXAMPLES_CUTOMERS_EXPORT;
        internal const string FILE_NAME_EXAMPLES_SUPPLIERS_EXPORT = "leverantörer.xlsx";
        internal const string FILE_NAME_EXAMPLES_SUPPLIERS_IMPORT = FILE_NAME_EXAMPLES_SUPPLIERS_EXPORT;
        internal const string FILE_NAME_EXAMPLE_VOUCHERS_IMPORT = "Verifikat.xlsx";
        internal const string FILE_NAME_EXAMPLE_VOUCHERS_RAW_IMPORT = "Verifikat_plain.xlsx";
        internal const string FILE_NAME_EXAMPLES_CONTACTS_EXPORT = "kontakter.xlsx";
        internal const string FILE_NAME_EXAMPLES_CONTACTS_IMPORT = FILE_NAME_EXAMPLES_CONTACTS_EXPORT;
        internal const string FILE_NAME_EXAMPLES_CUSTOMER_ARTICLES_EXPORT = "kundartiklar.xlsx";
        internal const string FILE_NAME_EXAMPLES_CUSTOMER_ARTICLES_IMPORT = FILE_NAME_EXAMPLES_CUSTOMER_ARTICLES_EXPORT;

        // Prislista
        public static readonly String NAME_PRICELIST_PRICE_QTY_PATTERN = "Pris Prislista {0} Staffling {1}";
        /// <summary>
        /// The price pattern takes only the price list code in {0}, while the QTY patterns add a
        /// quantity in {1}.
        /// </summary>
        public static readonly String NAME_PRICELIST_PRICE_PATTERN = "Pris Prislista {0}";
        public static readonly String NAME_PRICELIST_CODE_PATTERN = "Prislista {0}";
        /// <summary>
        /// Formatting with code "A" and quantity 10 gives "Prislista A Staffling 10".
        /// </summary>
        public static readonly String NAME_PRICELIST_QTY_PATTERN = "Prislista {0} Staffling {1}";
        public static readonly String NAME_LANGUAGE_CODE_PATTERN = "Språk {0}";
        public static readonly String NAME_LANGUAGE_NM_PATTERN = "Språk {0} Benämning 1";
        public static readonly String NAME_LANGUAGE_NM2_PATTERN = "Språk {0} Benämning 2";

        /// <summary>
        /// Each ID pattern matches a NAME pattern with the same placeholders, so "A" and 10 give
        /// "PRICELIST_A_QTY_10_PRICE" here and "Pris Prislista A Staffling 10" for the name.
        /// </summary>
        public static readonly String ID_PRICELIST_PRICE_QTY_PATTERN = "PRICELIST_{0}_QTY_{1}_PRICE";
        public static readonly String ID_PRICELIST_PRICE_PATTERN = "PRICELIST_{0}_PRICE";
        public static readonly String ID_PRICELIST_CODE_PATTERN = "PRICELIST_{0}";
        public static readonly String ID_PRICELIST_QTY_PATTERN = "PRICELIST_{0}_QTY_{1}"; // Price list code and quantity

        /// <summary>
        /// The language IDs put the language code in {0}, matching the placeholders of the three
        /// NAME_LANGUAGE patterns.
        /// </summary>
        public static readonly String ID_LANGUAGE_CODE_PATTERN = "LANGUAGE_{0}";
        public static readonly String ID_LANGUAGE_NM_PATTERN = "LANGUAGE_NM_{0}";
        public static readonly String ID_LANGUAGE_NM2_PATTERN = "LANGUAGE_NM2_{0}";

        /// <summary>
        /// Fixed Swedish note text stored as an internal readonly field.
        /// </summary>
        internal static readonly String TEXT_PRICELIST_NOTE = "Skapad av ExcelImExport";

        /// <summary>
        /// A char rather than a string, whereas the between separator is the two-character string
        /// "..".
        /// </summary>
        public static readonly char SEARCH_SEPARATOR = ',';
        public static readonly String SEARCH_BETWEEN_SEPARATOR = "..";

        /// <summary>
        /// The Plugins folder beside the program, where MEF's DirectoryCatalog looks for a
        /// relative name too.
        /// </summary>
        internal static readonly String PlUGINS_FOLDER = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");

        /// <summary>
        /// These colors are public static but not readonly, so any assignment changes them for
        /// every reader; the hex values are parsed once, when the type is initialized.
        /// </summary>
        public static System.Drawing.Color COLOR_ENABLED_FORECOLOR = System.Drawing.ColorTranslator.FromHtml("#1d5a96");
        public static System.Drawing.Color COLOR_ENABLED_BACKCOLOR = System.Drawing.ColorTranslator.FromHtml("#e8eef4");

        /// <summary>
        /// The disabled foreground reuses the enabled background value.
        /// </summary>
        public static System.Drawing.Color COLOR_DISABLED_FORECOLOR = System.Drawing.ColorTranslator.FromHtml("#e8eef4");
        /// <summary>
        /// Uses the named DarkGray color instead of parsing a hex string.
        /// </summary>
        public static System.Drawing.Color COLOR_DISABLED_BACKCOLOR = System.Drawing.Color.DarkGray;
    }
}
