/*
 * Books manual stock deliveries in the business system from the rows of a spreadsheet or delimited
 * text file. LoadFromExcel fills ExcelModel, and LoadFromVisma fills the article cache and the
 * unit, project, profit centre and account lookups; SaveToVisma reads all of them, so both loads
 * must run first. SelectedDate should be set before LoadFromVisma, because it picks the accounts'
 * year and also dates every record. SaveToVisma works in two passes: it validates and normalises
 * each row into an Insandouts item, then writes the items through one ManualDeliveryIn object.
 * Every skipped row, rounding, insert and failure is reported in the returned result model.
 */
using BELNOLIO.Adk.Models;
using BELNOLIOCommonClasses.Logging;
using BelnolioAdkLib.Extensions;
using BelnolioAdkLib.Helpers;
using RegisterVACommon;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models;
using RegisterVAExcelPad.Models.Excel;
using RegisterVAExcelPad.Models.Excel.ExcelItems;
using RegisterVAExcelPad.Models.Excel.ExcelModels;
using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Models.Visma;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Linq;
using RegisterVACommon.E;

namespace RegisterVAExcelPad.Mediators
{
    internal class ManualDeliveryInMediator : IMediator
    {
        /// <summary>
        /// Holds the article fields needed to validate a row: whether the article exists, whether
        /// it is stock goods, and which unit it uses.
        /// </summary>
        internal class ArticleLM : IArticleCacheModel
        {
            public string ArticleNo { get; set; }

            public bool IsStockGoods { get; set; }

            public string Unit { get; set; }

            public void CreateFrom(Article a)
            {
                ArticleNo = a.ArticleNumber;
                IsStockGoods = a.Stock_goods;
                Unit = a.Unit_code;
            }

            /// <summary>
            /// Article numbers are only trimmed, not upper-cased, so the cache lookup in
            /// SaveToVisma must match the sheet value case for case. A DBNull LAGERVARA counts as
            /// not stock goods.
            /// </summary>
            public void CreateFrom(DataRow item)
            {
                ArticleNo = (item["ARTNR"] == DBNull.Value ? string.Empty : item["ARTNR"].ToString()).TrimEnd();
                Unit = (item["ENHKOD"] == DBNull.Value ? string.Empty : item["ENHKOD"].ToString()).TrimEnd().ToUpper();

                IsStockGoods = ((item["LAGERVARA"] != DBNull.Value) && Convert.ToBoolean(item["LAGERVARA"]));
            }
        }
        /// <summary>
        /// Keyed by article number; it stays null until LoadFromVisma runs, and it must be loaded
        /// before SaveToVisma reaches a row with a non-zero quantity.
        /// </summary>
        private Dictionary<string, ArticleLM> cache = null;
        /// <summary>
        /// One validated row waiting to be written; SaveToVisma always sets InAndOutType to 1 and
        /// gives it a non-null Date.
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

            public double? Cargo { get; internal set; }
        }

        /// <summary>
        /// Keyed by upper-cased unit code; supplies the number of decimals allowed for quantities.
        /// </summary>
        public Dictionary<string, UnitLookupModel> Units { get; private set; }

        /// <summary>
        /// Picks the year of the active accounts in LoadFromVisma and becomes the date of each
        /// record; when it is null, the current date is used.
        /// </summary>
        public DateTime? SelectedDate { get; set; }
        public ExcelManInOutFileModel ExcelModel { get; private set; }
        public Dictionary<string, ProjectLookupModel> Projects { get; private set; }
        public Dictionary<string, ProfitCentreLM> ProfitCentres { get; private set; }
        public Dictionary<string, AccountLM> Accounts { get; private set; }

        public virtual void Dispose()
        { }

        /// <summary>
        /// Only loading from a file and saving to the business system are supported; the other
        /// interface members throw NotSupportedException.
        /// </summary>
        public IExcelFileModel GenerateExcelModel()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A path ending in ".txt" (a case-sensitive match) is read as delimited text split on tab
        /// or semicolon; any other path is opened as a workbook. Each call replaces the previous
        /// model.
        /// </summary>
        public void LoadFromExcel(string path)
        {
            ExcelModel = new();

            if (path.EndsWith(".txt"))
            {
                ExcelModel.LoadFromCSV(path, new string[] { "\t", ";" });
            }
            else
            {
                ExcelModel.LoadFromExcel(path, "", true);
            }
        }

