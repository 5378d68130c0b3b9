/*
 * Moves discount agreements and their rows between an Excel sheet and Visma Administration in both
 * directions. For import, LoadFromExcel fills ExcelModel, then SaveToVisma splits the sheet by row
 * type into agreement heads and agreement rows, checks field lengths and required fields, and asks
 * the Visma caches which keys already exist. ImportActionsHelper turns that existence into add,
 * update, nothing, delete or cancel decisions, and heads are then written before rows. For export,
 * LoadFromVisma fills DiscountAgreementsModel and SaveToExcel builds a fresh sheet through
 * ExcelBuilder. Outcomes are gathered as items in one SaveToVismaResultsModel that is returned to
 * the caller.
 */
using BELNOLIOCommonClasses.Logging;
using BelnolioAdkLib.Extensions;
using RegisterVACommon;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models.Excel;
using RegisterVAExcelPad.Models.Excel.ExcelItems;
using RegisterVAExcelPad.Models.Excel.ExcelModels;
using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Models.Visma;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExcelPadRegistrys = RegisterVACommon.E.ExcelPadRegistrys;
using ExcelPadAddUpdateAction = RegisterVACommon.E.ExcelPadAddUpdateAction;
using MessageType = RegisterVACommon.E.MessageType;
using ExistenceType = RegisterVACommon.E.ExistenceType;
using ExcelFields = RegisterVACommon.E.ExcelFields;

namespace RegisterVAExcelPad.Mediators
{
  /// <summary>
  /// Mediator för rabatter
  /// </summary>
  public class DiscountAgreementMediator : IMediator, IDisposable
  {
    /// <summary>
    /// Inläst excel
    /// </summary>
    public ExcelDiscountAgreementModel ExcelModel { get; private set; }

    /// <summary>
    /// Model mot Visma
    /// </summary>
    public DiscountAgreementsModel DiscountAgreementsModel { get; private set; }

    /// <summary>
    /// Creates an empty DiscountAgreementsModel up front, so GenerateExcelModel, LoadFromVisma and
    /// Dispose have a non-null model to work on even if nothing has been loaded yet.
    /// </summary>
    public DiscountAgreementMediator()
    {
      DiscountAgreementsModel = new DiscountAgreementsModel();
    }

    /// <summary>
    /// Genererar en excel-modell baserat på aktuell data
    /// </summary>
    public IExcelFileModel GenerateExcelModel()
    {
      // Columns are added from the defaults first, then the data is taken from this mediator, so
      // the sheet's content reflects whatever the mediator holds at call time.
      var builder = ExcelBuilder.Create<ExcelDiscountAgreementModel>();

      builder.AddColumnsFromDefault(this);
      builder.AddDataFromMediator(this);

      return builder.ExcelModel;
    }

    /// <summary>
    /// Laddar från Excel-fil via sökväg
    /// </summary>
    public void LoadFromExcel(string path)
    {
      try
      {
        // A new model is created on every load, so rows from an earlier sheet never mix with the
        // new one; if loading throws, ExcelModel is left as this new instance rather than the
        // previous one.
        ExcelModel = new ExcelDiscountAgreementModel();
        // The sheet name comes from the DiscountImportSheet setting rather than from the caller;
        // the other overload takes it explicitly.
        ExcelModel.LoadFromExcel(path, Globals.Instance.Settings.DiscountImportSheet, true);
      }
      catch (Exception ex)
      {
        LogController.Instance.ItemError($"Kunde inte ladda rabattavtal från Excel-filen: {ex.Message}", ex);
        throw;
      }
    }

    /// <summary>
    /// Same load as the overload above, but with a caller-chosen sheet and wrapped in a log
    /// category.
    /// </summary>
    public void LoadFromExcel(string path, string sheet)
    {
      LogController.Instance.CategoryOpen("Laddar rabattavtal från Excel-filen");

      try
      {
        LogController.Instance.ItemInfo($"Laddar Excel-fil från sökväg {path} och blad {sheet}");
        ExcelModel = new ExcelDiscountAgreementModel();
        ExcelModel.LoadFromExcel(path, sheet, true);
      }
      catch (Exception ex)
      {
        LogController.Instance.ItemError("Kunde inte ladda rabattavtal", ex);
        throw;
      }
      finally
      {
        // Closing in finally keeps the log category balanced even when the load fails and the
        // exception is rethrown.
        LogController.Instance.CategoryClose();
      }
    }

