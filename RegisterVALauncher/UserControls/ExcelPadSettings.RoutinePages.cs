using RegisterVACommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RegisterVALauncher.UserControls
{
    public partial class ExcelPadSettings
    {
        private bool exportmappningenabled;

        /// <summary>
        /// The tab of each routine in comboRoutine. The licence can remove routines from the list, so the
        /// page is looked up by the routine and not by its place in the list.
        /// </summary>
        private readonly Dictionary<object, TabPage> routinePages;

        public ExcelPadSettings()
        {
            InitializeComponent();
            var pages = new[] { tabExportArticles, tabImportArticles, tabExportPricelists, tabImportPricelists, tabExportPurchasePrices,
                tabImportPurchasePrices, tabExportDiscount, tabImportDiscount, tabImportInvoices, tabExportCustomers, tabImportVouchers,
                tabImportAgreements, tabImportCustomers, tabImportSuppliers, tabExportSuppliers, tabCustomerArticleImport, tabCustomerArticleExport };
            routinePages = comboRoutine.Items.Cast<object>().Zip(pages, (routine, page) => new { routine, page }).ToDictionary(x => x.routine, x => x.page);
            ucPricelists1.DataSource = Globals.Instance.PricelistSettings;
            ucPricelists2.DataSource = Globals.Instance.PricelistSettings;
        }

        /// <summary>
        /// Custom export mappings need a licence. Only the licence is read; nothing else is opened.
        /// </summary>
        private void CheckLicense()
        {
            exportmappningenabled = Globals.GetExcelImExportLicense().GetFeatureAsBool("Exportmappningar");
        }

        /// <summary>
        /// The controls under parent read their bound values from the settings again.
        /// </summary>
        private static void ReadBoundValues(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                foreach (Binding b in c.DataBindings)
                {
                    b.ReadValue();
                }
                ReadBoundValues(c);
            }
        }

        private void comboRoutine_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboRoutine.SelectedItem != null)
            {
                tabModulesInner.SelectedTab = routinePages[comboRoutine.SelectedItem];
            }
        }
    }
}
