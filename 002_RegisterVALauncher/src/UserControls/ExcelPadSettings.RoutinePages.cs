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
        /// Fliken för varje rutin i comboRoutine. Licensen kan ta bort rutiner ur listan, så sidan
        /// slås upp genom rutinen och inte genom dess plats i listan.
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
        /// Egna exportmappningar kräver en licens. Licensen läses bara, inget annat öppnas.
        /// </summary>
        private void CheckLicense()
        {
            exportmappningenabled = Globals.GetExcelImExportLicense().GetFeatureAsBool("Exportmappningar");
        }

        /// <summary>
        /// Kontrollerna under parent läser om sina bundna värden från inställningarna.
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

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboRoutine.SelectedItem != null)
            {
                tabModulesInner.SelectedTab = routinePages[comboRoutine.SelectedItem];
            }
        }
    }
}