    /// <summary>
    /// Laddar från Visma alla nödvändiga objekt
    /// </summary>
    public void LoadFromVisma()
    {
      LogController.Instance.CategoryOpen("Laddar rabattavtal från Visma Administration");

      try
      {
        // The inner catch logs the specific step that failed and the outer catch adds a general
        // message, so one failure produces two error entries before it is rethrown.
        try
        {
          LogController.Instance.ItemInfo("Laddar rabattavtal");
          // The agreement list is loaded first; LoadAllChildren is called on that same model
          // afterwards.
          DiscountAgreementsModel.LoadAllBySQL();
          DiscountAgreementsModel.LoadAllChildren();
        }
        catch (Exception ex)
        {
          LogController.Instance.ItemError($"Misslyckades med att ladda rabattavtal", ex);
          throw;
        }
      }
      catch (Exception ex)
      {
        LogController.Instance.ItemError("Kunde inte ladda data från Visma", ex);
        throw;
      }
      finally
      {
        LogController.Instance.CategoryClose();
        // Progress reporting is stopped in finally, so a failed load does not leave progress
        // running.
        LogController.Instance.ProgressEventStop();
      }
    }

    /// <summary>
    /// Sparar till Excel-fil
    /// </summary>
    public void SaveToExcel(string path)
    {
      LogController.Instance.CategoryOpen("Sparar data till Excel");

      try
      {
        LogController.Instance.ItemInfo("Skapar Excel-fil från standardvärden");
        // Regenerates ExcelModel from the current data, replacing any sheet loaded earlier; a
        // later SaveToVisma would then work on this generated model.
        ExcelModel = (ExcelDiscountAgreementModel)GenerateExcelModel();
        ExcelModel.SaveToExcel(path);
      }
      catch (Exception ex)
      {
        LogController.Instance.ItemError($"Kunde inte spara till Excel", ex);
        throw;
      }
      finally
      {
        LogController.Instance.CategoryClose();
      }
    }

    /// <summary>
    /// Ej implementerad i denna mediator
    /// </summary>
    /// <exception cref="NotImplementedException"></exception>
    public void SaveToExcel(string path, ExportTemplate template)
    {
      throw new NotImplementedException();
    }


    /// <summary>
    /// Sparar till Visma Administration
    /// </summary>
    public SaveToVismaResultsModel SaveToVisma()
    {
      LogController.Instance.CategoryOpen("Importerar Excel-fil till Visma Administration");

      try
      {
        List<DiscountAgreementModel> dm;
        List<DiscountAgreementRowModel> r;
        SaveToVismaResultsModel resmodel = new SaveToVismaResultsModel();
        ExistsVismaModel existsVisma = new ExistsVismaModel();

        // SaveToVisma requires a prior LoadFromExcel that produced at least one data row;
        // otherwise it throws before anything is logged as imported.
        if (ExcelModel == null || ExcelModel.DataItems == null || ExcelModel.DataItems.Count == 0)
        {
          throw new ArgumentNullException("Excelmodel needs to be loaded first");
        }


        try
        {
          LogController.Instance.ItemInfo("Laddar data från Excel-filen");
          LoadDataFromItems(out dm, out r);
        }
        catch (Exception ex)
        {
          LogController.Instance.ItemError("Kunde inte ladda data från Excel-filen.", ex);
          throw;
        }

        // Both kinds of row are required: a sheet holding only agreement heads stops here with an
        // ERROR item, and one holding only agreement rows stops at the next check, both with
        // CancelBeforeImport set.
        if (dm == null || dm.Count == 0)
        {
          resmodel.Items.Add(new SaveToVismaResultsModelItem("Inga rader som har nyckelvärde i filen.", MessageType.ERROR, ExcelPadRegistrys.DISCOUNTAGREEMENT, "Inga rader"));
          resmodel.CancelBeforeImport = true;
          return resmodel;
        }

        if (r == null || r.Count == 0)
        {
          resmodel.Items.Add(new SaveToVismaResultsModelItem("Inga rader som har nyckelvärde i filen.", MessageType.ERROR, ExcelPadRegistrys.DISCOUNTAGREEMENT_ROW, "Inga rader"));
          resmodel.CancelBeforeImport = true;
          return resmodel;
        }

        ImportActionsHelper actionsHelper;


        try
        {
          LogController.Instance.ItemInfo("Validerar data mot valideringsregler före import");
          // Rule checks run first because, in truncation mode, they shorten over-long strings in
          // place; the field checks and existence lookups that follow then see the shortened
          // values.
          resmodel.Items.AddRange(ValidateRules(dm));
          resmodel.Items.AddRange(ValidateRules(r));
          resmodel.Items.AddRange(ValidateFields(dm));
          resmodel.Items.AddRange(ValidateFields(r));

          // Only VALIDATION items stop the import; WARNING items from automatic truncation let it
          // continue.
          if (resmodel.HasMessageType(MessageType.VALIDATION))
          {
            LogController.Instance.ItemInfo("Hittade valideringsfel, avbryter import. Kontrollera fel och försök igen.");
            resmodel.CancelBeforeImport = true;
            return resmodel;
          }

          LogController.Instance.ItemInfo("Kontrollerar vad som finns och inte finns i Visma");
          // Existence results for heads and rows go into one ExistsVismaModel, which is both
          // returned to the caller and used by ImportActionsHelper to pick an action per key.
          existsVisma.Items.AddRange(ValidateExistence(dm));
          existsVisma.Items.AddRange(ValidateExistence(r));
          resmodel.Exists = existsVisma;
          actionsHelper = new ImportActionsHelper(existsVisma);

          LogController.Instance.ItemInfo("Kollar efter avbrytsregler");
          // A single CANCEL decision for any key stops the whole import, not just that key.
          if (actionsHelper.Has(ExcelPadAddUpdateAction.CANCEL))
          {
            LogController.Instance.ItemInfo("Hittade matchande avbrytsregler, avbryter import. Kontrollera fel och försök igen.");
            resmodel.Items.AddRange(actionsHelper.GenerateResultsFromCancel());
            resmodel.CancelBeforeImport = true;
            return resmodel;
          }
          else
          {
            LogController.Instance.ItemInfo("Hittade inga matchande avbrytsregler, fortsätter.");
          }
        }
        catch (Exception ex)
        {
          LogController.Instance.ItemError("Kunde inte validera data.", ex);
          throw;
        }

        try
        {
          try
          {
            // Heads are imported before rows; each step has its own catch that logs and carries
            // on, so a failure with heads still lets rows be attempted and neither failure reaches
            // the outer catch.
            ImportAgreements(resmodel, dm, actionsHelper);
          }
          catch (Exception ex)
          {
            LogController.Instance.ItemError($"Kunde inte importera rabattavtal", ex);
          }

          try
          {
            ImportAgreementRows(resmodel, r, actionsHelper);
          }
          catch (Exception ex)
          {
            LogController.Instance.ItemError($"Kunde inte importera rabattavtalsrader", ex);
          }


          return resmodel;
        }
        catch (Exception ex)
        {
          LogController.Instance.ItemError("Problem vid import", ex);
          throw;
        }

      }
      finally
      {
        LogController.Instance.CategoryClose();
      }
    }

