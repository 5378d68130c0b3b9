/*
 * Keeps a price list's header values and its item rows, and looks rows up by article number
 * without regard to case. Rows live in Items, and a dictionary keyed by upper-cased article number
 * is built from Items on the first lookup; after that, new rows go to both through AddItemToDict.
 * AddItem skips rows whose "ARTICLE__quantity" key is already in TempList, which the array
 * overload of AddItems rebuilds from Items before each batch. GetItemBy picks a row by its rank in
 * quantity order. When the article has no rows, it first loads rows for this list's Code through
 * PriceListItemsModel.
 */
using RegisterVAExcelPad.Helpers;
using System;
using BELNOLIO.Adk.Models;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RegisterVAExcelPad.Models.Visma;
using BELNOLIOCommonClasses.Logging;
using BelnolioAdkLib.Helpers;

namespace RegisterVAExcelPad.Models.Visma
{
    public class PriceListModel : ICloneable , IPriceListCacheModel
    {
        public string Code { get; set; }
        public string Currency { get; set; }
        public bool? IncludingVat { get; set; }
        public string LanguageCode { get; set; }
        public string Note { get; set; }
        public string Text { get; set; }
        public double? RoundOff1 { get; set; }
        public double? RoundOff2 { get; set; }
        public double? RoundOff3 { get; set; }
        public double? RoundOff4 { get; set; }
        public DateTime? TimeStamp { get; set; }
        public List<PricelistModelItem> Items { get; set; }
        /// <summary>
        /// Maps an "ARTICLE__quantity" key to one row; only AddItem reads it, and it stays null
        /// until AddItem or the array AddItems runs.
        /// </summary>
        public Dictionary<string, PricelistModelItem> TempList { get; private set; }

        /// <summary>
        /// Null until the first lookup or the first AddItemToDict call. The index groups rows by
        /// article only and does not filter by price list code.
        /// </summary>
        public Dictionary<string, List<PricelistModelItem>> artnrToPriceListItems;

