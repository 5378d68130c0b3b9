/*
 * Zeroes the stock of articles in the Visma administration by posting, for each article, one
 * manual delivery that cancels its current quantity. LoadFromVisma must run first, because it
 * fills the article cache (number, stock flag, quantity in stock, unit) and the unit table that
 * SaveToVisma reads. An optional LoadFromExcel call limits the run to the article numbers listed
 * in a sheet; without it, every stock article in the cache is cleared. SaveToVisma first builds a
 * list of pending lines, then posts them sorted by article number, and collects warnings, document
 * numbers and errors in the returned results model.
 */
using BelnolioAdkLib.Extensions;
using BelnolioAdkLib.Helpers;
using BELNOLIOCommonClasses.Logging;
using OfficeOpenXml;
using RegisterVACommon;
using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Models.Visma;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace RegisterVAExcelPad.Mediators
{
    internal class ClearStockMediator : Interfaces.IMediator
    {
        /// <summary>
        /// Stays null until LoadFromExcel succeeds; SaveToVisma treats null as "every stock article
        /// in the cache" and then stores that list here.
        /// </summary>
        public List<string> Articles { get; private set; }
        public Dictionary<string, BelnolioAdkLib.Extensions.UnitLookupModel> Units { get; private set; }
        /// <summary>
        /// Date put on every posted line; when null, each line gets DateTime.Today as read while
        /// the lines are built.
        /// </summary>
        public DateTime? SelectedDate { get; set; }
        /// <summary>
        /// Built by LoadFromVisma and keyed by trimmed article number; it is null before that call,
        /// so SaveToVisma needs LoadFromVisma to have run.
        /// </summary>
        private Dictionary<string, ArticleLM> cache = null;
        /// <summary>
        /// Non-null only while the two-argument LoadFromExcel is running, which lets the
        /// one-argument form choose the sheet without a parameter.
        /// </summary>
        private string sheetName = null;


        public virtual void Dispose()
        {
            
        }

        public Interfaces.IExcelFileModel GenerateExcelModel()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads article numbers from column 1 of the first worksheet, or of the sheet named in
        /// the overload below, skipping the first used row, which is taken as the header. Blank cells are ignored. A sheet with no cells leaves
        /// Dimension null, which throws here.
        /// </summary>
        public void LoadFromExcel(string path)
        {
            List<string> newArticleList = new List<string>();
            // FileShare.ReadWrite lets the workbook be read while another program still has it
            // open for writing.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                using (ExcelPackage package = new OfficeOpenXml.ExcelPackage(fs))
                {
                    var worksheet = string.IsNullOrEmpty(this.sheetName) ? package.Workbook.Worksheets.First() : package.Workbook.Worksheets[this.sheetName];


                    // Starts one row below the first used row, which is taken as the header. For
                    // example, data in A3:A10 gives header row 3 and reads rows 4 through 10.
                    for (int i = worksheet.Dimension.Start.Row + 1; i <= worksheet.Dimension.End.Row; i++)
                    {
                        ExcelRange cell = worksheet.Cells[i, 1];
                        // i is at least 2 here, so the first test is always true and the inner
                        // check alone decides whether a row is kept.
                        if (((i == 1) == false) || (((cell != null) && cell.Value != null && string.IsNullOrWhiteSpace(cell.Value.ToString()) == false && (cell.Value.ToString().ToUpper().StartsWith("ART")) == false)))
                        {
                            if ((cell != null && cell.Value != null && (string.IsNullOrWhiteSpace(cell.Value.ToString().TrimEnd()) == false)))
                            {
                                // Only trailing spaces are removed, which matches the TrimEnd
                                // applied to cache keys in ArticleLM.CreateFrom(DataRow); leading
                                // spaces stay and would miss the lookup.
                                string s = cell.Value.ToString().TrimEnd();
                                newArticleList.Add(s);
                            }
                        }
                    }
                }
            }
            // The list is swapped in only after the whole sheet is read, so an exception while
            // reading leaves the previous Articles unchanged.
            this.Articles = newArticleList;
        }

        public void LoadFromExcel(string path, string sheet)
        {
            // The sheet name is passed through the field, and the finally block clears it even
            // when reading throws, so a later one-argument call reads the first sheet again.
            this.sheetName = sheet;
            try
            {
                LoadFromExcel(path);
            }
            finally
            {
                this.sheetName = null;
            }
        }

        public void LoadFromVisma()
        {
            // The four selected columns are the ones ArticleLM.CreateFrom(DataRow) reads.
            List<ArticleLM> allArticles = ArticleHelper<ArticleLM>.GetBySQL(" select artnr, lagervara, ilager, enhkod from art ");
            // ToDictionary throws on a repeated article number, and the default comparer makes
            // later lookups case-sensitive.
            cache = allArticles.ToDictionary(w => w.ArticleNo);

            using (BELNOLIO.Adk.Models.Unit c = new BELNOLIO.Adk.Models.Unit())
            {
                /// Hämtar alla enheter och skapar en dictionary med dem
                this.Units = c.GetAll().ToDictionary(w => w.Code.ToUpper());
            }
        }

        public void LoadFromVisma(Interfaces.ICondition c)
        {
            throw new NotImplementedException();
        }
        public void SaveToExcel(string path)
        {
            throw new NotImplementedException();
        }

        public void SaveToExcel(string path, ExportTemplate template)
        {
            throw new NotImplementedException();
        }

        public SaveToVismaResultsModel SaveToVisma()
        {
            if (this.Articles == null)
            {
                // Without an Excel list, only cached articles flagged as stock goods are taken, so
                // the not-stock-goods check below never fires on this path.
                this.Articles = cache.Keys.Where(w => cache[w].IsStockGoods).ToList();
            }

            SaveToVismaResultsModel r = new SaveToVismaResultsModel();

            // The progress total is the number of listed articles, duplicates included.
            LogController.Instance.ProgressEventBegin("Beräknar", this.Articles.Count());

            List<Insandouts> newLines = new List<Insandouts>();
            HashSet<string> processedArticles = new HashSet<string>();
            int i = 0;
            foreach (string articleNo in this.Articles)
            {
                // Reports a step of 20 before items 0, 20, 40 and so on, counting every listed
                // article, including ones that are skipped.
                if (i % 20 == 0)
                {
                    LogController.Instance.ProgressEventStep(20);
                }
                i++;

                // HashSet.Add returns false for a number already seen, so an article listed twice
                // is cleared once.
                if (processedArticles.Add(articleNo) == false)
                {
                    continue;
                }

                ArticleLM ma = null;
                // Three cases give a Skip warning and no line: unknown article number, article not
                // flagged as stock goods, and quantity already exactly zero.
                if (cache.TryGetValue(articleNo, out ma) == false)
                {
                    r.Items.Add(new SaveToVismaResultsModelItem("Artikel " + articleNo + " finns inte i administration", E.MessageType.WARNING, E.ExcelPadRegistrys.EXCEL_PAD_ARTICLES, E.ExcelPadAddUpdateAction.Skip, articleNo));
                    continue;
                }
                else if (ma.IsStockGoods == false)
                {
                    LogController.Instance.ItemError("Artikeln är inte en lagervara");
                    r.Items.Add(new SaveToVismaResultsModelItem("Artikel " + ma.ArticleNo + " är inte en lagervara", E.MessageType.WARNING, E.ExcelPadRegistrys.EXCEL_PAD_ARTICLES, E.ExcelPadAddUpdateAction.Skip, ma.ArticleNo));
                    continue;
                }
                else if (ma.QtyInStock == 0.0)
                {
                    r.Items.Add(new SaveToVismaResultsModelItem("Artikel " + ma.ArticleNo + " har redan noll i lager", E.MessageType.WARNING, E.ExcelPadRegistrys.EXCEL_PAD_ARTICLES, E.ExcelPadAddUpdateAction.Skip, ma.ArticleNo));
                    continue;
                }

                /// Stocky artikel. Ta reda på antal decimaler på enhet
                double qtyToRecord = Math.Abs(ma.QtyInStock);
                // Unit codes in the cache are already upper-cased by CreateFrom(DataRow); the
                // ToUpper matches the Units keys, and a null unit becomes an empty key, which
                // normally finds nothing.
                string unitCode = (ma.Unit ?? string.Empty).ToUpper();
                BelnolioAdkLib.Extensions.UnitLookupModel uom;
                // When the unit is not found, the decimal check is skipped and the quantity is
                // posted unrounded.
                if (this.Units.TryGetValue(unitCode, out uom))
                {
                    /// Kolla antal decimaler i svaret och jämför med antal decimalers på enhetten.
                    int maxDecimals = uom.Decimals;
                    // Converting to decimal and taking byte 2 of the flags word reads the scale,
                    // which sits in bits 16 to 23 on a little-endian machine; for example 1.2345
                    // gives 4.
                    int d = BitConverter.GetBytes(decimal.GetBits((decimal)(qtyToRecord))[3])[2];
                    if (d > maxDecimals)
                    {
                        // With maxDecimals 2, 1.2345 becomes 1.23 and a warning records the old
                        // scale 4 and the limit 2.
                        qtyToRecord = Math.Round(qtyToRecord, maxDecimals);
                        r.Items.Add(new SaveToVismaResultsModelItem(string.Format("Antal decimaler för långt för antal för enhet, var {0} max {1}. Avrundar", d, maxDecimals), E.MessageType.WARNING, E.ExcelPadRegistrys.EXCEL_PAD_STOCK, ma.ArticleNo, null));
                    }
                }

                // Positive stock is removed with an out line (type 0) and negative stock is filled
                // with an in line (type 1), both for the absolute quantity; for example -4 in
                // stock gives an in line of 4, which brings it to zero.
                if (ma.QtyInStock > 0.0)
                {
                    /// Ut
                    newLines.Add(new Insandouts()
                    {
                        ArticleNo = ma.ArticleNo,
                        Qty = qtyToRecord,
                        InAndOutType = 0,
                        Date = this.SelectedDate ?? DateTime.Today
                    });
                }
                else
                {
                    /// In med pris
                    double? price = null; /// Vi har inget pris, så vi skickar inte med pris
                    if (price != null)
                    {
                        double pv = price.Value;
                        int maxPricedecimals = VismaSettings.Instance.Price4Decimals ?? false ? 4 : 2;
                        int pd = BitConverter.GetBytes(decimal.GetBits((decimal)pv)[3])[2];
                        if (pd > maxPricedecimals)
                        {
                            pv = Math.Round(pv, maxPricedecimals);
                            r.Items.Add(new SaveToVismaResultsModelItem(string.Format("Antal decimaler för långt för pris, var {0} max {1}. Avrundar", pd, maxPricedecimals), E.MessageType.WARNING, E.ExcelPadRegistrys.EXCEL_PAD_USER_DEFINED_STRUCTURES, ma.ArticleNo, null));
                        }
                        price = pv;

                    }

                    /// In
                    newLines.Add(new Insandouts()
                    {
                        ArticleNo = ma.ArticleNo,
                        Qty = qtyToRecord,
                        InAndOutType = 1,
                        Price = price,
                        Date = this.SelectedDate ?? DateTime.Today
                    });
                }
            }

            // The counter is reused for the posting pass, which reports progress against the
            // number of pending lines.
            i = 0;
            LogController.Instance.ProgressEventBegin("Nollställer", newLines.Count());
            // Lines are posted in article-number order, not in list order.
            foreach(Insandouts item in newLines.OrderBy(w => w.ArticleNo))
            {
                if (i % 20 == 0)
                {
                    LogController.Instance.ProgressEventStep(20);
                }
                i++;

                // Type 1 lines go through ManualDeliveryIn and all others through
                // ManualDeliveryOut; each line gets its own disposed instance.
                if (item.InAndOutType == 1)
                {
                    using (BELNOLIO.Adk.Models.ManualDeliveryIn manualDeliveryIn = new BELNOLIO.Adk.Models.ManualDeliveryIn())
                    {
                        try
                        {
                            /// Lagervara in 
                            manualDeliveryIn.Article_number = item.ArticleNo;
                            manualDeliveryIn.Quantity = item.Qty;

                            if (string.IsNullOrWhiteSpace(item.Text) == false)
                            {
                                manualDeliveryIn.Text = item.Text;
                            }
                            else
                            {
                                // Blank text falls back to "Nollställning" so each posted record
                                // carries a text.
                                manualDeliveryIn.Text = "Nollställning";
                            }

                            if (string.IsNullOrWhiteSpace(item.Project) == false)
                            {
                                manualDeliveryIn.Project = item.Project;
                            }

                            if (string.IsNullOrWhiteSpace(item.ProfitCentre) == false)
                            {
                                manualDeliveryIn.Profit_centre = item.ProfitCentre;
                            }

                            if (string.IsNullOrWhiteSpace(item.Account) == false)
                            {
                                manualDeliveryIn.Account = item.Account;
                            }


                            if (item.Price.HasValue)
                            {
                                manualDeliveryIn.PriceEach = item.Price.Value;
                            }

                            if (item.Date.HasValue)
                            {
                                manualDeliveryIn.Date = item.Date.Value;
                            }


                            /// Adda
                            manualDeliveryIn.AddRecord();
                            // A successful post is logged as an ACTION that names the article and
                            // the document number assigned by AddRecord.
                            r.Items.Add(new SaveToVismaResultsModelItem("Artnr " + item.ArticleNo + ", #" + manualDeliveryIn.Document_number.ToString(), E.MessageType.ACTION, E.ExcelPadRegistrys.MANINOUT_IN_MANUAL, item.ArticleNo, null));
                        }
                        catch (Exception ex)
                        {
                            // A failing line is recorded as an ERROR with the exception message,
                            // and the loop goes on with the next line.
                            r.Items.Add(new SaveToVismaResultsModelItem(ex.Message, E.MessageType.ERROR, E.ExcelPadRegistrys.EXCEL_PAD_ARTICLES, E.ExcelPadAddUpdateAction.Update, item.ArticleNo));
                        }
                    }
                }
                else
                {
                    using (BELNOLIO.Adk.Models.ManualDeliveryOut manualDeliveryOut = new BELNOLIO.Adk.Models.ManualDeliveryOut())
                    {
                        try
                        {
                            /// Lagervara ut
                            manualDeliveryOut.Article_number = item.ArticleNo;
                            manualDeliveryOut.Quantity = item.Qty;

                            if (string.IsNullOrWhiteSpace(item.Text) == false)
                            {
                                manualDeliveryOut.Text = item.Text;
                            }
                            else
                            {
                                manualDeliveryOut.Text = "Nollställning";
                            }

                            if (string.IsNullOrWhiteSpace(item.Project) == false)
                            {
                                manualDeliveryOut.Project = item.Project;
                            }

                            if (string.IsNullOrWhiteSpace(item.ProfitCentre) == false)
                            {
                                manualDeliveryOut.Profit_centre = item.ProfitCentre;
                            }

                            if (string.IsNullOrWhiteSpace(item.Account) == false)
                            {
                                manualDeliveryOut.Account = item.Account;
                            }


                            if (item.Date.HasValue)
                            {
                                manualDeliveryOut.Date = item.Date.Value;
                            }

                            manualDeliveryOut.AddRecord();
                            // Same result format as the in branch, filed under the manual-out
                            // registry.
                            r.Items.Add(new SaveToVismaResultsModelItem("Artnr " + item.ArticleNo + ", #" + manualDeliveryOut.Document_number.ToString(), E.MessageType.ACTION, E.ExcelPadRegistrys.MANINOUT_OUT_MANUAL, item.ArticleNo, null));
                        }
                        catch (Exception ex)
                        {
                            r.Items.Add(new SaveToVismaResultsModelItem(ex.Message, E.MessageType.ERROR, E.ExcelPadRegistrys.EXCEL_PAD_ARTICLES, E.ExcelPadAddUpdateAction.Update, item.ArticleNo));
                        }
                    }
                }
            }


            // The results hold warnings from the first pass followed by actions and errors from
            // the second.
            return r;
        }

        public void SerializeToXML()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Cache row for one article, filled from an ADK Article or from a row of the SQL query in
        /// LoadFromVisma.
        /// </summary>
        internal class ArticleLM : BelnolioAdkLib.Helpers.IArticleCacheModel
        {
            public string ArticleNo { get; set; }

            public bool IsStockGoods { get; set; }
            public double QtyInStock { get; set; }
            public string Unit { get; set; }

            public void CreateFrom(BELNOLIO.Adk.Models.Article a)
            {
                this.ArticleNo = a.ArticleNumber;
                this.IsStockGoods = a.Stock_goods;
                this.QtyInStock = a.Quantity_in_stock;
                this.Unit = a.Unit_code;
            }

            public void CreateFrom(DataRow item)
            {
                // DBNull values turn into an empty string, false or 0.0. Article numbers are
                // right-trimmed and unit codes are also upper-cased.
                this.ArticleNo = (item["ARTNR"] == DBNull.Value ? string.Empty : item["ARTNR"].ToString()).TrimEnd();
                this.Unit = (item["ENHKOD"] == DBNull.Value ? string.Empty : item["ENHKOD"].ToString()).TrimEnd().ToUpper();
                // A DBNull stock flag counts as not stock goods; any other value goes through
                // Convert.ToBoolean.
                this.IsStockGoods = item["LAGERVARA"] != DBNull.Value && Convert.ToBoolean(item["LAGERVARA"]);
                // A DBNull quantity reads as 0.0, so SaveToVisma skips that article as already at
                // zero.
                this.QtyInStock = item["ILAGER"] == DBNull.Value ? 0.0 : Convert.ToDouble(item["ILAGER"]);
            }
        }

        /// <summary>
        /// One pending delivery line. InAndOutType 0 means out and 1 means in, and it chooses the
        /// ADK model used when posting.
        /// </summary>
        internal class Insandouts
        {
            public string ArticleNo { get; set; }
            public double Qty { get; set; }
            public int InAndOutType { get; set; }

            public string ProfitCentre { get; set; }
            public string Account { get; set; }
            public string Project { get; set; }
            public string Text { get; set; }
            public double? Price { get; set; }

            /// <summary>
            /// Only code in this assembly can set the date, and SaveToVisma always sets it when
            /// building lines.
            /// </summary>
            public DateTime? Date { get; internal set; }
        }
    }
}