    /// <summary>
    /// Importerar rader
    /// </summary>
    private void ImportAgreementRows(SaveToVismaResultsModel resmodel, List<DiscountAgreementRowModel> r, ImportActionsHelper actionHelper)
    {
      try
      {
        // Maps an upper-cased Key2 to the reasons that row cannot be imported; any key present
        // here is skipped and reported as NOTHING.
        Dictionary<string, List<string>> keyskipdict = new Dictionary<string, List<string>>();

        foreach (var item in r)
        {
          if (!string.IsNullOrEmpty(item.Pricelist))
          {
            // The caches are queried with the upper-cased value; an empty price list, article
            // group or article number is not looked up at all.
            if (!PriceListsModel.Instance.Cache.TryGetValue(item.Pricelist.ToUpper(), out var pricelist))
            {
              if (!keyskipdict.ContainsKey(item.Key2.ToUpper()))
              {
                keyskipdict.Add(item.Key2.ToUpper(), new List<string>());
              }

              keyskipdict[item.Key2.ToUpper()].Add($"Prislista {item.Pricelist} existerar inte i Visma");
            }
          }

          if (!string.IsNullOrEmpty(item.ArticleGroup))
          {
            if (!ArticleGroupsModel.Instance.Cache.TryGetValue(item.ArticleGroup.ToUpper(), out var articlegrp))
            {
              if (!keyskipdict.ContainsKey(item.Key2.ToUpper()))
              {
                keyskipdict.Add(item.Key2.ToUpper(), new List<string>());
              }

              keyskipdict[item.Key2.ToUpper()].Add($"Artikelgrupp {item.ArticleGroup} existerar inte i Visma");
            }
          }

          if (!string.IsNullOrEmpty(item.ArticleNumber))
          {
            if (!ArticlesModel.Instance.Cache.TryGetValue(item.ArticleNumber.ToUpper(), out var art))
            {
              if (!keyskipdict.ContainsKey(item.Key2.ToUpper()))
              {
                keyskipdict.Add(item.Key2.ToUpper(), new List<string>());
              }

              keyskipdict[item.Key2.ToUpper()].Add($"Artikel {item.ArticleNumber} existerar inte i Visma");
            }
          }


        }

        // Skipping is by Key2, so when several sheet rows share a Key2 and one of them has a
        // missing reference, all of them are left out.
        DiscountAgreementRowModel[] toimport = r.Where(x => !keyskipdict.ContainsKey(x.Key2.ToUpper())).ToArray();
        HashSet<string> deletedheads = actionHelper.Get(ExcelPadRegistrys.DISCOUNTAGREEMENT, ExcelPadAddUpdateAction.DELETE);
        // Group rows are flagged first and then every row with an article number is set back to
        // false, so a row holding both an article group and an article number ends up as an
        // article discount.
        toimport.Where(x => !string.IsNullOrEmpty(x.ArticleGroup)).ToList().ForEach(x => x.ArticleGroupDiscount = true);
        toimport.Where(x => !string.IsNullOrEmpty(x.ArticleNumber)).ToList().ForEach(x => x.ArticleGroupDiscount = false);
        // Deletions are taken from the full row list rather than from toimport, so a row marked
        // for removal is still removed even if one of its references is missing; rows whose Key2
        // is in the DELETE set for agreement heads are left out here.
        IEnumerable<DiscountAgreementRowModel> deleterows = r.Where(x => x.Delete).Where(x => !deletedheads.Contains(x.Key2.ToUpper()));
        IEnumerable<DiscountAgreementRowModel> createupdate = toimport.Where(x => !x.Delete);

        // These sequences are lazy and are re-run for each Count and ToArray; the skip figure
        // counts distinct keys, not rows, so three skipped rows sharing one Key2 show as 1.
        LogController.Instance.ItemInfo($"Rabattavtalsrader: Skapar/ Uppdaterar {createupdate.Count()}, Gör inget med {keyskipdict.Count}, Raderar {deleterows.Count()} ");

        if (createupdate.Count() > 0)
        {
          //Skapa och uppdatera rabattavtalsrader
          var createupdateitems = DiscountAgreementRowModel.Save(createupdate.ToArray());
          resmodel.Items.AddRange(createupdateitems);
        }

        if (deleterows.Count() > 0)
        {
          //Radera rabattavtalsrader   
          var deleteitems = DiscountAgreementRowModel.Remove(deleterows.ToArray());
          resmodel.Items.AddRange(deleteitems);
        }

        //// Registrera de som vi avbryter med att ska göra inget med
        foreach (var item in keyskipdict)
        {
          foreach (var reason in item.Value)
          {
            // One NOTHING item is added per reason, so a key missing both its price list and its
            // article gets two items.
            resmodel.Items.Add(new SaveToVismaResultsModelItem($"Gör inget med rabattavtalsrad {item.Key}, {reason} i enlighet med inställningarna", MessageType.ACTION, ExcelPadRegistrys.DISCOUNTAGREEMENT_ROW, ExcelPadAddUpdateAction.NOTHING, item.Key));
          }

        }
      }
      catch (Exception ex)
      {
        LogController.Instance.ItemError("Misslyckades med att spara rabattavtal", ex);
        throw;
      }

    }