        public PriceListModel() {
            Items = new List<PricelistModelItem>();
        }
        public PriceListModel CreateFrom(PriceList vmodel)
        {
            var plm = new PriceListModel();
            ReflectionHelper.ReflectObject(vmodel, plm);

            return plm;
        }
        /// <summary>
        /// Every row in Items needs a non-null ArticleNumber here, since each one is upper-cased to
        /// form its key.
        /// </summary>
        void BuildArtNrToPriceListItems () {
            artnrToPriceListItems = new Dictionary<string, List<PricelistModelItem>>();
            foreach (var item in Items) {
                var key = item.ArticleNumber.ToUpper();
                if (!artnrToPriceListItems.ContainsKey(key))
                {
                    artnrToPriceListItems.Add(key, new List<PricelistModelItem>());
                }
                artnrToPriceListItems[key].Add(item);
            }
        }
        /// <summary>
        /// Returns the first row for the article whose PriceList equals pli, ignoring case. Returns
        /// null when the article is unknown or no row matches.
        /// </summary>
        internal PricelistModelItem GetPriceListItemsFor(string number, string pli) {
            if ( artnrToPriceListItems == null) {
                BuildArtNrToPriceListItems();
            }
            List<PricelistModelItem> pricelistmodelitems;
            if ( artnrToPriceListItems.TryGetValue(number.ToUpper(), out pricelistmodelitems)) {
                return pricelistmodelitems.Where(x => x.PriceList.ToUpper() == pli.ToUpper()).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Returns null for a null or empty article number, but an empty array for an article with
        /// no rows, so callers can tell the two apart.
        /// </summary>
        internal PricelistModelItem [] GetPriceListItemsFor(string artnr)
        {
            if ( string.IsNullOrEmpty(artnr))
            {
                return null;
            }
            if (artnrToPriceListItems == null)
            {
                BuildArtNrToPriceListItems();
            }
            List<PricelistModelItem> pricelistmodelitems;
            if (artnrToPriceListItems.TryGetValue(artnr.ToUpper(), out pricelistmodelitems))
            {
                return pricelistmodelitems.ToArray();
            }
            return new PricelistModelItem[0];
        }

        /// <summary>
        /// Example: rows for the article with quantities 50, 0 and 10 sort to 0, 10, 50, so qtyidx
        /// 1 returns the quantity-10 row. An index past the end returns null, as does any
        /// exception.
        /// </summary>
        internal PricelistModelItem GetItemBy(string artnr, int? qtyidx) {
            if (qtyidx == null)
            {
                return null;
            }
            var items = GetPriceListItemsFor(artnr);
            try
            {
                if (items == null || items.Length == 0)
                {
                    // Only an article with no rows triggers the database load, and the lookup is
                    // repeated afterwards so the loaded rows are seen.
                    LoadItemBy(artnr, qtyidx.Value);
                    items = GetPriceListItemsFor(artnr);
                }

                return items.OrderBy(x => x.Quantity).Skip(qtyidx.Value).Take(1).FirstOrDefault();
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Loads all price list rows, then filters them in memory by article and this list's Code.
        /// Failures are logged instead of thrown.
        /// </summary>
        void LoadItemBy(string artnr, int idx)
        {
            try
            {
                var priceListItems = new PriceListItemsModel();
                priceListItems.LoadAllBySQL();

                // hämta pricelistitems for pricelist code.
                var potentialpricelistitems = priceListItems.PriceListItems.Where(x => x.ArticleNumber.ToUpper() == artnr.ToUpper() && x.PriceList.ToUpper() == Code.ToUpper());
                AddItems(potentialpricelistitems.ToArray());

            }
            catch (Exception er)
            {
                LogController.Instance.ItemError("Unable to load item by artnr, idx", er);
            }
        }

        /// <summary>
        /// Unlike the array overload, this one does not rebuild TempList, so duplicates are judged
        /// against TempList as last built.
        /// </summary>
        void AddItems(List<PricelistModelItem> potentialstuff)
        {
            potentialstuff.ForEach(x => AddItem(x));
        }

        internal PricelistModelItem CreateItem(string artnr, double quantity, double? val)
        {
            // An article and quantity pair that already exists yields null instead of a second
            // row; the article is compared without regard to case.
            if (Items.Any(x => x.ArticleNumber.ToUpper() == artnr.ToUpper() && x.Quantity == quantity))
                return null;

            // Base is set for a quantity of zero or less.
            var newitem = new PricelistModelItem
            {
                ArticleNumber = artnr,
                DateOfChange = DateTime.Now,
                Price = val ?? 0.0,
                PriceList = Code,
                Quantity = quantity,
                TimeStamp = DateTime.Now,
                Base = quantity <= 0
            };

            // Once the article index is built, the row goes into it too.
            if (artnrToPriceListItems == null)
                Items.Add(newitem);
            else
                AddItemToDict(newitem);
            return newitem;
        }

        #region "ICloneable"
        /// <summary>
        /// The constructor gives the copy its own empty Items before ReflectionHelper copies values
        /// onto it.
        /// </summary>
        public object Clone()
        {
            var pl = new PriceListModel();
            ReflectionHelper.ReflectObject(this, pl);
            return pl;
        }
        #endregion "ICloneable"

        internal void AddItem(PricelistModelItem pmitem)
        {
            if (Items == null)
            {
                Items = new List<PricelistModelItem>();
            }

            // Base rows always carry quantity 0, so their key ends in "__0".
            if (pmitem.Base.GetValueOrDefault(false))
                pmitem.Quantity = 0;

            if (TempList == null)
                TempList = new Dictionary<string, PricelistModelItem>();

            if (string.IsNullOrEmpty(pmitem.ArticleNumber)) {
                return;
            }

            PricelistModelItem item;
            (TempList).TryGetValue(pmitem.ArticleNumber.ToUpper() + "__" + pmitem.Quantity.ToString(), out item);
            if ( item == null)
                AddItemToDict(pmitem);
        }

        /// <summary>
        /// All copying between this instance and the row is left to ReflectionHelper.
        /// </summary>
        public void CreateFrom(DataRow dr)
        {
            ReflectionHelper.ReflectObject(this, dr);
        }

        private void AddItemToDict(PricelistModelItem pmitem)
        {
            if (artnrToPriceListItems == null)
            {
                artnrToPriceListItems = new Dictionary<string, List<PricelistModelItem>>();
            }

            // Every row added here also goes into Items, so the list and the index keep the same
            // rows.
            Items.Add(pmitem);

            if (!artnrToPriceListItems.ContainsKey(pmitem.ArticleNumber.ToUpper()))
            {
                artnrToPriceListItems.Add(pmitem.ArticleNumber.ToUpper(), new List<PricelistModelItem>());
            }

            (artnrToPriceListItems[pmitem.ArticleNumber.ToUpper()]).Add(pmitem);
        }

        internal void AddItems(PricelistModelItem[] pl)
        {
            // Example: existing rows for "ab12" with quantity 10 give the key "AB12__10". An
            // incoming AB12 row with quantity 10 is then skipped by AddItem.
            TempList = Items.GroupBy(w => w.ArticleNumber.ToUpper()
                      + "__" + w.Quantity.ToString())
              .Select(z => z.First()).ToDictionary(q => q.ArticleNumber.ToUpper() + "__" + q.Quantity.ToString());

            pl.ToList().ForEach(x => AddItem(x));
           
        }

        /// <summary>
        /// Callers going through the interface get an exception; the public CreateFrom, which
        /// returns a new model, is the working path.
        /// </summary>
        void IPriceListCacheModel.CreateFrom(PriceList a)
        {
            throw new NotSupportedException();
        }
    }
}
