/*
 * Loads article records from the company database into ArticleModel objects and writes them back
 * through the Adk Article record. Reading works in two layers: LoadBySQLAndCondition pulls a wide
 * set of columns with one OleDb query, and LoadMany then uses the Article cursor to add fields to
 * each article, either by scanning the whole register or by looking up each key.
 * FindSearchStrategy times both approaches to choose between them when the setting leaves it open,
 * and LoadAllByCondition decides which of the loaders run. All loaders append to the shared
 * Articles list. Save copies model properties onto an Article record field by field and only
 * updates or adds a record when something was set. A lazily built static instance holds every
 * article plus a lookup keyed by upper-cased article number.
 */
using BELNOLIO.Adk;
using BELNOLIO.Adk.Models;
using BELNOLIO.Helpers.ODBC;
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models.Results;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RegisterVACommon.E;
using OleDb = System.Data.OleDb;

namespace RegisterVAExcelPad.Models.Visma
{
    /// <summary>
    /// Unlike Save, the SaveMany, SaveSingle, LoadSingle and LoadAllChildren members of IVisma only
    /// throw NotImplementedException here, so callers have to go through the load methods and Save
    /// or SaveAll.
    /// </summary>
    public class ArticlesModel : IVisma
    {
        /// <summary>
        /// Backing field for Instance. It stays null until the first Instance access, and either
        /// Dispose method sets it back to null, so the next access reloads everything from the
        /// database.
        /// </summary>
        static ArticlesModel instance;

        /// <summary>
        /// Save counts progress in chunks of this size, stepping the progress bar once per 50
        /// articles instead of once per article.
        /// </summary>
        public const int ProgressStepSize = 50;

        /// <summary>
        /// This list is only ever appended to. Repeated loads on the same object add rows again,
        /// and LoadMany merges its data into entries that already exist here by article number.
        /// </summary>
        public List<ArticleModel> Articles;

        public static ArticlesModel Instance
        {
            get
            {
                // The first access runs an unfiltered SQL load, because an empty condition means
                // no where clause, and then builds Cache. Later accesses return the same object
                // without touching the database.
                if (instance == null)
                {
                    instance = new ArticlesModel();
                    instance.LoadBySQLAndCondition("");
                    // Numbers are upper-cased before grouping, so "a1" and "A1" fall into the key
                    // "A1" and only the first article loaded under it is kept. Empty and
                    // whitespace-only numbers are dropped. Lookups in Cache must therefore use an
                    // upper-cased number.
                    instance.Cache = instance.Articles
                        .GroupBy(x => x.Number.ToUpper())
                        .Where(x => !String.IsNullOrEmpty(x.Key))
                        .Where(x => !String.IsNullOrWhiteSpace(x.Key))
                        .ToDictionary(x => x.Key?.ToUpper(), x => x.FirstOrDefault());
                }
                return instance;
            }
        }

        /// <summary>
        /// Filled only by Instance. An ArticlesModel created with new leaves this null.
        /// </summary>
        public Dictionary<string, ArticleModel> Cache { get; private set; }

        public ArticlesModel()
        {
            Articles = new List<ArticleModel>();
        }

        /// <summary>
        /// Walks the whole Article register in ADK_SORT_BY_KEY2 order and appends one ArticleModel
        /// per record. A failure is logged and rethrown, and any articles already added stay in the
        /// list.
        /// </summary>
        public void LoadAllBySQL()
        {
            try
            {
                using (var a = new Article())
                {
                    a.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.ADK_SORT_BY_KEY2;
                    // AdkNavFirst and AdkNavNext return false when there is no record, so an empty
                    // register ends the loop at once.
                    bool more = a.AdkNavFirst();
                    while (more)
                    {
                        var art = ArticleModel.CreateFrom(a);
                        Articles.Add(art);
                        more = a.AdkNavNext();
                    }
                }
                LogController.Instance.ItemDebug("Done loading articles");
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemDebug($"Unable to load articles", ex);
                throw;
            }
        }