    /// <summary>
    /// Validerar fält
    /// </summary>
    private SaveToVismaResultsModelItem[] ValidateFields(List<DiscountAgreementModel> dm)
    {
      List<SaveToVismaResultsModelItem> validations = new List<SaveToVismaResultsModelItem>();
      if (dm == null || dm.Count == 0)
      {
        return validations.ToArray();
      }

      foreach (DiscountAgreementModel item in dm)
      {
        // For heads, only the code is required; the other fields are left to the rule checks and
        // Visma.
        if (string.IsNullOrEmpty(item.Code))
        {
          validations.Add(new SaveToVismaResultsModelItem($"Rabattavtalsrad \"{item.ToString()}\" har ingen kod", MessageType.VALIDATION, ExcelPadRegistrys.DISCOUNTAGREEMENT, item.Key, item));
        }
      }

      return validations.ToArray();
    }

    /// <summary>
    /// Validerar fält
    /// </summary>
    private SaveToVismaResultsModelItem[] ValidateFields(List<DiscountAgreementRowModel> dm)
    {
      List<SaveToVismaResultsModelItem> validations = new List<SaveToVismaResultsModelItem>();
      if (dm == null || dm.Count == 0)
      {
        return validations.ToArray();
      }

      foreach (DiscountAgreementRowModel item in dm)
      {
        // The four checks are independent, so one row can yield up to four VALIDATION items; a row
        // lacking code, article group and number, discount and price list yields all four.
        if (string.IsNullOrEmpty(item.Code))
        {
          validations.Add(new SaveToVismaResultsModelItem($"Rabattavtalsrad \"{item.ToString()}\" har ingen kod", MessageType.VALIDATION, ExcelPadRegistrys.DISCOUNTAGREEMENT_ROW, item.Key, item));
        }

        // Either an article group or an article number is enough; only a row lacking both fails.
        if (string.IsNullOrEmpty(item.ArticleGroup) && string.IsNullOrEmpty(item.ArticleNumber))
        {
          validations.Add(new SaveToVismaResultsModelItem($"Rabattavtalsrad \"{item.ToString()}\" har inget artikelnummer eller artikelgrupp", MessageType.VALIDATION, ExcelPadRegistrys.DISCOUNTAGREEMENT_ROW, item.Key, item));
        }

        if (!item.Rowdiscount.HasValue)
        {
          validations.Add(new SaveToVismaResultsModelItem($"Rabattavtalsrad \"{item.ToString()}\" har ingen rabatt", MessageType.VALIDATION, ExcelPadRegistrys.DISCOUNTAGREEMENT_ROW, item.Key, item));
        }

        if (string.IsNullOrEmpty(item.Pricelist))
        {
          validations.Add(new SaveToVismaResultsModelItem($"Rabattavtalsrad \"{item.ToString()}\" har ingen prislista", MessageType.VALIDATION, ExcelPadRegistrys.DISCOUNTAGREEMENT_ROW, item.Key, item));
        }
      }

      return validations.ToArray();
    }