        public void LoadFromExcel(string path, string? sheet)
        {
            LoadFromExcel(path);
        }

        public void LoadFromVisma()
        {
            // hämta allt som behöver hämtas
            var r = ArticleHelper<ArticleLM>.GetBySQL(" select artnr, lagervara, ilager, enhkod from art ");
            // Keyed by the article number as returned, so a duplicate number would make
            // ToDictionary throw.
            cache = r.ToDictionary(w => w.ArticleNo);

            using (BELNOLIO.Adk.Models.Unit u = new())
            {
                // Codes are upper-cased so that lookups with upper-cased sheet values match.
                Units = u.GetAll().ToDictionary(w => w.Code.ToUpper());
            }

            using (BELNOLIO.Adk.Models.Project project = new())
            {
                Projects = project.GetAll().ToDictionary(w => w.Code.ToUpper());
            }

            using (BELNOLIO.Adk.Models.ProfitCentre pc = new())
            {
                var personellData = pc.GetAll();
                // Grouping by upper-cased code and keeping the first entry lets codes that differ
                // only by case coexist, without ToDictionary throwing on a duplicate key.
                ProfitCentres = personellData.GroupBy(q => q.Code.ToUpper()).Select(q => q.First()).ToDictionary(w => w.Code.ToUpper());
            }

            // Only accounts active in the year of SelectedDate, or of today, are loaded, so a
            // later row naming any other account is skipped.
            Accounts = AccountHelper<AccountLM>.GetActiveForYear(SelectedDate.GetValueOrDefault(DateTime.Now.Date)).ToDictionary(w => w.AccountNo);
        }

        public void LoadFromVisma(ICondition c)
        {
            throw new NotSupportedException();
        }

        public void SaveToExcel(string path)
        {
            throw new NotSupportedException();
        }

        public void SaveToExcel(string path, ExportTemplate template)
        {
            throw new NotSupportedException();
        }