        public void LoadAllChildren()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Completes or adds the articles named in keys using data read through the Article record.
        /// Articles already in the list get extra fields through AddFrom, and unknown ones are
        /// created and appended. The progress bar is started before any work and stopped in
        /// finally, whichever strategy runs or fails.
        /// </summary>
        public void LoadMany(string[] keys)
        {
            try
            {
                // A lookup of existing articles by exact number, which is case-sensitive, unlike
                // Cache. When the list holds duplicates, the first occurrence is the one that
                // receives the merged fields.
                var d = Articles.GroupBy(x => x.Number)
                        .ToDictionary(
                            x => x.FirstOrDefault().Number,
                            x => x.FirstOrDefault());

                // Membership test for the scan strategy. Duplicate keys collapse here, but the
                // find strategy still loops over the raw array.
                var hashedKeys = new HashSet<string>(keys);

                LogController.Instance.ProgressEventBegin(keys.Length); 
                if (keys == null || keys.Length == 0)
                    return;

                // A stored setting other than NotSpecified is cast straight to the enum. Only
                // NotSpecified triggers the timing probe in FindSearchStrategy.
                var strategy = ArticleSearchStrategies.NotSpecified;
                if (Globals.Instance.Settings.ArticlesSearchStrategy == (int) ArticleSearchStrategies.NotSpecified)
                {
                    strategy = FindSearchStrategy(keys);
                }
                else
                {
                    strategy = (ArticleSearchStrategies)Globals.Instance.Settings.ArticlesSearchStrategy;
                }

                if (strategy == ArticleSearchStrategies.UsingNext)
                {
                    LogController.Instance.ItemInfo("Använder strategi next");
                    // Följande är en metod som ska vara effektiv när det gäller att ladda många artiklar med många fält
                    // Nackdel - om väldigt få artiklar ska laddas är det effektivare att använda den andra metoden
                    try
                    {
                        // Scan strategy: reads every record in key order and handles only those
                        // whose ArticleNumber is in hashedKeys. The whole register is always read,
                        // however few keys were asked for.
                        using (var a = new Article())
                        {
                            a.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.ADK_SORT_BY_KEY2;
                            bool more = a.AdkNavFirst();
                            while (more)
                            {
                                // Records outside the requested set move the cursor on without
                                // stepping progress, so progress advances once per matched
                                // article.
                                if (!hashedKeys.Contains(a.ArticleNumber))
                                {
                                    more = a.AdkNavNext();
                                    continue;
                                }

                                ArticleModel art;

                                // The record's own ArticleNumber is the lookup key, so the match
                                // depends on the database value being spelled exactly like the
                                // model's Number.
                                if (d.TryGetValue(a.ArticleNumber, out art))
                                {
                                    // Lägg till komplettering av artikel
                                    art.AddFrom(a);
                                }
                                else
                                {
                                    var am = ArticleModel.CreateFrom(a);
                                    Articles.Add(am);

                                    // The guard keeps Add from throwing if CreateFrom produces a
                                    // number that is already in the lookup.
                                    if (!d.ContainsKey(am.Number))
                                        d.Add(am.Number, am);
                                }
                                more = a.AdkNavNext();
                                LogController.Instance.ProgressEventStep(1);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemDebug($"Unable to load articles", ex);
                        throw;
                    }
                }
                else
                {
                    // Följande är en metod som ska vara mera snabb om många av artiklarna ska hämtas, men mindre snabb om få artiklar ska hämtas
                    LogController.Instance.ItemInfo("Använder strategi find");
                    // Find strategy: one keyed lookup per requested number. Keys with no matching
                    // record are skipped without a message.
                    using (var a = new Article())
                    {
                        a.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.ADK_SORT_BY_KEY2;
                        try
                        {
                            foreach (var k in keys)
                            {
                                // Clears the record buffer before each lookup, so no field values
                                // from the previous key carry over into the search.
                                a.ResetStruct();
                                if (a.MatchOnKeyField(k))
                                {
                                    ArticleModel art;

                                    // Here the requested key itself is used for the lookup, so a
                                    // key that differs in case from the stored Number creates a
                                    // new ArticleModel instead of completing the existing one.
                                    if (d.TryGetValue(k, out art))
                                    {
                                        // Lägg till komplettering av artikel
                                        art.AddFrom(a);
                                    }
                                    else
                                    {
                                        var am = ArticleModel.CreateFrom(a);
                                        Articles.Add(am);

                                        if (!d.ContainsKey(am.Number))
                                            d.Add(am.Number, am);
                                    }

                                }
                            }
                            // This step runs once, after all keys are done, rather than once per
                            // key.
                            LogController.Instance.ProgressEventStep(1);
                        }
                        catch (Exception ex)
                        {
                            LogController.Instance.ItemDebug($"Unable to load articles", ex);
                            throw;
                        }
                    }
                }
                LogController.Instance.ItemDebug("Done loading articles");
            }
            catch(Exception e)
            {
                // The outer handler logs at error level and rethrows. The finally block below
                // still stops the progress bar.
                LogController.Instance.ItemError("Kunde ladda artiklar att exportera", e);
                throw;
            }
            finally
            {
                LogController.Instance.ProgressEventStop();

            }
        }

        /// <summary>
        /// Chooses between scanning and keyed lookup for the given keys. It returns UsingNext when
        /// the register is smaller than the ThresholdStrategy setting, otherwise it times ten
        /// cursor steps against ten lookups.
        /// </summary>
        private ArticleSearchStrategies FindSearchStrategy(string[] keys)
        {
            try
            {
                // Testa hur tid det tar att läsa en artikel
                var firstSpeed = long.MaxValue;
                var findSpeed = long.MaxValue;

                // Counts rows with SQL before touching the cursor, so small registers skip the
                // timing altogether.
                int noOfArticles = GetTotArticles();

                if (noOfArticles < RegisterVACommon.Properties.Settings.Default.ThresholdStrategy)
                    return ArticleSearchStrategies.UsingNext;

                System.Diagnostics.Stopwatch fi = new System.Diagnostics.Stopwatch();

                using (var a = new Article())
                {
                    a.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.ADK_SORT_BY_KEY2;
                    a.AdkNavFirst();
                    // The timer starts after AdkNavFirst, so only the ten AdkNavNext calls are
                    // measured. firstSpeed becomes the average in ticks per step.
                    fi.Start();
                    for (int i = 0; i < 10; i++)
                    {
                        a.AdkNavNext();
                    }
                    fi.Stop();
                    firstSpeed = fi.Elapsed.Ticks / 10;

                    // Times lookups of the first ten requested keys and averages them into
                    // findSpeed. Any exception thrown while probing, including one from indexing
                    // past the end of keys when fewer than ten are given, goes to the catch below.
                    fi.Restart();
                    for (int i = 0; i < 10; i++)
                    {
                        a.MatchOnKeyField(keys[i]);
                    }
                    fi.Stop();
                    findSpeed = fi.Elapsed.Ticks / 10;

                }

                // Beräkna tröskelvärde
                decimal threshold = (decimal)Math.Min(noOfArticles, firstSpeed * noOfArticles / findSpeed);

                // The threshold is the number of lookups that cost as much as a full scan, capped
                // at the register size. For example, with 10000 articles, 200 ticks per step and
                // 1000 ticks per lookup, 200 * 10000 / 1000 gives 2000, so 500 keys use find and
                // 5000 keys use next.
                LogController.Instance.ItemInfo($"Lägsta tröskelvärde för find är {threshold} artiklar. " + $" I detta urval finns {keys.Length} artiklar");
                if (keys.Length < threshold)
                    return ArticleSearchStrategies.UsingFind;
                else
                    return ArticleSearchStrategies.UsingNext;
            }
            catch(Exception ex)
            {
                // Any failure while probing falls back to UsingFind, which does not depend on the
                // timings.
                LogController.Instance.ItemDebug("Kunde inte gissa strategi, faller tillbaka på standard", ex);
                return ArticleSearchStrategies.UsingFind;
            }
        }

        /// <summary>
        /// Row count of the art table, read through the shared SQL helper. The cast unboxes the
        /// scalar, so it requires the provider to return an Int32.
        /// </summary>
        private int GetTotArticles()
        {
            using (ODBCHelper sqlHelper = AdkUtils.GetSQLHelper(true))
            {
                using (OleDb.OleDbCommand cmd = new OleDb.OleDbCommand("select count(*) from art", sqlHelper.Connection))
                {
                    return (int)cmd.ExecuteScalar();
                }
            }
        }

        public void LoadSingle(string key)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes back every article in the list, in list order, through the static Save.
        /// </summary>
        public SaveToVismaResultsModelItem[] SaveAll()
        {
            return Save(Articles.ToArray());
        }

        /// <summary>
        /// Upserts each article by number and collects result items. Search failures and update or
        /// add failures each add an item and move on to the next article. Any other exception is
        /// logged and rethrown, and finally always stops the progress bar.
        /// </summary>
        public static SaveToVismaResultsModelItem[] Save(ArticleModel[] articles)
        {
            List<SaveToVismaResultsModelItem> messages = new List<SaveToVismaResultsModelItem>();

            try
            {
                // Get visma fieldinfo
                SetReflectionHelper hshReflection = new SetReflectionHelper(typeof(ArticleModel), typeof(Article));

                // One Article record is reused for every article. Each iteration either fills it
                // through MatchOnKeyField or clears it with ResetStruct.
                using (var v = new Article())
                {
                    int i = 0;
                    LogController.Instance.ProgressEventBegin(articles.Count());
                    foreach (var a in articles)
                    {
                        // The step fires before i is incremented, at i = 0, 50, 100 and so on,
                        // each time reporting 50. For 120 articles that gives three steps, a total
                        // of 150.
                        if (i % ProgressStepSize == 0)
                            LogController.Instance.ProgressEventStep(ProgressStepSize);
                        i++;

                        // insert holds whether MatchOnKeyField found an existing record. True
                        // leads to UpdateRecord, false to ResetStruct and AddRecord.
                        bool insert = false;
                        bool something_fields_changed = false;

                        try
                        {

                            // A lookup that throws records an ACTION-type message with
                            // SearchArticleNumber, and the article is skipped without being
                            // written.
                            insert = v.MatchOnKeyField(a.Number);
                        }
                        catch(Exception ex)
                        {
                            messages.Add(new SaveToVismaResultsModelItem(
                                "Söker Artikelnr " + a.Number + ", fel: " + ex.Message,
                                E.MessageType.ACTION,
                                ExcelPadRegistrys.Articles,
                                ExcelPadAddUpdateAction.SearchArticleNumber,
                                a.Number));

                            LogController.Instance.ItemDebug("Kunde inte söka artikeldata i Visma för artikel " + a.Number, ex);
                            continue;
                        }
                        // For a new record, the buffer is cleared and the number set, and the
                        // record is marked as changed so that AddRecord runs even if no other
                        // field differs.
                        if (!insert)
                        {
                            something_fields_changed = true;
                            v.ResetStruct();
                            hshReflection.SetValue(a, v, "Number", messages, "");
                        }




                        // Lista de fält som ska sättas


                        something_fields_changed |= hshReflection.SetValue(a, v, "Accounting_code", messages, "");  // art.kontkod AS Accounting_code, 
                        // Each SetValue copies the named ArticleModel property onto the Article
                        // record and returns a bool that is OR-ed into something_fields_changed.
                        // The trailing comments give the art column each property is read from in
                        // LoadBySQLAndCondition.
                        something_fields_changed |= hshReflection.SetValue(a, v, "Bar_code", messages, ""); // art.streckkod AS Bar_code, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Bar_code_type", messages, ""); // art.strkodtyp AS Bar_code_type, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Closing_flag", messages, ""); //art.utgaaende AS Closing_flag, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Document_path", messages, ""); //art.dokument AS Document_path, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Estimated_cargo_fee", messages, ""); //art.klk_frakt AS Estimated_cargo_fee, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Estimated_other", messages, ""); //art.klk_oevr AS Estimated_other, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Estimated_purchase_price", messages, ""); //art.klk_inpris AS Estimated_purchase_price, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Export_code", messages, ""); //art.exportkod AS Export_code, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Group", messages, ""); //art.artgrp AS [Group], 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Inactive", messages, ""); //art.inaktiv AS Inactive, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Land_of_origin", messages, ""); //art.ursprland AS Land_of_origin, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Land_of_origin_code", messages, ""); //art.urslandkod AS Land_of_origin_code, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Minimum_order", messages, ""); //art.minbestal AS Minimum_order, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Maximum_order", messages, ""); //art.maxniva AS Maximum_order, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Name", messages, ""); //art.benaemn AS Name, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Name_x", messages, ""); //art.benaemn_x AS Name_x, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Note_of_outstanding_articles", messages, ""); //art.restn_ej AS Note_of_outstanding_articles, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Order_point", messages, ""); //art.bestpkt AS Order_point, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Place_in_stock", messages, ""); //art.lagerpl AS Place_in_stock, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Price", messages, ""); //art.pris AS Price, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Price_list", messages, ""); //art.prisgrupp AS Price_list, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Remark1", messages, ""); //art.anm1 AS Remark1, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Remark2", messages, ""); //art.anm2 AS Remark2, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Short_name", messages, ""); //art.kortnamn AS Short_name, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Sort_order", messages, ""); //art.sortbegr AS Sort_order, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Supplier_number", messages, ""); //art.levnr1 AS Supplier_number, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Type", messages, ""); //art.typ AS Type, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Unit_code", messages, ""); //art.enhkod AS Unit_code, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Volume", messages, ""); //art.volym AS Volume, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Stock_goods", messages, ""); //art.lagervara AS Stock_goods, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Time_of_delivery", messages, "");
                        something_fields_changed |= hshReflection.SetValue(a, v, "Type", messages, "");
                        something_fields_changed |= hshReflection.SetValue(a, v, "Weight", messages, ""); //art.vikt AS Weight, 
                        something_fields_changed |= hshReflection.SetValue(a, v, "Notes", messages, "");



                        // These three fields are written only when the matching company setting is
                        // on. A null setting counts as off through GetValueOrDefault.
                        if (VismaSettings.Instance.TaxReductionActivated.GetValueOrDefault())
                            something_fields_changed |= hshReflection.SetValue(a, v, "Tax_reduction_types_id", messages, ""); //art.h_typid AS Tax_reduction_types_id, 


                        if (VismaSettings.Instance.WebshopActive.GetValueOrDefault())
                            something_fields_changed |= hshReflection.SetValue(a, v, "Webshop", messages, ""); //art.webshop AS Webshop, 


                        if (VismaSettings.Instance.IsAdmin500.GetValueOrDefault())
                            something_fields_changed |= hshReflection.SetValue(a, v, "Quantity_in_stock", messages, "");


                        // Extended field values are written only when the license has the feature
                        // named here.
                        if (Globals.GetExcelImExportLicense().GetFeatureAsBool("Fria fält"))
                        {
                            foreach (var ef in a.ExtendedFieldValues)
                            {
                                // A null value leaves the stored field untouched rather than
                                // clearing it.
                                if (ef.Value == null) continue;

                                // An id of -1 means the Article record has no such extended field,
                                // so the value is skipped.
                                var id = v.GetExtFieldId(ef.Field);
                                if (id == -1)
                                    continue;

                                // Puh vilken rabalder. Koden som följer kanske motsvarar något som ligger i en try-catch i strukturen som används i VA...
                                if (typeof(bool) == ef.Field.DataType)
                                {
                                    // Each typed branch writes only when the new value differs
                                    // from what the record holds, so unchanged extended fields do
                                    // not force a write. Data types other than bool, DateTime, int
                                    // and string are ignored.
                                    if (ef.ValueAsBool != v.AsBoolean(id))
                                    {
                                        v.SetAsBoolean(id, ef.ValueAsBool);
                                        something_fields_changed = true;
                                    }
                                }
                                else if (typeof(DateTime) == ef.Field.DataType)
                                {
                                    if (ef.ValueAsDateTime != v.AsDateTime(id))
                                    {
                                        v.SetAsDate(id, ef.ValueAsDateTime);
                                        something_fields_changed = true;
                                    }
                                }
                                else if (typeof(int) == ef.Field.DataType)
                                {
                                    // Integer extended fields are compared with AsInteger but
                                    // written through SetAsDouble.
                                    if (ef.ValueAsInt != v.AsInteger(id))
                                    {
                                        v.SetAsDouble(id, ef.ValueAsInt);
                                        something_fields_changed = true;
                                    }
                                }
                                else if (typeof(string) == ef.Field.DataType)
                                {
                                    if (ef.ValueAsString != v.AsString(id))
                                    {
                                        v.SetAsString(id, ef.ValueAsString);
                                        something_fields_changed = true;
                                    }
                                }
                            }
                        }


                        // When nothing was set, no write happens and no result item is added for
                        // this article.
                        if (!something_fields_changed)
                            continue;

                        if (insert)
                        {
                            try
                            {
                                // A failed update or add becomes an ERROR result item and a debug
                                // log entry, and the loop carries on with the next article.
                                v.UpdateRecord();
                                messages.Add(new SaveToVismaResultsModelItem(
                                    "Uppdaterade " + a.Number,
                                    E.MessageType.ACTION,
                                    ExcelPadRegistrys.Articles,
                                    ExcelPadAddUpdateAction.Update,
                                    a.Number));
                            }
                            catch (Exception ex)
                            {
                                messages.Add(new SaveToVismaResultsModelItem(
                                    "Problem med att uppdatera " + a.Number + ": " + ex.Message,
                                    E.MessageType.ERROR,
                                    ExcelPadRegistrys.Articles,
                                    ExcelPadAddUpdateAction.Update,
                                    a.Number));

                                LogController.Instance.ItemDebug("Kunde inte spara artikeldata till Visma för artikel " + a.Number, ex);
                            }
                        }
                        else
                        {
                            try
                            {
                                v.AddRecord();
                                messages.Add(new SaveToVismaResultsModelItem(
                                    "Skapade " + a.Number,
                                    E.MessageType.ACTION,
                                    ExcelPadRegistrys.Articles,
                                    ExcelPadAddUpdateAction.Add,
                                    a.Number));
                            }
                            catch (Exception ex)
                            {
                                messages.Add(new SaveToVismaResultsModelItem(
                                    "Problem med att skapa " + a.Number + ": " + ex.Message,
                                    E.MessageType.ERROR,
                                    ExcelPadRegistrys.Articles,
                                    ExcelPadAddUpdateAction.Add,
                                    a.Number));

                                LogController.Instance.ItemDebug("Kunde inte spara artikeldata till Visma för artikel " + a.Number, ex);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Reached only for exceptions not caught per article, such as a failure to create
                // the Article record or the reflection helper.
                LogController.Instance.ItemError("Kunde inte spara artiklar", e);
                throw e;
            }
            finally
            {
                LogController.Instance.ProgressEventStop();
            }

            return messages.ToArray();
        }

        /// <summary>
        /// Loads articles matching cond in the chosen mode. With exportinactive false, rows where
        /// art.inaktiv is non-zero are left out.
        /// </summary>
        public void LoadAllByCondition(ICondition cond, ArticlesFetchModes mode, bool exportinactive = true)
        {
            string sqlCondition = cond.ToSQLCondition();

            // The condition text is extended with " and ...", so cond must produce a non-empty SQL
            // predicate. "1 = 1" keeps the clause valid when inactive articles are included.
            sqlCondition += " and " + (exportinactive ? "1 = 1" : "art.inaktiv = 0");
            switch (mode)
            {
                // SQL columns only, with no cursor pass.
                case ArticlesFetchModes.FetchAllThenMatch:
                    LoadBySQLAndCondition(sqlCondition);
                    return;
                // Reads only the matching numbers through SQL, then builds every article through
                // LoadMany.
                case ArticlesFetchModes.UseKeysInManyFetch:
                    IEnumerable<string> keys = LoadArtNrBySQLAndCondition(sqlCondition);
                    LoadMany(keys.ToArray());
                    return;
                case ArticlesFetchModes.NotSpecified:
                // Default: SQL load first, then LoadMany over every number now in the list, which
                // also includes articles loaded by earlier calls. Each is completed through
                // AddFrom.
                default:
                    LoadBySQLAndCondition(sqlCondition);
                    LoadMany(Articles.Select(x => x.Number).ToArray());
                    return;
            }
        }

        /// <summary>
        /// Returns the trimmed art.artnr of every row matching condtxt. Both helpers are
        /// initialised from the current settings before the query.
        /// </summary>
        private IEnumerable<string> LoadArtNrBySQLAndCondition(string condtxt)
        {
            AdkUtils.InitDefaultSQLHelper(
                  Globals.Instance.Settings.CompanyPath,
                  Globals.Instance.Settings.CompanySQLAuthMode,
                  Globals.Instance.Settings.CompanySQLUsername,
                  Globals.Instance.Settings.CompanySQLPassword);

            AdkUtils.InitCommonFilesHelper(
                    Globals.Instance.Settings.CommonFiles,
                    Globals.Instance.Settings.CompanyPath,
                    Globals.Instance.Settings.CompanySQLAuthMode,
                    Globals.Instance.Settings.CompanySQLUsername,
                    Globals.Instance.Settings.CompanySQLPassword);
            List<string> artnrs = new List<string>();

            using (ODBCHelper sqlHelper = AdkUtils.GetSQLHelper(true))
            {
                // condtxt is placed verbatim after "where", so it has to be valid SQL against the
                // art table. An empty string leaves a bare "where".
                using (OleDb.OleDbCommand cmd = new OleDb.OleDbCommand(
                    "select" + " " +
                        "artnr AS Number" + " " +
                    "from art " + " " +
                    "where " + condtxt,
                    sqlHelper.Connection))
                {
                    using (DataTable dataTable = new DataTable())
                    {

                        using (OleDb.OleDbDataAdapter oleDb = new OleDb.OleDbDataAdapter(cmd))
                        {
                            oleDb.Fill(dataTable);
                            for (int i = 0; i < dataTable.Rows.Count; i++)
                            {
                                // The column is aliased Number but read as "NUMBER". DataTable
                                // column lookup ignores case, so both match. Trimming strips
                                // padding from fixed-width values.
                                artnrs.Add(dataTable.Rows[i]["NUMBER"].ToString().Trim());
                            }
                        }
                    }
                }
            }
            return artnrs;
        }

        /// <summary>
        /// Appends one ArticleModel per row of art that matches cond, joined with its main
        /// supplier's price, the supplier's name and the article note. An empty or null cond loads
        /// every article.
        /// </summary>
        internal void LoadBySQLAndCondition(string cond)
        {
            // The helpers are re-initialised from the current settings on every call, so a change
            // of company path or credentials applies to the next load.
            AdkUtils.InitDefaultSQLHelper(
                  Globals.Instance.Settings.CompanyPath,
                  Globals.Instance.Settings.CompanySQLAuthMode,
                  Globals.Instance.Settings.CompanySQLUsername,
                  Globals.Instance.Settings.CompanySQLPassword);

            AdkUtils.InitCommonFilesHelper(
                    Globals.Instance.Settings.CommonFiles,
                    Globals.Instance.Settings.CompanyPath,
                    Globals.Instance.Settings.CompanySQLAuthMode,
                    Globals.Instance.Settings.CompanySQLUsername,
                    Globals.Instance.Settings.CompanySQLPassword);
            using (ODBCHelper sqlHelper = AdkUtils.GetSQLHelper(true))
            {
                System.Text.StringBuilder qry = new System.Text.StringBuilder();
                qry
                    .Append("select").Append(" ")
                    .Append("art.artnr AS Number, ").Append(" ")
                    .Append("art.benaemn AS Name, ").Append(" ")
                    .Append("art.benaemn_x AS Name_x, ").Append(" ")
                    .Append("art.kortnamn AS Short_name, ").Append(" ")
                    .Append("art.artgrp AS [Group], ").Append(" ")
                    .Append("art.kontkod AS Accounting_code, ").Append(" ")
                    .Append("art.lagervara AS Stock_goods, ").Append(" ")
                    .Append("art.enhkod AS Unit_code, ").Append(" ")
                    .Append("art.sortbegr AS Sort_order, ").Append(" ")
                    .Append("art.ilager AS Quantity_in_stock, ").Append(" ")
                    .Append("art.resant AS Quantity_reserved, ").Append(" ")
                    .Append("art.bestpkt AS Order_point, ").Append(" ")
                    .Append("art.minbestal AS Minimum_order, ").Append(" ")
                    .Append("art.maxniva AS Maximum_order, ").Append(" ")
                    .Append("art.inkbest AS Incoming_qty, ").Append(" ")
                    .Append("art.inklevtid AS Incoming_delivery_delay, ").Append(" ")
                    .Append("art.lagerpl AS Place_in_stock, ").Append(" ")
                    .Append("art.vikt AS Weight, ").Append(" ")
                    .Append("art.volym AS Volume, ").Append(" ")
                    .Append("art.levnr1 AS Supplier_number, ").Append(" ")
                    .Append("art.fktdat AS Invoice_date, ").Append(" ")
                    .Append("art.prisaendat AS Price_change_date, ").Append(" ")
                    .Append("art.invdat AS Inventory_date, ").Append(" ")
                    .Append("art.invantal AS Inventory_quantity, ").Append(" ")
                    .Append("art.invdiff AS Inventory_difference, ").Append(" ")
                    .Append("art.invdiffack AS Inventory_accumulate, ").Append(" ")
                    .Append("art.tmpinvant AS Inventory_qty_temp, ").Append(" ")
                    .Append("art.tmpinvdat AS Inventory_date_temp, ").Append(" ")
                    .Append("art.tmpilager AS In_stock_temp, ").Append(" ")
                    .Append("art.invflg AS Inventory_flag, ").Append(" ")
                    .Append("art.seninkpris AS Last_purchase_price, ").Append(" ")
                    .Append("art.restn_ej AS Note_of_outstanding_articles, ").Append(" ")
                    .Append("art.ursprland AS Land_of_origin, ").Append(" ")
                    .Append("art.urslandkod AS Land_of_origin_code, ").Append(" ")
                    .Append("art.exportkod AS Export_code, ").Append(" ")
                    .Append("art.anm1 AS Remark1, ").Append(" ")
                    .Append("art.anm2 AS Remark2, ").Append(" ")
                    .Append("art.dokument AS Document_path, ").Append(" ")
                    .Append("art.utgaaende AS Closing_flag, ").Append(" ")
                    .Append("art.klk_inpris AS Estimated_purchase_price, ").Append(" ")
                    .Append("art.klk_frakt AS Estimated_cargo_fee, ").Append(" ")
                    .Append("art.klk_oevr AS Estimated_other, ").Append(" ")
                    .Append("art.lvaerde AS Stock_value, ").Append(" ")
                    .Append("art.lvaerdetmp AS Stockvalue_temp, ").Append(" ")
                    .Append("art.lvaerde_fl AS Stockvalue_invalid_flag, ").Append(" ")
                    .Append("art.lvrdant AS Stockvalue_qty, ").Append(" ")
                    .Append("art.lvrdanttmp AS Stockvalue_qty_temp, ").Append(" ")
                    .Append("art.lvaerdebak AS Stockvalue_back_dated_val, ").Append(" ")
                    .Append("art.lvrdantbak AS Stockvalue_back_dated_qty, ").Append(" ")
                    .Append("art.bakdat AS Back_dated, ").Append(" ")
                    .Append("art.arttyp AS Type_of_article, ").Append(" ")
                    .Append("art.kny_inpris AS Estimated_purchase_price_new, ").Append(" ")
                    .Append("art.kny_frakt AS Estimated_freight_new, ").Append(" ")
                    .Append("art.kny_oevr AS Estimated_other_new, ").Append(" ")
                    .Append("art.klk_datum AS Price_calculation_date, ").Append(" ")
                    .Append("art.klk_omr_fl AS Price_calculation_flag, ").Append(" ")
                    .Append("art.tmp_c AS tmp_c, ").Append(" ")
                    .Append("art.streckkod AS Bar_code, ").Append(" ")
                    .Append("art.bild AS Image_path, ").Append(" ")
                    .Append("art.webshop AS Webshop, ").Append(" ")
                    .Append("art.imagedel AS Image_del, ").Append(" ")
                    .Append("art.typ AS Type, ").Append(" ")
                    .Append("art.strkodtyp AS Bar_code_type, ").Append(" ")
                    .Append("art.inaktiv AS Inactive, ").Append(" ")
                    .Append("art.tmpantetk AS tmpantetk, ").Append(" ")
                    .Append("art.h_typid AS Tax_reduction_types_id, ").Append(" ")
                    .Append("artnote.txt AS Notes,").Append(" ")
                    .Append("art.timestamp AS Timestamp,").Append(" ")
                    .Append("inkpris.pris AS Main_supplier_price, ").Append(" ")
                    .Append("inkpris.levartnr AS Main_supplier_artnr, ").Append(" ")
                    .Append("lev.namn AS Main_supplier_name ").Append(" ")
                    .Append("from art ").Append(" ");
                    // The inkpris join keeps only the row for the article's levnr1 supplier whose
                    // grund flag is 1. The SQL-version variant wraps grund in isnull, so a null
                    // flag counts as 0 and is not matched.
                    if (AdkUtils.IsSqlVersion)
                    {
                        qry.Append(" left outer join inkpris on art.artnr = inkpris.artnr and inkpris.levnr = art.levnr1 and isnull(inkpris.grund,0) = 1");
                    }
                    else
                    {
                        qry.Append(" left outer join inkpris on art.artnr = inkpris.artnr and inkpris.levnr = art.levnr1 and inkpris.grund = 1");
                    }
                // Left outer joins keep articles that have no supplier or note. Those columns then
                // come back as DBNull for CreateFrom to handle.
                qry.Append(" left outer join lev on art.levnr1 = lev.levnr ")
                    .Append(" left outer join artnote on art.artnr = artnote.artnr ")
                    ;
                // The where clause is added only for a non-empty cond and is wrapped in
                // parentheses, so an OR inside cond cannot escape it.
                using (OleDb.OleDbCommand cmd = new OleDb.OleDbCommand(
                    qry.ToString() + (string.IsNullOrEmpty(cond) ? string.Empty : " where (" + cond + " )"),
                    sqlHelper.Connection))
                {
                    using (DataTable dataTable = new DataTable())
                    {

                        using (OleDb.OleDbDataAdapter oleDb = new OleDb.OleDbDataAdapter(cmd))
                        {
                            oleDb.Fill(dataTable);
                            for (int i = 0; i < dataTable.Rows.Count; i++)
                            {
                                // Rows become models in query order, and nothing is de-duplicated.
                                // Extra artnote or inkpris rows for one article would add extra
                                // entries.
                                var row = dataTable.Rows[i];
                                Articles.Add(ArticleModel.CreateFrom(row));
                            }
                        }
                    }
                }
            }
        }

        public void SaveMany(string[] keys)
        {
            throw new NotImplementedException();
        }

        public void SaveSingle(string key)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Clears the singleton so the next Instance access reloads from the database. The Articles
        /// list of the old object is left as it is.
        /// </summary>
        public static void Dispose()
        {
            instance = null;
        }

        /// <summary>
        /// Does the same as Dispose but is reachable only inside this assembly.
        /// </summary>
        internal static void DisposeInstance()
        {
            instance = null;
        }
    }
}