    /// <summary>
    /// Ej implementerad i denna typ
    /// </summary>
    /// <exception cref="NotImplementedException"></exception>
    public void SerializeToXML()
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Rensar allocerade resurser
    /// </summary>
    public void Dispose()
    {
      // Releases the cache held by DiscountAgreementsModel; the model itself stays assigned.
      DiscountAgreementsModel.DisposeCache();
    }

    /// <summary>
    /// Importerar rabattavtal
    /// </summary>
    private void ImportAgreements(SaveToVismaResultsModel resmodel, List<DiscountAgreementModel> dm, ImportActionsHelper actionHelper)
    {
      try
      {
        // Skapa
        HashSet<string> add = actionHelper.Get(ExcelPadRegistrys.DISCOUNTAGREEMENT, ExcelPadAddUpdateAction.ADD);

        // Uppdatera
        HashSet<string> update = actionHelper.Get(ExcelPadRegistrys.DISCOUNTAGREEMENT, ExcelPadAddUpdateAction.UPDATE);

        // Gör inget
        HashSet<string> nothing = actionHelper.Get(ExcelPadRegistrys.DISCOUNTAGREEMENT, ExcelPadAddUpdateAction.NOTHING);

        // Ta bort
        HashSet<string> delete = new HashSet<string>();

        // Every head reaching this point has a code, since an empty code raised a VALIDATION item
        // that cancelled the import. Grouping by upper-cased code keeps the first sheet row per
        // code, so for codes "ab" and "AB" only the first row decides whether the agreement is
        // deleted.
        var dictagreements = dm.GroupBy(x => x.Code.ToUpper()).ToDictionary(x => x.Key, x => x.FirstOrDefault());

        // An existing agreement (in the update set) whose sheet row is marked for removal is moved
        // to the delete set; an agreement not yet in Visma that is marked for removal is simply
        // not created.
        foreach (var item in update)
        {
          if (dictagreements.TryGetValue(item.ToUpper(), out DiscountAgreementModel discountAgreement))
          {
            if (discountAgreement.Delete)
            {
              delete.Add(item.ToUpper());
            }
          }
        }

        // Removes the moved keys so an agreement is never both updated and deleted in the same
        // run.
        update = new HashSet<string>(update.Except(delete));

        LogController.Instance.ItemInfo($"Rabattavtal: Skapar {add.Count}, Uppdaterar {update.Count}, Gör inget med {nothing.Count}, Tar bort: {delete.Count} ");

        if (add.Count > 0)
        {
          //Skapa rabattavtal
          var additems = DiscountAgreementModel.Save(dm.Where(x => add.Contains(x.Code.ToUpper())).Where(x => !x.Delete).ToArray());
          resmodel.Items.AddRange(additems);
        }

        if (update.Count > 0)
        {
          //Uppdatera rabattavtal
          var updateitems = DiscountAgreementModel.Save(dm.Where(x => update.Contains(x.Code.ToUpper())).ToArray());
          resmodel.Items.AddRange(updateitems);
        }

        if (delete.Count > 0)
        {
          //Ta bort rabattavtal
          var deleteitems = DiscountAgreementModel.Remove(dm.Where(x => delete.Contains(x.Code.ToUpper())).ToArray());
          resmodel.Items.AddRange(deleteitems);
        }

        //// Registrera de som vi avbryter med att ska göra inget med
        foreach (var item in nothing)
        {
          resmodel.Items.Add(new SaveToVismaResultsModelItem($"Gör inget med rabattavtal {item.ToString()} i enlighet med inställningarna", MessageType.ACTION, ExcelPadRegistrys.DISCOUNTAGREEMENT, ExcelPadAddUpdateAction.NOTHING, item));
        }

      }
      catch (Exception ex)
      {
        LogController.Instance.ItemError("Misslyckades med att spara rabattavtal", ex);
        throw;
      }
    }


