/*
 * Reads invoice or order rows from an Excel sheet, checks them against Visma Administration and
 * imports the new ones, then writes the resulting document numbers back into the workbook.
 * LoadFromExcel fills the shared ExcelModel and must run before SaveToVisma, which throws
 * ArgumentNullException when no rows are loaded. SaveToVisma turns rows into InvoiceModel objects
 * and checks which invoices, units, customers, articles, projects and profit centres exist. It
 * then checks field lengths and stops early on validation errors or cancel rules. Otherwise it
 * saves the invoices marked for adding. UpdateWithInvoiceKeys takes the returned results and
 * writes each result key into its source row in a copy of the file, which then replaces the
 * original.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Reflection;
using BelnolioAdkLib.Extensions;
using BelnolioAdkLib.Helpers;
using BELNOLIOCommonClasses.Logging;
using BELNOLIOCommonClasses.Utils;
using OfficeOpenXml;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models.Excel.ExcelItems;
using RegisterVAExcelPad.Models.Excel.ExcelModels;
using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Models.Visma;
using RegisterVACommon;
using RegisterVACommon.Controllers;
using BELNOLIOCommonClasses.Helpers;
using BELNOLIO.Adk;
using BELNOLIO.Adk.Models;
using BELNOLIO.Helpers.ODBC;

namespace RegisterVAExcelPad.Mediators
{
  public class ImportInvoiceMediator : IMediator
  {
    /// <summary>
    /// Set by LoadFromExcel and read by SaveToVisma and LoadDataFromItems. It stays null until a
    /// load starts, and a load that fails part way leaves the new, partly filled instance here.
    /// </summary>
    public ExcelInvoiceFileModel ExcelModel { get; set; }

    #region Init Code

    public void Dispose()
    {
      Dispose( true );
    }

    public virtual void Dispose(Boolean deep)
    {
     }

    #endregion

    #region Excel

    public void LoadFromExcel(String path)
    {
      // The sheet name comes from Globals settings, so callers that don't name a sheet always read
      // the configured one.
      LoadFromExcel(path, Globals.Instance.Settings.InvoicesDefaultPathImportDataSheet);
    }

    public void LoadFromExcel(String path, String sheet)
    {
      try
      {
        // A fresh model is made on every call, so rows from an earlier load are never mixed with
        // the new ones.
        ExcelModel = new ExcelInvoiceFileModel();
        ExcelModel.LoadFromExcel(path, sheet, false);
      }
      catch (Exception ex)
      {
        LogController.Instance.ItemError("Kunde inte ladda fakturor", ex);
        // The error is logged and then rethrown unchanged, so the caller still decides how to
        // handle it.
        throw;
      }
    }

    #endregion

    #region Import

    public SaveToVismaResultsModel SaveToVisma()
    {
      return SaveToVisma(false);
    }

    /// <summary>
    /// The parameterless overload lands here with false. With matchbykey false, no invoice keys are
    /// read from the database, so every invoice group is reported as not existing in Visma.
    /// </summary>
    public SaveToVismaResultsModel SaveToVisma(bool matchbykey = false)
    {
      // Invoice importer
      LogController.Instance.CategoryOpen("Importerar Excel-fil till Visma Administration");

      try
      {

        // Filled by LoadDataFromItems through its out parameter. The rows it holds are changed in
        // place by later steps (matching and truncation) before they are saved.
        InvoicesModel invmodel;
        SaveToVismaResultsModel res = new SaveToVismaResultsModel();
        ExistsVismaModel existsmodel = new ExistsVismaModel();

        // Make sure that excel model is loaded

        if (ExcelModel == null || ExcelModel.DataItems == null || ExcelModel.DataItems.Count == 0)
          throw new ArgumentNullException("Excelmodel needs to be loaded first");

        ImportActionsHelper rulesHelper;

        try
        {
          LogController.Instance.ItemInfo("Laddar data från Excel-filen");
          // Rows that fail to convert are only logged, so invmodel can hold fewer invoices than
          // the sheet has rows.
          LoadDataFromItems(out invmodel);
        }
        catch (Exception ex)
        {
          LogController.Instance.ItemError("Kunde inte ladda data från Excel-filen.", ex);
          throw;
        }

        // If no row could be turned into an invoice, one ERROR item is returned and
        // CancelBeforeImport is set before anything touches Visma.
        if (invmodel.Invoices == null || invmodel.Invoices.Count == 0)
        {
          res.Items.Add(new SaveToVismaResultsModelItem("Inga rader som har nyckelvärde i filen.", E.MessageType.ERROR, E.ExcelPadRegistrys.FAKTURA, "Inga rader"));
          res.CancelBeforeImport = true;
          return res;
        }

        try
        {
          LogController.Instance.ItemInfo("Transformerar data i Excel-filen");
          TransformFields(invmodel);
        }

        catch (Exception ex)
        {
          LogController.Instance.ItemError("Kunde inte transformera data i Excel-filen.", ex);
          throw;
        }

        // Next: Check validations
        try
        {

          // Start with checking whether invoices and articles exists
          LogController.Instance.ItemInfo("Kontrollerar vad som finns och inte finns i Visma.");
          // This must run before ValidateInvoiceRules and the import, because with matchbykey it
          // writes each row's Id into Customer_order_number.
          existsmodel.Items.AddRange(ValidateInvoiceExistence(invmodel, matchbykey));
          existsmodel.Items.AddRange(ValidateSideregistryExistence(invmodel));

          // Contue with validations
          res.Exists = existsmodel;

          LogController.Instance.ItemInfo("Validerar data mot valideringsregler före import");
          // Length checks may shorten string fields in place, which gives WARNING items, or add
          // VALIDATION items, depending on ArticlesLongTextMode.
          res.Items.AddRange(ValidateInvoiceRules(invmodel));

          // Only VALIDATION items stop the import here; WARNING items from truncation let it go
          // on.
          if (res.HasMessageType(E.MessageType.VALIDATION))
          {
            LogController.Instance.ItemInfo("Hittade valideringsfel, avbryter import. Kontrollera fel och försök igen.");
            res.CancelBeforeImport = true;
            return res;
          }

          // Ask questions
          rulesHelper = new ImportActionsHelper(existsmodel);

          // Räknar upp importåtgärderna som ska göras, bl.a. avbrytsregler och uppdateringsregler

          Ask(existsmodel, rulesHelper);

          LogController.Instance.ItemInfo("Kollar efter avbrytsregler");
          // The helper is built from the existence results, so a CANCEL action tied to any of
          // those results stops the import before saving.
          if (rulesHelper.Has(E.ExcelPadAddUpdateAction.CANCEL))
          {
            LogController.Instance.ItemInfo("Hittade matchande avbrytsregler, avbryter import. Kontrollera fel och försök igen.");
            res.Items.AddRange(rulesHelper.GenerateResultsFromCancel());
            res.CancelBeforeImport = true;
            return res;
          }

          LogController.Instance.ItemInfo("Hittade inga matchande avbrytsregler, fortsätter.");
        }
        catch (Exception ex)
        {
          LogController.Instance.ItemError("Kunde inte validera data.", ex);
          throw;
        }

        try
        {
          // Perform actions
          try
          {
            // Save failures are logged and added to res as an error item, so SaveToVisma still
            // returns res. Per-document errors are left in res.Items.
            ImportOrdersInvoices(res, invmodel, rulesHelper);
          }
          catch (Exception ex)
          {
            // The save error is turned into a result item instead of being rethrown, so the caller
            // gets res with whatever items were added before the failure.
            LogController.Instance.ItemError("Misslyckades att importera fakturor", ex);
            res.Items.Add(new SaveToVismaResultsModelItem("Misslyckades att importera fakturor: " + ex.Message, E.MessageType.ERROR, E.ExcelPadRegistrys.FAKTURA, string.Empty, null));
          }
        }
        catch (Exception ex)
        {
          LogController.Instance.ItemError("Kunde inte importera data till Visma.", ex);
          throw;
        }


        // The returned model holds the existence results, validation messages, per-document save
        // results and the ignore notices.
        return res;

      }
      catch (Exception ex)
      {
        LogController.Instance.ItemError("Problem vid import", ex);
        throw;
      }
      finally
      {
        // The log category opened at the start is closed on every path, including the early
        // returns and rethrows.
        LogController.Instance.CategoryClose();
      }
    }

    #region Validation


    /// <summary>
    /// A minimal article record that ArticleHelper fills per row. From a DataRow it takes column 0,
    /// which is artnr in the one-column query used below.
    /// </summary>
    public class ArticleLM : IArticleCacheModel
    {
      public string ArticleNo { get; set; }

      public void CreateFrom(Article a)
      {
        this.ArticleNo = a.ArticleNumber;
      }

      public void CreateFrom(DataRow item)
      {
        this.ArticleNo = item[0].ToString();
      }
    }



    /// <summary>
    /// Units give an EXISTS or DOES_NOT_EXIST item for each distinct value. Customers, articles,
    /// projects and profit centres give items only for missing codes. All comparisons use
    /// uppercased text, so "ab1" in Excel matches "AB1" in Visma.
    /// </summary>
    private IEnumerable<ExistsVismaModelItem> ValidateSideregistryExistence(InvoicesModel model)
    {
      // Uses ObjektRegister 1 for Units,...

      List<ExistsVismaModelItem> exists = new List<ExistsVismaModelItem>();

      #region Units

      // Grouping uses the exact cell text, so "st" and "ST" form two groups and each gets its own
      // item, although both look up the same uppercased cache key.
      var units = model.Invoices.GroupBy(x => x.Unit).Where(x => !string.IsNullOrEmpty(x.Key));

      foreach (var unit in units)
      {
       
        // The cache is looked up by the uppercased unit. The whole group of rows is attached to
        // the item so later steps can reach the rows that use the unit.
        if (!UnitsModel.Instance.Cache.TryGetValue(unit.Key.ToUpper(), out var unitModel))
        {
          exists.Add(new ExistsVismaModelItem($"Enhet {unit.Key} existerar inte i Visma", E.ExistenceType.DOES_NOT_EXIST, E.ExcelPadRegistrys.ORDER_OBJEKTREGISTER_1, unit.Key, unit));
        }
        else
        {

          exists.Add(new ExistsVismaModelItem($"Enhet {unit.Key} existerar i Visma", E.ExistenceType.EXISTS, E.ExcelPadRegistrys.ORDER_OBJEKTREGISTER_1, unit.Key, unit));
        }
      }



      #endregion

      #region Customer

      // Duplicates are kept here; Except below returns distinct values, so each missing customer
      // is reported once. For example, rows K1, k1 and K2 with K1 in the database give one missing
      // item, K2.
      var customersbyorder = model.Invoices.Where(w => !string.IsNullOrWhiteSpace(w.Customer_number)).Select(w => (w.Customer_number ?? string.Empty).ToUpper()).ToArray();

      if (customersbyorder.Any())
      {
        // All customer numbers are loaded in one query and kept in a set, so each Excel customer
        // is checked without another database round trip.
        HashSet<string> customercachedb = new HashSet<string>(CustomerHelper<CustomerLM>.GetBySQL(" select kundnr from kund ").Select(w => w.CustomerNo.ToUpper()));

        var missingcustomers = customersbyorder.Except(customercachedb);


        // Count() and the foreach each run the deferred Except again against the same two sets, so
        // both see the same result.
        if (missingcustomers.Count() > 0)
        {
          foreach (var missingcustomer in missingcustomers)
          {
            exists.Add(new ExistsVismaModelItem($"Kund {missingcustomer} existerar inte i Visma", E.ExistenceType.DOES_NOT_EXIST, E.ExcelPadRegistrys.KUNDNUMMER, missingcustomer, missingcustomer));
          }
        }
      }

      #endregion

      #region Articles

      var articlesbyorder = model.Invoices.Where(w => !string.IsNullOrWhiteSpace(w.Article_number)).Select(w => (w.Article_number ?? string.Empty).ToUpper()).ToArray();

      if (articlesbyorder.Any())
      {
        // Same pattern as customers. Numbers come from column 0 via ArticleLM and are uppercased
        // before the set is built.
        HashSet<string> articlecachedb = new HashSet<string>(ArticleHelper<ArticleLM>.GetBySQL(" select artnr from art ").Select(w => w.ArticleNo.ToUpper()));

        var missing = articlesbyorder.Except(articlecachedb);


        if (missing.Count() > 0)
        {
          foreach (var missingarticle in missing)
          {
            exists.Add(new ExistsVismaModelItem($"Artikel {missingarticle} existerar inte i Visma", E.ExistenceType.DOES_NOT_EXIST, E.ExcelPadRegistrys.ARTIKELGRUPP, missingarticle, missingarticle));
          }
        }
      }


      #endregion
      #region Project
      // Header projects and row projects are merged into one set with blanks removed. A row with
      // Project "p1" and an empty RowProject adds only "P1".
      var projectCodes = new HashSet<string>(model.Invoices.Select(w => (w.Project ?? string.Empty).ToUpper()).Union(model.Invoices.Select(r => (r.RowProject ?? string.Empty).ToUpper())).Where(w => !string.IsNullOrWhiteSpace(w)).Distinct());

      if (projectCodes.Any())
      {
        // Only projects whose Active is true go into the set, so a code that exists but is
        // inactive is reported as missing.
        HashSet<string> projectCodesInVisma = new HashSet<string>(ProjectHelper<ProjectLookupModel>.GetBySQL().Where(w => w.Active == true).Select(s => s.Code.ToUpper()).Distinct());

        var missingProjectCodes = projectCodes.Except(projectCodesInVisma);

        if (missingProjectCodes.Count() > 0)
        {
          foreach (var missingCode in missingProjectCodes)
          {
            exists.Add(new ExistsVismaModelItem($"Projekt {missingCode} existerar inte i Visma eller är inte aktivt.", E.ExistenceType.DOES_NOT_EXIST, E.ExcelPadRegistrys.PROJEKT, missingCode, missingCode));
          }
        }
      }


      #endregion
      #region ProfitCentre
      // Built the same way as the project set, from Profit_centre and RowProfitCentre.
      var proficenterCodes = new HashSet<string>(model.Invoices.Select(w => (w.Profit_centre ?? string.Empty).ToUpper()).Union(model.Invoices.Select(r => (r.RowProfitCentre ?? string.Empty).ToUpper())).Where(w => !string.IsNullOrWhiteSpace(w)).Distinct());

      if (proficenterCodes.Any())
      {
        // Profit centres with a blank code are left out before uppercasing, so the ToUpper call
        // never sees null.
        HashSet<string> profitCodesInVisma = new HashSet<string>(ProfitCentreHelper<ProfitCentreLM>.GetBySQL().Where(w => (!string.IsNullOrWhiteSpace(w.Code))).Select(s => s.Code.ToUpper()).Distinct());

        var missingProfitCentreCodes = proficenterCodes.Except(profitCodesInVisma);

        if (missingProfitCentreCodes.Count() > 0)
        {
          foreach (var missingCode in missingProfitCentreCodes)
          {
            exists.Add(new ExistsVismaModelItem($"Resultatenhet {missingCode} existerar inte i Visma eller är inte aktivt.", E.ExistenceType.DOES_NOT_EXIST, E.ExcelPadRegistrys.RESULTATENHET, missingCode, missingCode));
          }
        }
      }

      return exists.ToArray();

      #endregion
    }


    /// <summary>
    /// The property list and attributes come from the first invoice, so the list must not be empty;
    /// SaveToVisma returns before this when it is. A string property is checked only when its
    /// VismaAttribute has a MaxLength, no decimals and is not ReadOnly.
    /// </summary>
    private IEnumerable<SaveToVismaResultsModelItem> ValidateInvoiceRules(InvoicesModel articlemodel)
    {
      List<SaveToVismaResultsModelItem> res = new List<SaveToVismaResultsModelItem>();


      // Maps each property to its VismaAttribute, which gives the Excel column, MaxLength,
      // NumDecimals, ReadOnly and display Name.
      var attrDict = ExcelPadAttributeHelper.VismaAttributesDict(articlemodel.Invoices.First().GetType());


      var props = articlemodel.Invoices.First().GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

      foreach (var item in articlemodel.Invoices)
      {

        // Lengths are measured before any truncation, and null counts as 0. Every public property
        // is measured, but only string ones are compared further down.
        var valkeys = props.ToDictionary(x => x, x => (x.GetValue(item) ?? string.Empty).ToString().Length);

        foreach (var kvp in valkeys)
        {
          VismaAttribute attr;
          if (attrDict.TryGetValue(kvp.Key, out attr))
          {
            // A property with decimals set, no MaxLength or marked ReadOnly is never
            // length-checked.
            if ((attr.NumDecimals ?? 0) <= 0 && attr.MaxLength != null && !attr.ReadOnly)
            {

              if (kvp.Value > attr.MaxLength && kvp.Key.PropertyType == typeof(string))
              {

                // Messages are filed under ORDER or FAKTURA depending on which kind of document is
                // being imported.
                var excelpadregistry = articlemodel.IsOrder ? E.ExcelPadRegistrys.ORDER : E.ExcelPadRegistrys.FAKTURA;
                // Long text options enabled
                if (Globals.Instance.Settings.ArticlesLongTextMode == 1 && attr.MaxLength != null)
                {
                  // With MaxLength 30 and a 45-character value, mode 1 keeps the first 30
                  // characters and adds a WARNING. Mode 0 adds a VALIDATION item saying 45 is
                  // given and 30 is the most allowed. Any other mode value adds nothing.
                  var max = attr.MaxLength.Value;
                  try
                  {
                    // Truncate string
                    var newvalue = kvp.Key.GetValue(item).ToString().Substring(0, max);
                    kvp.Key.SetValue(item, newvalue);
                    res.Add(new SaveToVismaResultsModelItem($"Fält {attr.Name} är för långt. Kortades ner automatiskt.", E.MessageType.WARNING, excelpadregistry, item.Id, item));
                  }
                  catch (Exception ex)
                  {
                    // When truncation fails, the failure is only logged; no result item is added
                    // and the value keeps its full length.
                    LogController.Instance.ItemError($"Kunde inte korta ner fält {attr.Name} för artikel {item.Number}", ex);
                  }

                }
                else if (Globals.Instance.Settings.ArticlesLongTextMode == 0)
                {
                  res.Add(new SaveToVismaResultsModelItem($"Fält {attr.Name} är för långt. Angivet {kvp.Value} får max vara {attr.MaxLength}", E.MessageType.VALIDATION, excelpadregistry, item.Id, item));
                }


              }
            }
          }
        }
      }
      return res.ToArray();

    }



    #region Invoice

    /// <summary>
    /// Rows are grouped by Id; each non-empty Id becomes one invoice and gets exactly one EXISTS or
    /// DOES_NOT_EXIST item. Rows with an empty Id are left out.
    /// </summary>
    private IEnumerable<ExistsVismaModelItem> ValidateInvoiceExistence(InvoicesModel invmodel, bool match = false)
    {
      List<ExistsVismaModelItem> exists = new List<ExistsVismaModelItem>();

      // A missing model or invoice list gives an empty result instead of an exception.
      if (invmodel == null || invmodel.Invoices == null)
        return exists.ToArray();

      var invoices = new Dictionary<string, List<string>>();

      if (match)
      {
        try
        {
          // Only when matching is on does the method read the key-to-document map. Otherwise the
          // map stays empty and every lookup below misses.
          invoices = GetKeys();
        }
        catch (Exception ex)
        {
          LogController.Instance.ItemError("Misslyckades med att ladda nycklar", ex);
          throw;
        }
      }

      foreach (var item in invmodel.Invoices.GroupBy(x => x.Id).Where(x => !string.IsNullOrEmpty(x.Key)))
      {
        if (match)
        {
          item.ToList().ForEach(x =>
          {
            // Every row in the group gets the group's Id, so all rows of one invoice carry the
            // same order-number key.
            x.Customer_order_number = item.Key; // Set Customer_order_number as the matching is performed on Id
          });
        }

        // Dictionary lookup uses the default case-sensitive comparer on the trimmed database
        // values, so the Id must match the stored text exactly.
        if (!invoices.ContainsKey(item.Key))
        {
          exists.Add(new ExistsVismaModelItem($"Faktura {item.Key} existerar inte i Visma", E.ExistenceType.DOES_NOT_EXIST, E.ExcelPadRegistrys.FAKTURA, item.Key, item));
        }
        else
        {
          // The message lists every document number stored under the key. For example, rows (1001,
          // A12) and (1002, A12) give "1001,1002" for Id A12.
          exists.Add(new ExistsVismaModelItem($"Faktura {item.Key} existerar i Visma med på fakturor {string.Join(",", invoices[item.Key])}", E.ExistenceType.EXISTS, E.ExcelPadRegistrys.FAKTURA, item.Key, item));
        }
      }

      return exists.ToArray();
    }

    /// <summary>
    /// Builds a map from each trimmed erorder value to the doknr values stored under it. The
    /// default SQL helper is set up from the company settings first, because its connection is used
    /// for the query.
    /// </summary>
    private static Dictionary<string, List<string>> GetKeys()
    {
      BELNOLIO.Adk.AdkUtils.InitDefaultSQLHelper(Globals.Instance.Settings.CompanyPath, Globals.Instance.Settings.CompanySQLAuthMode, Globals.Instance.Settings.CompanySQLUsername, Globals.Instance.Settings.CompanySQLPassword);

      // The two tuples name the doknr and erorder columns that are read back by name below.
      var sql = typeof(BELNOLIO.Adk.Models.Invoice).ToSQL(null, new[] { new Tuple<string, string>("doknr", "doknr"), new Tuple<string, string>("erorder", "erorder") }, null, true);

      var result = new Dictionary<string, List<string>>();
      // The command, table and adapter are disposed here. The connection belongs to the SQL helper
      // and is left open.
      using (OleDbCommand sqlcmd = new OleDbCommand(sql, BELNOLIO.Adk.AdkUtils.GetSQLHelper().Connection))
      using (DataTable dt = new DataTable())
      using (OleDbDataAdapter da = new OleDbDataAdapter(sqlcmd))
      {
        da.Fill(dt);

        foreach (DataRow r in dt.Rows)
        {
          // Both values are trimmed, so padded database text matches trimmed Excel keys. A blank
          // erorder ends up under the empty-string key.
          var invnr = r["doknr"].ToString().Trim();
          var key = r["erorder"].ToString().Trim();

          if (!result.ContainsKey(key))
          {
            result.Add(key, new List<string>());
          }

          // Several documents can share one key; each is appended, so the list keeps database row
          // order.
          result[key].Add(invnr);
        }
      }

      return result;
    }

    #endregion


    #endregion

    /// <summary>
    /// Reads the ADD, UPDATE and IGNORE key sets for FAKTURA from the actions helper. It saves only
    /// the ADD invoices and reports every other key as ignored.
    /// </summary>
    private void ImportOrdersInvoices(SaveToVismaResultsModel resmodel, InvoicesModel invoicesmodel, ImportActionsHelper rulesHelper)
    {
      bool isorder = invoicesmodel.IsOrder;

      string desc = isorder ? "order" : "fakturor";

      // Add
      try
      {
        // Articles to add
        var add = rulesHelper.Get(E.ExcelPadRegistrys.FAKTURA, E.ExcelPadAddUpdateAction.ADD);
        var update = rulesHelper.Get(E.ExcelPadRegistrys.FAKTURA, E.ExcelPadAddUpdateAction.UPDATE);
        var skip = rulesHelper.Get(E.ExcelPadRegistrys.FAKTURA, E.ExcelPadAddUpdateAction.IGNORE);
        // The union has to come before Clear. Update keys are moved into skip, so invoices marked
        // for update are reported as ignored, never saved, and the log shows 0 updates.
        skip.UnionWith(update);
        update.Clear();

        var label = isorder ? "order" : "faktura";
        // Capitalises the label for the log line, so "faktura" becomes "Faktura".
        LogController.Instance.ItemInfo($"{label.First().ToString().ToUpper() + label.Substring(1)}: Skapar {add.Count}, Uppdaterar {update.Count()}, Gör inget med {skip.Count}");

        // Add
        SaveToVismaResultsModelItem[] importResultItems;

        if (add.Count > 0)
        {
          // A row is selected when the ADD set holds its uppercased Id; a null Id is compared as
          // an empty string. Every row of a selected invoice is passed on, so multi-row invoices
          // are saved together.
          var toadd = invoicesmodel.Invoices.Where(x => add.Contains((x.Id ?? string.Empty).ToUpper())).ToArray();

          // IsOrder picks the order or invoice saver. Either one returns per-document result
          // items, including errors, and those are added to resmodel as they are.
          importResultItems = isorder ? OrdersModel.Save(toadd) : InvoicesModel.Save(toadd);

          resmodel.Items.AddRange(importResultItems);
        }

        // Ignore
        if (skip.Count > 0)
        {
          foreach (var item in skip)
          {
            // One ACTION item per skipped key, which gives the user a line for each invoice that
            // was left alone.
            resmodel.Items.Add(new SaveToVismaResultsModelItem($"Gör inget med {label} {item} i enlighet med inställningarna", E.MessageType.ACTION, E.ExcelPadRegistrys.FAKTURA, E.ExcelPadAddUpdateAction.IGNORE, item));
          }
        }

        // Print status
        var errors = resmodel.Items.Where(x => x.MessageType == E.MessageType.ERROR).ToList();

        // The error count covers all ERROR items in resmodel, including any added before this
        // method ran, not just those from this save.
        if (errors != null && errors.Any())
        {
          var list = errors.Select(x => x.Key).ToList();

          LogController.Instance.ItemInfo($"Fel att skapa/uppdatera {errors.Count} {label} :{string.Join(",", list)}");
        }

      }
      catch (Exception ex)
      {
        LogController.Instance.ItemError("Misslyckades med att spara " + desc, ex);
        throw;
      }

    }

    #region Method & Helper

    private void Ask(ExistsVismaModel existsmodel, ImportActionsHelper actionHelper)
    {
    }

    private void TransformFields(InvoicesModel invoicesmodel)
    {
    }

    /// <summary>
    /// Makes one InvoiceModel per Excel data row. counter is the 1-based position in DataItems, not
    /// the sheet row number, and it only appears in the debug message.
    /// </summary>
    private void LoadDataFromItems(out InvoicesModel invoicesmodel)
    {
      invoicesmodel = new InvoicesModel();

      var counter = 0;
      foreach (var row in ExcelModel.DataItems)
      {
        counter++;
        var id = row.GetValueAsString(E.ExcelFields.INVOICE_DOCUMENT_ID);

        try
        {
          try
          {
            // CreateInvoicesModel catches its own errors and then doesn't add the row, so a bad
            // row is skipped and the loop goes on with the next one.
            CreateInvoicesModel(invoicesmodel, row, id);
          }
          catch (Exception ex)
          {
            LogController.Instance.ItemDebug(string.Format("Kunde inte ladda fakturainformation från Excel-filen för rad {0}", counter), ex);
          }
        }
        catch
        { }
      }



    }

    private InvoiceModel CreateInvoicesModel(InvoicesModel invoicesmodel, ExcelDataItem row, string id)
    {
      // Keeps the sheet row number of the source row on the model.
      InvoiceModel model = new InvoiceModel();// Order or Invoice is determined by InvoicesModel.IsOrder.
      model.ExcelRowNo = row.RowNr;
      try
      {
        // Only writable Visma-attributed properties are filled. Each one reads the cell at its
        // attribute's ExcelField and converts it by the property's type.
        foreach (var kvp in ExcelPadAttributeHelper.VismaAttributesDict(typeof(InvoiceModel)).Where(x => !x.Value.ReadOnly))
        {
          if (kvp.Value != null)
          {
            var excelfield = kvp.Value.ExcelField;
            // Nullable types are unwrapped first, so int and int? properties both go through the
            // int branch. An empty cell then leaves the property at its default: 0 or null. Types
            // other than string, int, double, bool and DateTime are not filled.
            var proptype = Nullable.GetUnderlyingType(kvp.Key.PropertyType) != null ? Nullable.GetUnderlyingType(kvp.Key.PropertyType) : kvp.Key.PropertyType;
            if (proptype == typeof(string))
            {
              kvp.Key.SetValue(model, row.GetValueAsString(excelfield));
            }
            else if (proptype == typeof(int))
            {
              var val = row.GetValueAsInt(excelfield);
              if (val.HasValue)
              {
                kvp.Key.SetValue(model, val.Value);
              }

            }
            else if (proptype == typeof(int?))
            {
              kvp.Key.SetValue(model, row.GetValueAsInt(excelfield));
            }
            else if (proptype == typeof(double))
            {
              var val = row.GetValueAsDouble(excelfield);
              if (val.HasValue)
              {
                kvp.Key.SetValue(model, val.Value);
              }
            }
            else if (proptype == typeof(double?))
            {
              kvp.Key.SetValue(model, row.GetValueAsDouble(excelfield));
            }
            else if (proptype == typeof(bool))
            {
              var val = row.GetValueAsBoolean(excelfield);
              if (val.HasValue)
              {
                kvp.Key.SetValue(model, val.Value);
              }
            }
            else if (proptype == typeof(bool?))
            {
              kvp.Key.SetValue(model, row.GetValueAsBoolean(excelfield));
            }
            else if (proptype == typeof(DateTime))
            {
              var val = row.GetValueAsDateTime(excelfield);
              if (val.HasValue)
              {
                kvp.Key.SetValue(model, val.Value);
              }
            }
            else if (proptype == typeof(DateTime?))
            {
              kvp.Key.SetValue(model, row.GetValueAsDateTime(excelfield));
            }
          }
        }

        // The model is added only after every property has been set; an exception in any
        // conversion keeps the row out of invoicesmodel.
        invoicesmodel.Add(model);
      }
      catch (Exception ex)
      {
        LogController.Instance.ItemError("Kunde inte ladda artikeladata från Excel-filen", ex);
      }
      return model;
    }

    #endregion

    #region Update


    /// <summary>
    /// Updates import file with invoicenumbers and status.
    /// </summary>
    internal void UpdateWithInvoiceKeys(String path, String sheetname, SaveToVismaResultsModel res)
    {

      // The kind decides the header text, "Resultat ordernr." or "Resultat fakturanr.". Every
      // error is logged and caught at the end, so this method never throws to its caller.
      try
      {
        // Create the key objects to save back
        var kind = res.HasRegistry(E.ExcelPadRegistrys.E804_OrdersImport) ? "order" : "faktura";

        LogController.Instance.ItemInfo($"Skriver tillbaka {kind}information till importfil.");
        bool saveWithError = false;
        // FileResource gives a temporary file name, here with an xlsx extension. The workbook is
        // saved there first so the original is not overwritten if the save fails.
        using (FileResource ff = new FileResource {  })
        {
          ff.ChangeExtension("xlsx");

          // FileShare.ReadWrite lets the source be read even while another program has it open for
          // writing.
          using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
          using (ExcelPackage ep = new ExcelPackage(fs))
          {
            //Check if sheet name is not null or empty            

            var ws = String.IsNullOrWhiteSpace(sheetname) ? ep.Workbook.Worksheets.First() : ep.Workbook.Worksheets[sheetname];
            if (null == ws)
            {
              // A blank sheetname picks the first worksheet. A named sheet that isn't found gives
              // null, which is logged and turned into an exception.
              LogController.Instance.ItemError($"Kunde inte hitta sheet med namn {sheetname:s} för sökväg {path:s}");
              throw new Exception("Kunde inte hitta blad");
            }


            // Only CHECKSUM items carry the per-document result keys and checksums written below.
            var items = res.Items.Where(w => w.MessageType == E.MessageType.CHECKSUM).ToList();

            var colnames = ExcelController.GetColumnNames(ws);

            // IndexOf returns -1 when the header is absent, which makes colstart 0. Then a new
            // column is added after the last one: with 5 columns, the header goes to column 6.
            var colstart = colnames.IndexOf($"Resultat {kind}nr.") + 1;
            if (colstart == 0)
            {
              // Behöver lägga till kolumn i båda fallen
              colstart = colnames.Count() + 1;
              ws.Cells[1, colstart].Value = $"Resultat {kind}nr.";
            }

            // Row 1, next to the header, gets the sum of checksums, counting each ResultKey once.
            // Keys 1001, 1001 and 1002 with checksums 10, 10 and 5 give 15.
            ws.Cells[1, colstart + 1].Value = items.Where(q => q.Value is InvoiceResultItem).Select(q => (InvoiceResultItem)q.Value).GroupBy(g => g.ResultKey).Select(n => n.First()).Sum(s => s.CheckSum);

            foreach (var item in items)
            {
              var invr = item.Value as InvoiceResultItem;
              if (invr != null)
              {
                // Items with no row number, or -1, are left out of the per-row results but still
                // count in the checksum total.
                if (null != invr.ExcelRowNo && invr.ExcelRowNo != -1)
                {
                  ws.Cells[invr.ExcelRowNo.Value, colstart].Value = invr.ResultKey;
                }
              }
            }


            try
            {
              FileInfo fio = new System.IO.FileInfo(ff.Filename);
              ep.SaveAs(fio);
            }
            catch (Exception exio)
            {
              // A failed save leaves saveWithError set, so the original file stays where it is and
              // the temporary copy is not moved.
              saveWithError = true;
              LogController.Instance.ItemError("Misslyckades spara återläsningsdata:" + exio.Message, exio);
            }
          }

          // The saved copy takes the original's place only when the save succeeded.
          if (!saveWithError)
            MoveFile(path, ff);
        }
      }
      catch (Exception ex)
      {
        LogController.Instance.ItemError("Misslyckades", ex);
      }
    }

    /// <summary>
    /// Renames the original to path + ".old", then moves the saved copy into the original path, so
    /// "inv.xlsx" becomes "inv.xlsx.old". An earlier .old file is deleted first, because File.Move
    /// throws when the target exists. Exceptions from these steps are caught and not passed on.
    /// </summary>
    private static void MoveFile(string path, FileResource ff)
    {
      try
      {

        var newPath = path + ".old";

        if (System.IO.File.Exists(newPath))
        {
          System.IO.File.Delete(newPath);
        }

        System.IO.File.Move(path, newPath);
        System.IO.File.Move(ff.Filename, path);

      }
      catch
      {
      }
    }

    #endregion

    /// <summary>
    /// The customer record that CustomerHelper fills for the existence check. KUNDNR is read by
    /// column name; DBNull becomes an empty string, and trailing spaces are trimmed so padded
    /// database values match the Excel input.
    /// </summary>
    private class CustomerLM : ICustomerCacheModel
    {
      public string CustomerNo { get; private set; }

      public void CreateFrom(DataRow r)
      {
        this.CustomerNo = r["KUNDNR"] == DBNull.Value ? string.Empty : r["KUNDNR"].ToString().TrimEnd();
      }
    }
  }

  #endregion
}
