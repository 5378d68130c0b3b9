/*
 * Wraps a list of PricelistModelItem rows for the Visma interface and fills it from SQL queries
 * run by PricelistItemHelper. Each load replaces the whole list instead of adding to it, and the
 * new list is assigned only after the query returns, so a failed load leaves the previous rows in
 * place.
 */
using BELNOLIO.Adk.Models;
using BELNOLIOCommonClasses.Logging;
using BelnolioAdkLib.Helpers;
using log4net;
using RegisterVACommon;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models.Results;
using System.Collections.Generic;

namespace RegisterVAExcelPad.Models.Visma
{
    public class PriceListItemsModel : IVisma
    {
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        public List<PricelistModelItem> PriceListItems { get; set; }
        public PriceListItemsModel()
        {
            // Starts empty so callers can enumerate PriceListItems before any load has run.
            PriceListItems = new List<PricelistModelItem>();
        }
        /// <summary>
        /// Hämtar alla prislistor via ODBC
        /// </summary>
        public void LoadAllBySQL()
        {
            // There is no exception handling here, so a failing query propagates to the caller
            // without being logged.
            PriceListItems = PricelistItemHelper<PricelistModelItem>.GetFromPriceListSQL();
        }

        public void LoadAllWQty()
        {
            try
            {
                // The quantity-aware query is called with true; a failure is logged through
                // LogController and rethrown, and PriceListItems keeps its old value.
                PriceListItems = PricelistItemHelper<PricelistModelItem>.GetFromPriceListSQLWithQty(true);
            }
            catch (System.Exception e)
            {
                LogController.Instance.ItemError("Misslyckades med att ladda prislistor", e);
                throw;
            }
        }

        public void LoadMany(string[] keys)
        {
            throw new System.NotImplementedException();
        }

        public void LoadSingle(string key)
        {
            throw new System.NotImplementedException();
        }

        public SaveToVismaResultsModelItem[] SaveAll()
        {
            throw new System.NotImplementedException();
        }

        public void SaveMany(string[] keys)
        {
            throw new System.NotImplementedException();
        }

        public void SaveSingle(string key)
        {
            throw new System.NotImplementedException();
        }

        public void LoadAllChildren()
        {
            throw new System.NotImplementedException();
        }
    }
}