    private IEnumerable<SaveToVismaResultsModelItem> ValidateRules(List<DiscountAgreementRowModel> dm)
    {
      List<SaveToVismaResultsModelItem> msgs = new List<SaveToVismaResultsModelItem>();
      // Callers must pass a non-empty list, since First throws on an empty one; SaveToVisma only
      // calls this after checking both lists have items. Properties and their Visma attributes are
      // read from the first item's runtime type and reused for all items.
      var proptoattr = ExcelPadAttributeHelper.VismaAttributesDict(dm.First().GetType());
      var proparr = dm.First().GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

      foreach (var item in dm)
      {
        // Each public property is measured by the length of its ToString text; a null value counts
        // as 0.
        var values = proparr.ToDictionary(x => x, x => (x.GetValue(item) ?? string.Empty).ToString().Length);

        foreach (var value in values)
        {
          if (proptoattr.TryGetValue(value.Key, out VismaAttribute attr))
          {
            // Only text-length limits are checked: attributes with decimals, without a MaxLength
            // or marked read-only are skipped, and the next check further limits it to string
            // properties.
            if (!(attr.NumDecimals > 0) && attr.MaxLength.HasValue && !attr.ReadOnly)
            {
              if (value.Value > attr.MaxLength && attr.MaxLength.HasValue && value.Key.PropertyType == typeof(string))
              {
                //Ok här har vi problem, tydligen för lång text. Hantera detta gentemot inställning
                if (Globals.Instance.Settings.DiscountAgreementLongTextMode == 1)
                {
                  //Ta inställningen att korta ner fälten. Om det är string 
                  int max = attr.MaxLength.Value;
                  try
                  {
                    // With MaxLength 20 and a 25-character value, the first 20 characters are
                    // written back into the property, so the model sent to Visma carries the
                    // shortened text.
                    string longdata = value.Key.GetValue(item).ToString().Substring(0, max);
                    value.Key.SetValue(item, longdata);
                    msgs.Add(new SaveToVismaResultsModelItem($"Fält {attr.Name} är för långt. Kortades ner automatiskt.", MessageType.WARNING, ExcelPadRegistrys.DISCOUNTAGREEMENT, item.Key, item));
                  }
                  catch (Exception ex)
                  {
                    LogController.Instance.ItemError($"Kunde inte kort ner fält {attr.Name} för rabattavtal {item.Key}", ex);
                  }
                }

                if (Globals.Instance.Settings.DiscountAgreementLongTextMode == 0)
                {
                  // With MaxLength 20 and a 25-character value, the message reports 25 given and
                  // 20 allowed.
                  msgs.Add(new SaveToVismaResultsModelItem($"Fält {attr.Name} är för långt. Angivet {value.Value} får max vara {attr.MaxLength}", MessageType.VALIDATION, ExcelPadRegistrys.DISCOUNTAGREEMENT, item.Key, item));
                }
              }
            }
          }
        }
      }

      return msgs.ToArray();
    }

