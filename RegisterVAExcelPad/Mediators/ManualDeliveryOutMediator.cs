/*
 * Posts manual stock withdrawals to the Visma administration from rows of a spreadsheet or
 * delimited text file. LoadFromExcel fills ExcelModel, and LoadFromVisma fills lookups for
 * articles, units, projects, profit centres and the accounts active in the chosen date's year;
 * SaveToVisma reads all of them. Each row with a nonzero quantity is checked against these
 * lookups, rows that fail are skipped with a warning, and quantities are rounded to the unit's
 * decimals. The rows that are kept are then posted, sorted by article number, through one reused
 * delivery-out record, and every outcome is added to the returned results model.
 */
using BelnolioAdkLib.Extensions;
using BelnolioAdkLib.Helpers;
using BELNOLIOCommonClasses.Logging;
using OfficeOpenXml;
using RegisterVACommon;
using RegisterVAExcelPad.Models.Excel.ExcelItems;
using RegisterVAExcelPad.Models.Excel.ExcelModels;
using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Models.Visma;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace RegisterVAExcelPad.Mediators
{
    internal class ManualDeliveryOutMediator : Interfaces.IMediator
    {
        public Dictionary<string, BelnolioAdkLib.Extensions.UnitLookupModel> Units { get; private set; }
        /// <summary>
        /// Sets the year used to choose active accounts in LoadFromVisma and the date on every
        /// posted line, so it should be set before LoadFromVisma; null means today.
        /// </summary>
        public DateTime? SelectedDate { get; set; }
        /// <summary>
        /// Null until LoadFromExcel runs; SaveToVisma throws without it.
        /// </summary>
        public ExcelManInOutFileModel ExcelModel { get; private set; }
        public Dictionary<string, ProjectLookupModel> Projects { get; private set; }
        public Dictionary<string, ProfitCentreLM> ProfitCentres { get; private set; }
        public Dictionary<string, AccountLM> Accounts { get; private set; }
        /// <summary>
        /// Null until LoadFromVisma fills it, keyed by trimmed article number.
        /// </summary>
        private Dictionary<string, ArticleLM> cache = null;

        public virtual void Dispose()
        {
            
        }

        public Interfaces.IExcelFileModel GenerateExcelModel()
        {
            throw new NotImplementedException();
        }

        public void LoadFromExcel(string path)
        {
            this.ExcelModel = new ExcelManInOutFileModel();
            // A .txt file is delimited text, as for the delivery in.
            if (path.EndsWith(".txt"))
                this.ExcelModel.LoadFromCSV(path, new string[] { "\t", ";" });
            else
                this.ExcelModel.LoadFromExcel(path, "", false);
        }

        public void LoadFromExcel(string path, string sheet)
        {
            // The sheet name is not used; the file is loaded exactly as in the one-argument form.
            LoadFromExcel(path);
        }

        public void LoadFromVisma()
        {
            List<ArticleLM> allArticles = ArticleHelper<ArticleLM>.GetBySQL(" select artnr, lagervara, ilager, enhkod from art ");
            cache = allArticles.ToDictionary(w => w.ArticleNo);

            using (BELNOLIO.Adk.Models.Unit c = new BELNOLIO.Adk.Models.Unit())
            {
                /// Hämtar alla enheter och skapar en dictionary med dem
                this.Units = c.GetAll().ToDictionary(w => w.Code.ToUpper());
            }

            using (BELNOLIO.Adk.Models.Project m = new BELNOLIO.Adk.Models.Project())
            {
                // Project codes are keyed upper-cased; codes that differ only in case would make
                // ToDictionary throw.
                this.Projects = m.GetAll().ToDictionary(w => w.Code.ToUpper());
            }

            using (BELNOLIO.Adk.Models.ProfitCentre pc = new BELNOLIO.Adk.Models.ProfitCentre())
            {
                // Grouping on the upper-cased code keeps the first of any profit centres that
                // differ only in case, so ToDictionary gets no duplicate key.
                this.ProfitCentres = pc.GetAll()
                    .GroupBy(q => q.Code.ToUpper())
                    .Select(q => q.First())
                    .ToDictionary(w => w.Code.ToUpper());
            }

            // Accounts are keyed by AccountNo as returned, and SaveToVisma looks them up with an
            // upper-cased string.
            this.Accounts = AccountHelper<AccountLM>.GetActiveForYear(this.SelectedDate ?? DateTime.Now.Date).ToDictionary(w => w.AccountNo);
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
            if (this.ExcelModel == null)
            {
                // LoadFromExcel must have run; LoadFromVisma is also needed, since cache and the
                // lookups are dereferenced below.
                throw new Exception("Ingen modell laddad");
            }

            SaveToVismaResultsModel r = new SaveToVismaResultsModel();

            // The progress total counts every data row, including rows skipped later for zero
            // quantity.
            LogController.Instance.ProgressEventBegin("Beräknar", this.ExcelModel.DataItems.Count());
            List<Insandouts> newLines = new List<Insandouts>();
            int i = 0;
            foreach (ExcelDataItem item in this.ExcelModel.DataItems)
            {
                if (i % 20 == 0)
                {
                    LogController.Instance.ProgressEventStep(20);
                }
                i++;

                double? qty = item.GetValueAsDouble(E.ExcelFields.MANINOUT_QUANTITY);
                // A missing or zero quantity skips the row with no message; only nonzero rows are
                // checked and posted.
                if ((qty ?? 0.0) != 0)
                {
                    string artNr = item.GetValueAsString(E.ExcelFields.MANINOUT_ARTICLE_NUMBER);
                    ArticleLM ma = null;
                    // A null article number is looked up as an empty key and gets the not-found
                    // warning.
                    if (cache.TryGetValue(artNr ?? string.Empty, out ma) == false)
                    {
                        r.Items.Add(new SaveToVismaResultsModelItem("Artikel " + artNr + " finns inte i Administration", E.MessageType.WARNING, E.ExcelPadRegistrys.EXCEL_PAD_ARTICLES, E.ExcelPadAddUpdateAction.Update, artNr));
                        continue;
                    }
                    else if (ma.IsStockGoods == false)
                    {
                        LogController.Instance.ItemError("Artikeln är inte en lagervara");
                        r.Items.Add(new SaveToVismaResultsModelItem("Artikel " + ma.ArticleNo + " är inte en lagervara", E.MessageType.WARNING, E.ExcelPadRegistrys.EXCEL_PAD_ARTICLES, E.ExcelPadAddUpdateAction.Update, ma.ArticleNo));
                        continue;
                    }


                    /// Kolla att projektet finns, annars varna
                    string proj = (item.GetValueAsString(E.ExcelFields.MANINOUT_PROJECT) ?? string.Empty).ToUpper();
                    // The project, profit centre and account fields are optional: blank values
                    // pass, and a filled value must exist in its lookup or the row is skipped with
                    // a warning.
                    if (string.IsNullOrWhiteSpace(proj) == false && this.Projects.ContainsKey(proj) == false)
                    {
                        LogController.Instance.ItemError("Projektet saknas är inte en lagervara");
                        r.Items.Add(new SaveToVismaResultsModelItem("Projekt " + proj + " saknas", E.MessageType.WARNING, E.ExcelPadRegistrys.EXCEL_PAD_ARTICLES, E.ExcelPadAddUpdateAction.Update, ma.ArticleNo));                        
                        continue;
                    }

                    string pc = (item.GetValueAsString(E.ExcelFields.MANINOUT_PROFITCENTRE) ?? string.Empty).ToUpper();
                    if (string.IsNullOrWhiteSpace(pc) == false && this.ProfitCentres.ContainsKey(pc) == false)
                    {
                        LogController.Instance.ItemError("Resultatenhet saknas");
                        r.Items.Add(new SaveToVismaResultsModelItem("Resultatenehet " + pc + " saknas", E.MessageType.WARNING, E.ExcelPadRegistrys.EXCEL_PAD_ARTICLES, E.ExcelPadAddUpdateAction.Update, ma.ArticleNo));                        
                        continue;
                    }

                    string acc = (item.GetValueAsString(E.ExcelFields.MANINOUT_ACCOUNT) ?? string.Empty).ToUpper();
                    if (string.IsNullOrWhiteSpace(acc) == false && this.Accounts.ContainsKey(acc) == false)
                    {
                        LogController.Instance.ItemError("Konto saknas");
                        r.Items.Add(new SaveToVismaResultsModelItem("Angivet konto " + acc + " finns inte eller är inte aktivt", E.MessageType.WARNING, E.ExcelPadRegistrys.EXCEL_PAD_ARTICLES, E.ExcelPadAddUpdateAction.Update, ma.ArticleNo));                        
                        continue;
                    }                    


                    /// Stocky artikel. Ta reda på antal decimaler på enhet
                    double qtyToRecord = Math.Abs(qty ?? 0.0);
                    string unitCode = (ma.Unit ?? string.Empty).ToUpper();
                    BelnolioAdkLib.Extensions.UnitLookupModel uom;
                    // Units are keyed and looked up upper-cased. A unit that is not found skips
                    // the decimal check, and the quantity is kept unrounded.
                    if (this.Units.TryGetValue(unitCode, out uom))
                    {
                        /// Kolla antal decimaler i svaret och jämför med antal decimalers på enhetten.
                        int maxDecimals = uom.Decimals;
                        // The scale of the decimal form gives the number of decimals; for example
                        // 2.5 has scale 1.
                        int d = BitConverter.GetBytes(decimal.GetBits((decimal)(qtyToRecord))[3])[2];
                        if (d > maxDecimals)
                        {
                            // With maxDecimals 0, a quantity of 2.5 has scale 1, exceeds the
                            // limit, and is rounded by Math.Round, with a warning added.
                            qtyToRecord = Math.Round(qtyToRecord, maxDecimals);
                            r.Items.Add(new SaveToVismaResultsModelItem(string.Format("Antal decimaler för långt för antal för enhet, var {0} max {1}. Avrundar", d, maxDecimals), E.MessageType.WARNING, E.ExcelPadRegistrys.EXCEL_PAD_STOCK, ma.ArticleNo, null));
                        }
                    }

                    

                    /// Ut
                    newLines.Add(new Insandouts()
                    {
                        ArticleNo = ma.ArticleNo,
                        Project = item.GetValueAsString(E.ExcelFields.MANINOUT_PROJECT),
                        ProfitCentre = item.GetValueAsString(E.ExcelFields.MANINOUT_PROFITCENTRE),
                        InAndOutType = 0,
                        Date = this.SelectedDate ?? DateTime.Today,
                        Qty = qtyToRecord,
                        Price = null,
                        Account = acc,
                        Text = item.GetValueAsString(E.ExcelFields.MANINOUT_TEXT),
                    });

                }
            }


            i = 0;
            // Progress for posting counts only the rows that passed every check.
            LogController.Instance.ProgressEventBegin("Nollställer", newLines.Count());
            // One delivery-out instance serves all rows and is disposed once after the loop.
            using (BELNOLIO.Adk.Models.ManualDeliveryOut manualDeliveryOut = new BELNOLIO.Adk.Models.ManualDeliveryOut())
            {
                foreach (Insandouts item in newLines.OrderBy(w => w.ArticleNo))
                {
                    // Called at the start of each row because the instance is reused, so fields
                    // set for the previous row do not carry into this one.
                    manualDeliveryOut.ResetStruct();

                    if (i % 20 == 0)
                    {
                        LogController.Instance.ProgressEventStep(20);
                    }
                    i++;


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
                            // Blank text falls back to "Nollställning".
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

                        // Each row is posted as its own record; a failure is caught below, so the
                        // remaining rows are still attempted.
                        manualDeliveryOut.AddRecord();

                        // The result text reads document number, quantity and date back from the
                        // record after AddRecord.
                        string s = string.Format("{0}, {1}, {2}",
                                manualDeliveryOut.Document_number,
                                manualDeliveryOut.Quantity,
                                manualDeliveryOut.Date.ToString()
                            );

                        r.Items.Add(new SaveToVismaResultsModelItem(s, E.MessageType.ACTION,
                            E.ExcelPadRegistrys.MANINOUT_OUT_MANUAL,
                            E.ExcelPadAddUpdateAction.Add,
                            item.ArticleNo));
                    }
                    catch (Exception ex)
                    {
                        // The exception message is recorded as an ERROR for this article, and the
                        // loop continues.
                        r.Items.Add(new SaveToVismaResultsModelItem(ex.Message, E.MessageType.ERROR, E.ExcelPadRegistrys.EXCEL_PAD_ARTICLES, E.ExcelPadAddUpdateAction.Update, item.ArticleNo));
                    }
                }
            }



            // The results list the warnings from the checking pass followed by one action or error
            // per posted row.
            return r;
        }

        public void SerializeToXML()
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Cache row for one article; unlike the clearing variant, it holds no stock quantity
        /// because the quantity comes from the sheet.
        /// </summary>
        internal class ArticleLM : BelnolioAdkLib.Helpers.IArticleCacheModel
        {
            public string ArticleNo { get; set; }

            public bool IsStockGoods { get; set; }
        
            public string Unit { get; set; }

            public void CreateFrom(BELNOLIO.Adk.Models.Article a)
            {
                this.ArticleNo = a.ArticleNumber;
                this.IsStockGoods = a.Stock_goods;
                this.Unit = a.Unit_code;
            }

            public void CreateFrom(DataRow item)
            {
                // DBNull values become an empty string or false; the article number is
                // right-trimmed and the unit code is also upper-cased.
                this.ArticleNo = (item["ARTNR"] == DBNull.Value ? string.Empty : item["ARTNR"].ToString()).TrimEnd();
                this.Unit = (item["ENHKOD"] == DBNull.Value ? string.Empty : item["ENHKOD"].ToString()).TrimEnd().ToUpper();
                this.IsStockGoods = item["LAGERVARA"] != DBNull.Value && Convert.ToBoolean(item["LAGERVARA"]);
            }
        }

        /// <summary>
        /// One pending withdrawal. Every line built here has InAndOutType 0 and no price.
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

            public DateTime? Date { get; internal set; }
        }

    }
}