        public SaveToVismaResultsModel SaveToVisma()
        {
            // LoadFromExcel must have run first.
            if (ExcelModel == null)
            {
                throw new Exception("Ingen modell laddad");
            }


            var result = new SaveToVismaResultsModel();

            // The step count equals the number of sheet rows, including rows that are skipped
            // later.
            LogController.Instance.ProgressEventBegin("Beräknar", ExcelModel.DataItems.Count());

            List<Insandouts> items = new();

            int j = 0;
            foreach (ExcelDataItem d in ExcelModel.DataItems)
            {
                // Progress advances by 20 at rows 0, 20, 40 and so on, so the first step is
                // reported before any row is processed.
                if (j % 20 == 0)
                {
                    LogController.Instance.ProgressEventStep(20);
                }
                j++;

                var qty = d.GetValueAsDouble(ExcelFields.MANINOUT_QUANTITY);
                // Rows with an empty or zero quantity are dropped without any message.
                if (qty != null && qty != 0)
                {
                    var articleNo = d.GetValueAsString(ExcelFields.MANINOUT_ARTICLE_NUMBER);
                    // Checks run in a fixed order: the article exists, it is stock goods, then the
                    // project, profit centre and account when they are given. The first check that
                    // fails adds a warning and skips the row.
                    if (!cache.TryGetValue(articleNo ?? string.Empty, out ArticleLM article))
                    {
                        result.Items.Add(new SaveToVismaResultsModelItem($"Artikel {articleNo} finns inte i Administration",
                            MessageType.WARNING,
                            ExcelPadRegistrys.ARTIKEL,
                            ExcelPadAddUpdateAction.SKIPPED,
                            articleNo));
                        continue;
                    }

                    if (!article.IsStockGoods)
                    {
                        LogController.Instance.ItemError("Artikeln är inte en lagervara");
                        result.Items.Add(new SaveToVismaResultsModelItem($"Artikel {article.ArticleNo} är inte en lagervara",
                            MessageType.WARNING,
                            ExcelPadRegistrys.ARTIKEL,
                           ExcelPadAddUpdateAction.SKIPPED,
                            article.ArticleNo));
                        continue;
                    }

                    // An empty project cell is allowed; a project that is given must match an
                    // upper-cased project code.
                    var projekt = (d.GetValueAsString(ExcelFields.MANINOUT_PROJECT) ?? string.Empty).ToUpper();
                    if (!string.IsNullOrWhiteSpace(projekt))
                    {
                        if (!Projects.ContainsKey(projekt))
                        {
                            LogController.Instance.ItemError("Projektet saknas");
                            result.Items.Add(new SaveToVismaResultsModelItem($"Projekt {projekt} saknas",
                                MessageType.WARNING,
                                ExcelPadRegistrys.ARTIKEL,
                                ExcelPadAddUpdateAction.SKIPPED,
                                article.ArticleNo));
                            continue;
                        }
                    }

                    var resenh = (d.GetValueAsString(ExcelFields.MANINOUT_PROFITCENTRE) ?? string.Empty).ToUpper();
                    if (!string.IsNullOrWhiteSpace(resenh))
                    {
                        if (!ProfitCentres.ContainsKey(resenh))
                        {
                            LogController.Instance.ItemError("Resultenhet saknas");
                            result.Items.Add(new SaveToVismaResultsModelItem($"Resultatenehet {resenh} saknas",
                                MessageType.WARNING,
                                ExcelPadRegistrys.ARTIKEL,
                                ExcelPadAddUpdateAction.SKIPPED,
                                article.ArticleNo));
                            continue;
                        }
                    }

                    var acc = (d.GetValueAsString(ExcelFields.MANINOUT_ACCOUNT) ?? string.Empty).ToUpper();
                    if (!string.IsNullOrWhiteSpace(acc))
                    {
                        if (!Accounts.ContainsKey(acc))
                        {
                            LogController.Instance.ItemError("Konto saknas");
                            result.Items.Add(new SaveToVismaResultsModelItem($"Angivet konto {acc} finns inte eller är inte aktivt",
                                MessageType.WARNING,
                                ExcelPadRegistrys.ARTIKEL,
                                ExcelPadAddUpdateAction.SKIPPED,
                                article.ArticleNo));
                            continue;
                        }
                    }

                    // The sign is dropped, so a quantity of -3 and a quantity of 3 both book a
                    // delivery of 3.
                    double qtyAbs = Math.Abs(qty ?? 0);

                    // If the article's unit is not found in Units, the quantity is neither checked
                    // nor rounded.
                    var unit = (article.Unit ?? string.Empty).ToUpper();

                    // Units are looked up by the upper-cased article unit, as they are keyed.
                    if (Units.TryGetValue(unit, out UnitLookupModel u))
                    {
                        var maxDecimals = u.Decimals;
                        // Byte 2 of the decimal's flags word is its scale, the number of digits
                        // after the point. For example, 2.5 has scale 1; with a unit allowing 0
                        // decimals, Math.Round turns it into 2, because midpoint values round to
                        // even.
                        var decimals = (System.BitConverter.GetBytes(decimal.GetBits((decimal)qtyAbs)[3])[2]);
                        if (decimals > maxDecimals)
                        {
                            qtyAbs = Math.Round(qtyAbs, maxDecimals);
                            result.Items.Add(new SaveToVismaResultsModelItem($"Antal decimaler för långt för antal för enhet, var {decimals} max {maxDecimals}. Avrundar",
                                MessageType.WARNING,
                                ExcelPadRegistrys.BACKFLUSH,
                                article.ArticleNo));
                        }
                    }

                    double? price = d.GetValueAsDouble(ExcelFields.MANINOUT_PRICE);
                    if (price != null)
                    {
                        var priceValue = (double)price;
                        // Four decimals are allowed when the Price4Decimals setting is true,
                        // otherwise two, including when the setting is unset. For example, 1.23456
                        // has scale 5 and becomes 1.23 when two are allowed.
                        var maxDecimals = (VismaSettings.Instance.Price4Decimals ?? false) ? 4 : 2;
                        var decimals = (System.BitConverter.GetBytes(decimal.GetBits((decimal)priceValue)[3])[2]);
                        if (decimals > maxDecimals)
                        {
                            priceValue = Math.Round(priceValue, maxDecimals);
                            result.Items.Add(new SaveToVismaResultsModelItem($"Antal decimaler för långt för pris, var {decimals} max {maxDecimals}. Avrundar",
                                MessageType.WARNING,
                                ExcelPadRegistrys.ENUM_KIGGVARDENAO,
                                article.ArticleNo));
                        }
                        price = priceValue;

                    }

                    // Cargo gets the same decimal limit and rounding as the price.
                    double? cargo = d.GetValueAsDouble(ExcelFields.MANINOUT_CARGO);
                    if (cargo != null)
                    {
                        var priceValue = (double)cargo;
                        var maxDecimals = (VismaSettings.Instance.Price4Decimals ?? false) ? 4 : 2;
                        var decimals = (System.BitConverter.GetBytes(decimal.GetBits((decimal)priceValue)[3])[2]);
                        if (decimals > maxDecimals)
                        {
                            priceValue = Math.Round(priceValue, maxDecimals);
                            result.Items.Add(new SaveToVismaResultsModelItem($"Antal decimaler för långt för pris, var {decimals} max {maxDecimals}. Avrundar",
                                MessageType.WARNING,
                                ExcelPadRegistrys.ENUM_KIGGVARDENAO,
                                article.ArticleNo));
                        }
                        cargo = priceValue;

                    }

                    // Project and ProfitCentre are read again from the cell as written, while
                    // Account is the upper-cased value checked above.
                    items.Add(new Insandouts()
                    {
                        ArticleNo = article.ArticleNo,
                        Project = d.GetValueAsString(ExcelFields.MANINOUT_PROJECT),
                        ProfitCentre = d.GetValueAsString(ExcelFields.MANINOUT_PROFITCENTRE),
                        InAndOutType = 1,
                        Date = SelectedDate ?? DateTime.Today,
                        Qty = qtyAbs,
                        Price = price,
                        Cargo = cargo,
                        Account = acc,
                        Text = d.GetValueAsString(ExcelFields.MANINOUT_TEXT),
                    });

                }
            }


            int i = 0;
            // Items holds only rows that passed every check, so this count can be lower than the
            // first pass's.
            LogController.Instance.ProgressEventBegin("Nollställer", items.Count());
            using (BELNOLIO.Adk.Models.ManualDeliveryIn m = new())
            {
                // Records are written in article number order, not in sheet order.
                foreach (var r in items.OrderBy(w => w.ArticleNo))
                {
                    if (i % 20 == 0)
                    {
                        LogController.Instance.ProgressEventStep(20);
                    }
                    i++;

                    // Each record starts from ResetStruct. Optional fields are set only when they
                    // have a value, and the text falls back to a fixed default when blank.
                    m.ResetStruct();
                    try
                    {
                        m.Article_number = r.ArticleNo;
                        m.Quantity = r.Qty;
                        if (!string.IsNullOrWhiteSpace(r.Text))
                        {
                            m.Text = r.Text;
                        }
                        else
                        {
                            m.Text = "Nollställning";
                        }
                        if (!string.IsNullOrWhiteSpace(r.Project))
                        {
                            m.Project = r.Project;
                        }
                        if (!string.IsNullOrWhiteSpace(r.ProfitCentre))
                        {
                            m.Profit_centre = r.ProfitCentre;
                        }
                        if (!string.IsNullOrWhiteSpace(r.Account))
                        {
                            m.Account = r.Account;
                        }
                        if (r.Price != null)
                        {
                            m.PriceEach = r.Price.Value;
                        }
                        if (r.Date != null)
                        {
                            m.Date = r.Date.Value;
                        }
                        if (r.Cargo != null)
                        {
                            m.Cargo_each = r.Cargo.Value;
                        }
                        // Document_number is read after AddRecord so the success message can
                        // include it.
                        m.AddRecord();
                        var mes = $"{m.Document_number}, {m.Quantity}, {m.Date.ToString()}";
                        result.Items.Add(new SaveToVismaResultsModelItem(mes,
                            MessageType.ACTION,
                            ExcelPadRegistrys.MANINOUT_IN_MANUAL,
                            ExcelPadAddUpdateAction.INSERTED,
                            r.ArticleNo));
                    }
                    catch (Exception e)
                    {
                        // A failure on one record is reported as an error for that article, and
                        // the loop goes on with the next record.
                        result.Items.Add(new SaveToVismaResultsModelItem(e.Message,
                            MessageType.ERROR,
                            ExcelPadRegistrys.ARTIKEL,
                            ExcelPadAddUpdateAction.SKIPPED,
                            r.ArticleNo));
                    }
                }
            }
            // On an empty sheet the result has no items and no record is written.
            return result;
        }

        public void SerializeToXML()
        {
            throw new NotSupportedException();
        }
    }
}