    /// <summary>
    /// Validerar regler
    /// </summary>
    private IEnumerable<SaveToVismaResultsModelItem> ValidateRules(List<DiscountAgreementModel> dm)
    {
      List<SaveToVismaResultsModelItem> msgs = new List<SaveToVismaResultsModelItem>();
      // Same length checks as for rows above; the list must be non-empty because of First, and in
      // mode 1 the heads are shortened in place before import.
      var proptoattr = ExcelPadAttributeHelper.VismaAttributesDict(dm.First().GetType());
      var proparr = dm.First().GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

      foreach (var item in dm)
      {
        var values = proparr.ToDictionary(x => x, x => (x.GetValue(item) ?? string.Empty).ToString().Length);

        foreach (var value in values)
        {
          if (proptoattr.TryGetValue(value.Key, out VismaAttribute attr))
          {
            if (!(attr.NumDecimals > 0) && attr.MaxLength.HasValue && !attr.ReadOnly)
            {
              if (value.Value > attr.MaxLength && attr.MaxLength.HasValue && value.Key.PropertyType == typeof(string))
              {
                //Ok här har vi problem, tydligen för lång text. Hantera detta gentemot inställning
                if (Globals.Instance.Settings.DiscountAgreementLongTextMode == 1)
                {
                  //Ta inställningen att korta ner fälten. Om det är string 
                  int max = attr.MaxLength.Value;
                  try
                  {
                    string longdata = value.Key.GetValue(item).ToString().Substring(0, max);
                    value.Key.SetValue(item, longdata);
                    msgs.Add(new SaveToVismaResultsModelItem($"Fält {attr.Name} är för långt. Kortades ner automatiskt.", MessageType.WARNING, ExcelPadRegistrys.DISCOUNTAGREEMENT, item.Key, item));
                  }
                  catch (Exception ex)
                  {
                    LogController.Instance.ItemError($"Kunde inte kort ner fält {attr.Name} för rabattavtal {item.Key}", ex);
                  }
                }

                if (Globals.Instance.Settings.DiscountAgreementLongTextMode == 0)
                {
                  msgs.Add(new SaveToVismaResultsModelItem($"Fält {attr.Name} är för långt. Angivet {value.Value} får max vara {attr.MaxLength}", MessageType.VALIDATION, ExcelPadRegistrys.DISCOUNTAGREEMENT, item.Key, item));
                }
              }
            }
          }
        }
      }

      return msgs.ToArray();
    }



    /// <summary>
    /// Validerar om agreement existerar eller inte
    /// </summary>
    private IEnumerable<ExistsVismaModelItem> ValidateExistence(List<DiscountAgreementModel> dm)
    {
      List<ExistsVismaModelItem> msgs = new List<ExistsVismaModelItem>();

      if (dm == null || dm.Count == 0)
      {
        return msgs.ToArray();
      }

      // Heads without a code are left out, and the rest are grouped by upper-cased key, so each
      // distinct key gives exactly one existence item carrying all sheet rows for that key.
      var grouped = dm.Where(x => !string.IsNullOrEmpty(x.Code)).GroupBy(x => x.Key.ToUpper());

      foreach (var group in grouped)
      {
        // The lookup goes to the shared DiscountAgreementsModel.Instance cache, not to this
        // mediator's DiscountAgreementsModel property.
        if (!DiscountAgreementsModel.Instance.AgreementCache.TryGetValue(group.Key, out DiscountAgreementModel a))
        {
          msgs.Add(new ExistsVismaModelItem($"Rabattavtal {group.Key} existerar inte i Visma", ExistenceType.DOES_NOT_EXIST, ExcelPadRegistrys.DISCOUNTAGREEMENT, group.Key, group));
        }
        else
        {
          msgs.Add(new ExistsVismaModelItem($"Rabattavtal {group.Key} existerar i Visma", ExistenceType.EXISTS, ExcelPadRegistrys.DISCOUNTAGREEMENT, group.Key, group));
        }
      }

      return msgs.ToArray();

    }


    /// <summary>
    /// Validerar om agreement existerar eller inte
    /// </summary>
    private IEnumerable<ExistsVismaModelItem> ValidateExistence(List<DiscountAgreementRowModel> dm)
    {
      List<ExistsVismaModelItem> msgs = new List<ExistsVismaModelItem>();

      if (dm == null || dm.Count == 0)
      {
        return msgs.ToArray();
      }

      // Unlike heads, rows are not grouped: every row with a code gives its own existence item,
      // looked up by Key2 as it stands and reported under Key.
      var trimmed = dm.Where(x => !string.IsNullOrEmpty(x.Code)).ToArray();

      foreach (var item in trimmed)
      {
        if (!DiscountAgreementsModel.Instance.AgreementRowCache.TryGetValue(item.Key2, out DiscountAgreementRowModel r))
        {
          msgs.Add(new ExistsVismaModelItem($"Rabattavtal {item.ToString()} existerar inte i Visma", ExistenceType.DOES_NOT_EXIST, ExcelPadRegistrys.DISCOUNTAGREEMENT_ROW, item.Key, item));
        }
        else
        {
          msgs.Add(new ExistsVismaModelItem($"Rabattavtal {item.ToString()} existerar i Visma", ExistenceType.EXISTS, ExcelPadRegistrys.DISCOUNTAGREEMENT_ROW, item.Key, item));
        }
      }

      return msgs.ToArray();

    }


    private void LoadDataFromItems(out List<DiscountAgreementModel> d, out List<DiscountAgreementRowModel> r)
    {
      d = new List<DiscountAgreementModel>();
      r = new List<DiscountAgreementRowModel>();

      // Counts every data item, including skipped ones, so the number in the error log is the
      // position in DataItems rather than RowNr.
      int rownr = 0;
      foreach (ExcelDataItem item in ExcelModel.DataItems)
      {
        rownr++;
        try
        {
          var rowtype = item.GetValueAsString(ExcelFields.DISCOUNTAGREEMENT_ROW_TYPE);

          // Rows without a row type are skipped, which lets blank or comment rows sit in the sheet
          // without failing the load.
          if (string.IsNullOrEmpty(rowtype))
          {
            LogController.Instance.ItemDebug($"The row \"{item.RowNr ?? -1}\" is missing a row type, skipping");
            continue;
          }
          else
          {
            // The cell is trimmed and upper-cased and the constant upper-cased, so " row " style
            // spacing and case differences still match; any other value is skipped with a debug
            // log.
            if (rowtype.ToUpper().Trim() == DiscountAgreementModel.ROWTYPE.ToUpper())
            {
              CreateDiscountAgreementModel(d, item);
            }
            else if (rowtype.ToUpper().Trim() == DiscountAgreementRowModel.ROWTYPE.ToUpper())
            {
              CreateDiscountAgreementModelRows(r, item);
            }
            else
            {
              LogController.Instance.ItemDebug($"The row \"{item.RowNr ?? -1}\" has invalid row type, skipping");
            }
          }

        }
        catch (Exception ex)
        {
          // A failing row is only logged at debug level and the loop goes on, so a bad row is
          // dropped without appearing in the import results.
          LogController.Instance.ItemDebug($"Kunde inte ladda inköpsdata från Excel-filen för rad {rownr}", ex);
        }
      }


    }

    /// <summary>
    /// Skapar DiscountAgreementModel 
    /// </summary>
    private void CreateDiscountAgreementModel(List<DiscountAgreementModel> d, ExcelDataItem row)
    {
      try
      {

        string code = row.GetValueAsString(ExcelFields.DISCOUNTAGREEMENT_CODE);
        string pricelist = row.GetValueAsString(ExcelFields.DISCOUNTAGREEMENT_PRICELIST);
        string text = row.GetValueAsString(ExcelFields.DISCOUNTAGREEMENT_NAME);
        double? invoicedis = row.GetValueAsDouble(ExcelFields.DISCOUNTAGREEMENT_INVOICE_DISCOUNT);
        double? rowdis = row.GetValueAsDouble(ExcelFields.DISCOUNTAGREEMENT_ROW_DISCOUNT);
        string action = row.GetValueAsString(ExcelFields.DISCOUNTAGREEMENT_ACTION);

        d.Add(new DiscountAgreementModel()
        {
          Code = code,
          Invoicediscount = invoicedis,
          Pricelist = pricelist,
          Text = text,
          Rowdiscount = rowdis,
          Delete = action == "R"
        });
      }
      catch (Exception ex)
      {
        // On a read error the head is not added, so it is absent from validation and import rather
        // than reported.
        LogController.Instance.ItemDebug($"Kunde inte ladda rabattavtal från Excel-filen för: {row.RowNr ?? -1}", ex);
      }

    }


    /// <summary>
    /// Skapar DiscountAgreementModelRows 
    /// </summary>
    private void CreateDiscountAgreementModelRows(List<DiscountAgreementRowModel> d, ExcelDataItem row)
    {
      try
      {
        string code = row.GetValueAsString(ExcelFields.DISCOUNTAGREEMENT_CODE);
        string pricelist = row.GetValueAsString(ExcelFields.DISCOUNTAGREEMENT_PRICELIST);
        // The article group is read into text and the article number into text2, which are then
        // assigned to ArticleGroup and ArticleNumber below.
        string text = row.GetValueAsString(ExcelFields.DISCOUNTAGREEMENT_ARTICLE_GROUP);
        string text2 = row.GetValueAsString(ExcelFields.DISCOUNTAGREEMENT_ARTICLE_NUMBER);
        double? discount = row.GetValueAsDouble(ExcelFields.DISCOUNTAGREEMENT_ROW_DISCOUNT);
        string action = row.GetValueAsString(ExcelFields.DISCOUNTAGREEMENT_ACTION);

        d.Add(new DiscountAgreementRowModel()
        {
          Code = code,
          Pricelist = pricelist,
          Rowdiscount = discount,
          ArticleGroup = text,
          ArticleNumber = text2,
          Delete = action == "R"
        });
      }
      catch (Exception ex)
      {
        LogController.Instance.ItemDebug($"Kunde inte ladda rabattavtal från Excel-filen för: {row.RowNr ?? -1}", ex);
      }

    }

    /// <summary>
    /// Ej implementerad i denna mediator
    /// </summary>
    /// <exception cref="NotImplementedException"></exception>
    public void LoadFromVisma(ICondition c)
    {
      throw new NotImplementedException();
    }
  }
}
