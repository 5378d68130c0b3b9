/*
 * Reads a price-list sheet from Excel and turns each row into price lists that hold per-article
 * price and quantity-break items, then writes them to Visma Administration. A LoadFromExcel call
 * must come first to fill ExcelModel. SaveToVisma then builds a PriceListsModel through
 * LoadDataFromItems and CreatePricelistModels, looks up each list code in the cached Visma price
 * lists, and asks ImportActionsHelper which codes to add, update, skip or cancel on. Price lists
 * are saved before their items, and each outcome is collected in the SaveToVismaResultsModel that
 * is returned. The discount agreement methods use the same pattern of cache lookups, action sets
 * and result items for agreements and their rows.
 */
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon;
using RegisterVAExcelPad.Attributes;
using RegisterVACommon.E;
using RegisterVAExcelPad.Exceptions;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Mappings;
using RegisterVAExcelPad.Models.Excel;
using RegisterVAExcelPad.Models.Excel.ExcelItems;
using RegisterVAExcelPad.Models.Excel.ExcelModels;
using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Models.Visma;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;


namespace RegisterVAExcelPad.Mediators
{
	/// <summary>
	/// Keeps the loaded Excel model between the load and save calls. Dispose calls
	/// PriceListsModel.DisposeInstance, which is static, so it acts on the shared price-list
	/// instance whose Cache the existence checks read.
	/// </summary>
	public class PricelistMediator : IMediator, IDisposable
	{
		/// <summary>
		/// Null until a load runs. Each load replaces it before reading, so a failed load leaves
		/// the new model in place rather than the previous one.
		/// </summary>
		public ExcelPricelistModel ExcelModel { get; private set; }
		public PriceListModel PricelistModel { get; private set; }

		public PricelistMediator()
		{
			this.PricelistModel = new PriceListModel();
		}

		public IExcelFileModel GenerateExcelModel()
		{
			return null;
		}

		/// <summary>
		/// Takes the sheet name from settings. Unlike the two-argument overload it opens no log
		/// category; it logs and rethrows any failure.
		/// </summary>
		public void LoadFromExcel(String path)
		{
			try
			{
				this.ExcelModel = new ExcelPricelistModel();
				this.ExcelModel.LoadFromExcel(path, Globals.Instance.Settings.PricelistImportSheet, false);
			}
			catch (Exception ex)
			{
				LogController.Instance.ItemError("Kunde inte ladda prislistor från Excel-filen: " + ex.Message, ex);
				throw;
			}
		}

		/// <summary>
		/// Wraps the load in its own log category, which the finally block closes on both success
		/// and failure.
		/// </summary>
		public void LoadFromExcel(String path, String sheet)
		{
			LogController.Instance.CategoryOpen("Laddar prislistor från Excel-filen");
			try
			{
				LogController.Instance.ItemInfo("Laddar Excel-fil från sökväg " + path + " och blad " + sheet);
				this.ExcelModel = new ExcelPricelistModel();
				this.ExcelModel.LoadFromExcel(path, sheet, false);

			}
			catch (Exception ex)
			{
				LogController.Instance.ItemError("Kunde inte ladda prislistor", ex);
				throw;
			}
			finally
			{
				LogController.Instance.CategoryClose(string.Empty);
			}
		}
		public void Dispose()
		{
			PriceListsModel.DisposeInstance();
		}

		/// <summary>
		/// Runs the import in a fixed order: parse the rows, stop with CancelBeforeImport when
		/// nothing parsed or a cancel rule matches, check existence, then save. The sheet argument
		/// only labels the result model; the rows come from ExcelModel. Failures while parsing or
		/// validating are rethrown, but failures inside the save steps become an ERROR result item.
		/// </summary>
		public SaveToVismaResultsModel SaveToVisma(string sheet)
		{
			LogController.Instance.CategoryOpen("Importerar Excel-fil till Visma Administration");
			try
			{
				SaveToVismaResultsModel resmodel = new SaveToVismaResultsModel(sheet);
				ExistsVismaModel exists = new ExistsVismaModel();

				// Without loaded rows there is nothing to parse, so this throws instead of
				// returning results.
				if (ExcelModel == null || ExcelModel.DataItems == null || ExcelModel.DataItems.Count == 0)
				{
					throw new ArgumentNullException("Excelmodel needs to be loaded first");
				}

				PriceListsModel pricelistmodel;
				ImportActionsHelper rulesHelper;

				try
				{
					LogController.Instance.ItemInfo("Laddar data från Excel-filen");
					this.LoadDataFromItems(out pricelistmodel);
				}
				catch (Exception ex)
				{
					LogController.Instance.ItemError("Kunde inte ladda data från Excel-filen.", ex);
					throw;
				}

				// An empty parse is reported as one ERROR item, not as an exception. Example: if
				// every row lacks an article number, LoadDataFromItems adds no lists, so
				// PriceLists.Count is 0 and the run ends here.
				if (pricelistmodel == null || pricelistmodel.PriceLists.Count == 0 || pricelistmodel.PriceLists.SelectMany(x => x.Items).Count() == 0)
				{
					resmodel.Items.Add(new SaveToVismaResultsModelItem("Inga rader att importera.", E.MessageType.ERROR, ExcelPadRegistrys.PRICELIST_HEAD, "Inga rader"));
					resmodel.CancelBeforeImport = true;
					return resmodel;
				}

				try
				{
					LogController.Instance.ItemInfo("Validerar data mot valideringsregler före import");

					if (resmodel.HasMessageType(E.MessageType.VALIDATION))
					{
						LogController.Instance.ItemInfo("Hittade valideringsfel, avbryter import. Kontrollera fel och försök igen.");
						resmodel.CancelBeforeImport = true;
						return resmodel;
					}

					LogController.Instance.ItemInfo("Kontrollerar vad som finns och inte finns i Visma");
					// ImportActionsHelper is built from these existence items, and its Get results
					// later decide which codes are added, updated or skipped.
					exists.Items.AddRange(ValidatePricelistsExistence(pricelistmodel));
					resmodel.Exists = exists;

					rulesHelper = new ImportActionsHelper(exists);
					LogController.Instance.ItemInfo("Kollar efter avbrytsregler");
					// This is checked before any write, so a matching cancel rule stops the run
					// with nothing saved to Visma.
					if (rulesHelper.Has(ExcelPadAddUpdateAction.CANCEL_IMPORT))
					{
						LogController.Instance.ItemInfo("Hittade matchande avbrytsregler, avbryter import. Kontrollera fel och försök igen.");
						resmodel.Items.AddRange(rulesHelper.GenerateResultsFromCancel());
						resmodel.CancelBeforeImport = true;
						return resmodel;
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
					// A failure in either import step is logged and added as an error item.
					// Control then reaches the return below, so the caller gets whatever results
					// were collected up to that point.
					try
					{
						// Lists are saved before their items. If ImportPricelists throws,
						// ImportPricelistItems does not run.
						ImportPricelists(resmodel, pricelistmodel, rulesHelper);
						ImportPricelistItems(resmodel, pricelistmodel, rulesHelper);
					}
					catch (Exception ex)
					{
						LogController.Instance.ItemError("Misslyckades att importera prislistor", ex);
						resmodel.Items.Add(new SaveToVismaResultsModelItem("Misslyckades att importera prislistor: " + ex.Message, E.MessageType.ERROR, ExcelPadRegistrys.PRICELIST_HEAD, string.Empty, null));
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
				LogController.Instance.CategoryClose(string.Empty);
			}
		}

		/// <summary>
		/// Saves the items of every parsed list in a single call, whatever the add, update and skip
		/// sets hold. A list with no items returns early without calling Save.
		/// </summary>
		private static void ImportPricelistItems(SaveToVismaResultsModel resmodel,
			PriceListsModel pricelistmodel, ImportActionsHelper rulesHelper)
		{
			try
			{
				var items = pricelistmodel.PriceLists.SelectMany(x => x.Items).ToArray();
				if (items.Length == 0) return;
				var res = PricelistModelItem.Save(items);
				resmodel.Items.AddRange(res);
			}
			catch (Exception ex)
			{
				LogController.Instance.ItemError("Misslyckades med att spara stafflingar", ex);
				throw;
			}
		}

		/// <summary>
		/// Matches lists to the action sets by upper-cased code, so a set entry matches only in
		/// upper-case form. Example: a list coded "ab" is saved only if add or update contains
		/// "AB". Skipped codes produce only ACTION result items and no write.
		/// </summary>
		private static void ImportPricelists(SaveToVismaResultsModel resmodel,
			PriceListsModel pricelistmodel, ImportActionsHelper rulesHelper)
		{
			try
			{
				var add = rulesHelper.Get(ExcelPadRegistrys.PRICELIST_HEAD, ExcelPadAddUpdateAction.ADD);
				var update = rulesHelper.Get(ExcelPadRegistrys.PRICELIST_HEAD, ExcelPadAddUpdateAction.UPDATE);
				var skip = rulesHelper.Get(ExcelPadRegistrys.PRICELIST_HEAD, ExcelPadAddUpdateAction.SKIP);
				LogController.Instance.ItemInfo(string.Format("Prislistor: Skapar {0}, Uppdaterar {1}, Skippar  {2} ", add.Count, update.Count, skip.Count));
				
				if (add.Count > 0)
				{
					var res = PriceListsModel.Save(pricelistmodel.PriceLists.Where(x => add.Contains(x.Code.ToUpper())).ToArray());
					resmodel.Items.AddRange(res);
				}
				if (update.Count > 0)
				{
					var res = PriceListsModel.Save(pricelistmodel.PriceLists.Where(x => update.Contains(x.Code.ToUpper())).ToArray());
					resmodel.Items.AddRange(res);
				}

				foreach (string s in skip)
				{
					resmodel.Items.Add(new SaveToVismaResultsModelItem("Gör inget med prislista " + s
						+ " i enlighet med inställningarna", E.MessageType.ACTION, ExcelPadRegistrys.PRICELIST_HEAD,
						ExcelPadAddUpdateAction.SKIP, s));
				}
			}
			catch (Exception ex)
			{
				LogController.Instance.ItemError("Misslyckades med att spara prislistor", ex);
				throw;
			}
		}

		/// <summary>
		/// Groups the parsed lists by exact code, ignoring empty codes, and looks each code up
		/// upper-cased in the Visma cache. It emits one EXISTS or DOES_NOT_EXIST item per group,
		/// with the group attached. Grouping is case-sensitive, so "ab" and "AB" give two items
		/// even though both look up the cache key "AB".
		/// </summary>
		private ExistsVismaModelItem[] ValidatePricelistsExistence(PriceListsModel pricelistmodel)
		{
			List<ExistsVismaModelItem> exists = new List<ExistsVismaModelItem>();

			var groups = pricelistmodel.PriceLists.GroupBy(x => x.Code).Where(x => !string.IsNullOrEmpty(x.Key));
			foreach (var group in groups)
			{
				PriceListModel plm;
				if (!PriceListsModel.Instance.Cache.TryGetValue(group.Key.ToUpper(), out plm))
				{
					exists.Add(new ExistsVismaModelItem("Prislista " + group.Key + " existerar inte i Visma", E.ExistenceType.DOES_NOT_EXIST,
						ExcelPadRegistrys.PRICELIST_HEAD, group.Key, group));
				}
				else
				{
					exists.Add(new ExistsVismaModelItem("Prislista " + group.Key + " existerar i Visma", E.ExistenceType.EXISTS,
						ExcelPadRegistrys.PRICELIST_HEAD, group.Key, group));
				}
			}
			return exists.ToArray();
		}

		/// <summary>
		/// Collects, for each upper-cased Key2, the reasons a row refers to a price list, article
		/// group or article that is missing from the Visma caches; each reason becomes one SKIP
		/// result item. Save and Remove draw their rows from the full list r, while the
		/// ArticleGroupDiscount flag is set only on rows that have no recorded reason. Rows flagged
		/// Delete are removed only when their Key2 is in the DELETE set for agreements.
		/// </summary>
		private void ImportAgreementRows(SaveToVismaResultsModel resmodel, List<DiscountAgreementRowModel> r,
			ImportActionsHelper actionsHelper)
		{
			try
			{
				Dictionary<string, List<string>> keyskipdict = new Dictionary<string, List<string>>();

				foreach (var item in r)
				{
					if (!string.IsNullOrEmpty(item.Pricelist))
					{
						PriceListModel plm = null;
						if (!PriceListsModel.Instance.Cache.TryGetValue(item.Pricelist.ToUpper(), out plm))
						{
							if (!keyskipdict.ContainsKey(item.Key2.ToUpper())) keyskipdict.Add(item.Key2.ToUpper(), new List<string>());
							keyskipdict[item.Key2.ToUpper()].Add("Prislista " + item.Pricelist + " existerar inte i Visma");
						}
					}

					if (!string.IsNullOrEmpty(item.ArticleGroup))
					{
						BelnolioAdkLib.Extensions.ArticleGroupLookupModel agl = null;
						if (!ArticleGroupsModel.Instance.Cache.TryGetValue(item.ArticleGroup.ToUpper(), out agl))
						{
							if (!keyskipdict.ContainsKey(item.Key2.ToUpper())) keyskipdict.Add(item.Key2.ToUpper(), new List<string>());
							keyskipdict[item.Key2.ToUpper()].Add("Artikelgrupp " + item.ArticleGroup + " existerar inte i Visma");
						}
					}

					if (!string.IsNullOrEmpty(item.ArticleNumber))
					{
						ArticleModel am = null;
						if (!ArticlesModel.Instance.Cache.TryGetValue(item.ArticleNumber.ToUpper(), out am))
						{
							if (!keyskipdict.ContainsKey(item.Key2.ToUpper())) keyskipdict.Add(item.Key2.ToUpper(), new List<string>());
							keyskipdict[item.Key2.ToUpper()].Add("Artikel " + item.ArticleNumber + " existerar inte i Visma");
						}
					}
				}

				var dm = r.Where(x => !keyskipdict.ContainsKey(x.Key2.ToUpper())).ToArray();

				var deletedheads = actionsHelper.Get(ExcelPadRegistrys.DISCOUNT_AGREEMENT, ExcelPadAddUpdateAction.DELETE);

				// Order matters: a row that has both a group and an article number ends with
				// ArticleGroupDiscount false, because the article-number pass runs second.
				dm.Where(x => !string.IsNullOrEmpty(x.ArticleGroup)).ToList().ForEach(x => x.ArticleGroupDiscount = true);
				dm.Where(x => !string.IsNullOrEmpty(x.ArticleNumber)).ToList().ForEach(x => x.ArticleGroupDiscount = false);

				var deletedrows = r.Where(x => x.Delete).Where(x => deletedheads.Contains(x.Key2.ToUpper()));
				var nondeletedrows = r.Where(x => !x.Delete);

				LogController.Instance.ItemInfo(string.Format("Rabattavtalsrader: Skapar/ Uppdaterar {0}, Gör inget med {1}, Raderar {2} ", nondeletedrows.Count(), keyskipdict.Count, deletedrows.Count()));
				if (nondeletedrows.Count() > 0)
				{
					var res = DiscountAgreementRowModel.Save(nondeletedrows.ToArray());
					resmodel.Items.AddRange(res);
				}

				if (deletedrows.Count() > 0)
				{
					var res = DiscountAgreementRowModel.Remove(deletedrows.ToArray());
					resmodel.Items.AddRange(res);
				}

				foreach (var item in keyskipdict)
				{
					foreach (string reason in item.Value)
					{
						resmodel.Items.Add(new SaveToVismaResultsModelItem("Gör inget med rabattavtalsrad " + item.Key + ", " + reason
							+ " i enlighet med inställningarna", E.MessageType.ACTION, ExcelPadRegistrys.DISCOUNT_AGREEMENT_ROW,
							ExcelPadAddUpdateAction.SKIP, item.Key));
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
		/// Returns one VALIDATION item per agreement with an empty code. Null or empty input gives
		/// an empty array.
		/// </summary>
		private SaveToVismaResultsModelItem[] ValidateFields(List<DiscountAgreementModel> dm)
		{
			var ret = new List<SaveToVismaResultsModelItem>();

			if (dm == null || dm.Count == 0)
			{
				return ret.ToArray();
			}

			foreach (var item in dm)
			{
				if (string.IsNullOrEmpty(item.Code))
				{
					ret.Add(new SaveToVismaResultsModelItem("Rabattavtalsrad \"" + item.ToString() + "\" har ingen kod", E.MessageType.VALIDATION,
						ExcelPadRegistrys.DISCOUNT_AGREEMENT, item.Key, item));
				}
			}
			return ret.ToArray();
		}

		/// <summary>
		/// A row can yield up to four VALIDATION items: no code, neither article group nor article
		/// number, no discount, or no price list. Example: a row with only a code and an article
		/// number yields two items, for the missing discount and the missing price list.
		/// </summary>
		private SaveToVismaResultsModelItem[] ValidateFields(List<DiscountAgreementRowModel> dm)
		{
			var ret = new List<SaveToVismaResultsModelItem>();

			if (dm == null || dm.Count == 0)
			{
				return ret.ToArray();
			}

			foreach (var item in dm)
			{
				if (string.IsNullOrEmpty(item.Code))
				{
					ret.Add(new SaveToVismaResultsModelItem("Rabattavtalsrad \"" + item.ToString() + "\" har ingen kod", E.MessageType.VALIDATION,
						ExcelPadRegistrys.DISCOUNT_AGREEMENT_ROW, item.Key, item));
				}

				if (string.IsNullOrEmpty(item.ArticleGroup) && string.IsNullOrEmpty(item.ArticleNumber))
				{
					ret.Add(new SaveToVismaResultsModelItem("Rabattavtalsrad \"" + item.ToString() + "\" har inget artikelnummer eller artikelgrupp", E.MessageType.VALIDATION,
						ExcelPadRegistrys.DISCOUNT_AGREEMENT_ROW, item.Key, item));
				}

				if (!item.Rowdiscount.HasValue)
				{
					ret.Add(new SaveToVismaResultsModelItem("Rabattavtalsrad \"" + item.ToString() + "\" har ingen rabatt", E.MessageType.VALIDATION,
						ExcelPadRegistrys.DISCOUNT_AGREEMENT_ROW, item.Key, item));
				}

				if (string.IsNullOrEmpty(item.Pricelist))
				{
					ret.Add(new SaveToVismaResultsModelItem("Rabattavtalsrad \"" + item.ToString() + "\" har ingen prislista", E.MessageType.VALIDATION,
						ExcelPadRegistrys.DISCOUNT_AGREEMENT_ROW, item.Key, item));
				}
			}

			return ret.ToArray();
		}

		/// <summary>
		/// Codes in the UPDATE set whose first agreement with that code is flagged Delete are moved
		/// to a delete set and removed instead of saved. Example: update {A, B} with A's agreement
		/// flagged Delete gives update {B} and delete {A}. Additions leave out any agreement
		/// flagged Delete.
		/// </summary>
		private void ImportAgreements(SaveToVismaResultsModel resmodel, List<DiscountAgreementModel> dm, ImportActionsHelper actionHelper)
		{
			try
			{
				var add = actionHelper.Get(ExcelPadRegistrys.DISCOUNT_AGREEMENT, ExcelPadAddUpdateAction.ADD);
				var update = actionHelper.Get(ExcelPadRegistrys.DISCOUNT_AGREEMENT, ExcelPadAddUpdateAction.UPDATE);
				var skip = actionHelper.Get(ExcelPadRegistrys.DISCOUNT_AGREEMENT, ExcelPadAddUpdateAction.SKIP);

				var delete = new HashSet<string>();

				// Every Code must be non-null because it is upper-cased here. Only the first
				// agreement per upper-cased code is kept for the Delete check.
				var byCode = dm.GroupBy(x => x.Code.ToUpper()).ToDictionary(x => x.Key, x => x.FirstOrDefault());
				foreach (string c in update)
				{
					DiscountAgreementModel dm2;
					if (byCode.TryGetValue(c.ToUpper(), out dm2))
					{
						if (dm2.Delete)
						{
							delete.Add(c.ToUpper());
						}
					}
				}
				update = new HashSet<string>(update.Except(delete));

				LogController.Instance.ItemInfo(string.Format("Rabattavtal: Skapar {0}, Uppdaterar {1}, Gör inget med {2}, Tar bort: {3} ", add.Count, update.Count, skip.Count, delete.Count));

				if (add.Count > 0)
				{
					var res = DiscountAgreementModel.Save(
						dm.Where(x => add.Contains(x.Code.ToUpper())).Where(x => !x.Delete).ToArray());
					resmodel.Items.AddRange(res);
				}
				if (update.Count > 0)
				{
					var res = DiscountAgreementModel.Save(
						dm.Where(x => update.Contains(x.Code.ToUpper())).ToArray());
					resmodel.Items.AddRange(res);
				}
				if (delete.Count > 0)
				{
					var res = DiscountAgreementModel.Remove(
						dm.Where(x => delete.Contains(x.Code.ToUpper())).ToArray());
					resmodel.Items.AddRange(res);
				}

				foreach (string s in skip)
				{
					resmodel.Items.Add(new SaveToVismaResultsModelItem("Gör inget med rabattavtal " + s.ToString()
						+ " i enlighet med inställningarna", E.MessageType.ACTION, ExcelPadRegistrys.DISCOUNT_AGREEMENT,
						ExcelPadAddUpdateAction.SKIP, s));
				}
			}
			catch (Exception ex)
			{
				LogController.Instance.ItemError("Misslyckades med att spara rabattavtal", ex);
				throw;
			}
		}
		/// <summary>
		/// Checks each public property that has a VismaAttribute with a MaxLength, no decimals and
		/// no read-only flag, and compares the length of its value as text. Over-long string values
		/// are cut to MaxLength with a WARNING when the long-text mode is SHORTEN, or reported as
		/// VALIDATION when it is ERROR; any other mode does nothing. Example: MaxLength 10 and a
		/// 14-character value give its first 10 characters. Needs a non-empty list, since the
		/// property metadata is read from dm.First().
		/// </summary>
		private IEnumerable<SaveToVismaResultsModelItem> ValidateRules(List<DiscountAgreementRowModel> dm)
		{
			List<SaveToVismaResultsModelItem> ret = new List<SaveToVismaResultsModelItem>();

			var dict = ExcelPadAttributeHelper.VismaAttributesDict(dm.First().GetType());
			var d2 = dm.First().GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

			foreach (var item in dm)
			{
				// Lengths are measured once per item, before any shortening. A null value counts
				// as length 0.
				foreach (var kvp1 in d2.ToDictionary(x => x, x => (x.GetValue(item) ?? string.Empty).ToString().Length))
				{
					VismaAttribute attr;
					if (dict.TryGetValue(kvp1.Key, out attr))
					{
						if (attr.NumDecimals.GetValueOrDefault(0) <= 0
							&& attr.MaxLength.HasValue && !attr.ReadOnly)
						{
							if (kvp1.Value > attr.MaxLength.GetValueOrDefault()
								&& attr.MaxLength.HasValue)
							{
								if (kvp1.Key.PropertyType == typeof(String))
								{
									if (Globals.Instance.Settings.DiscountAgreementLongTextMode
										== (int)ExcelPadLongTextMode.SHORTEN)
									{
										int max = attr.MaxLength.Value;
										try
										{
											string str = (kvp1.Key.GetValue(item).ToString()).Substring(0, max);
											kvp1.Key.SetValue(item, str);
											ret.Add(new SaveToVismaResultsModelItem("Fält " + attr.Name + " är för långt. Kortades ner automatiskt.", E.MessageType.WARNING,
						ExcelPadRegistrys.DISCOUNT_AGREEMENT, item.Key, item));
										}
										catch (Exception ex)
										{
											LogController.Instance.ItemError("Kunde inte kort ner fält " + attr.Name + " för rabattavtal " + item.Key, ex);
										}
									}
									else if (Globals.Instance.Settings.DiscountAgreementLongTextMode
										== (int)ExcelPadLongTextMode.ERROR)
									{
										ret.Add(new SaveToVismaResultsModelItem($@"Fält {attr.Name} är för långt. Angivet {kvp1.Value} får max vara {attr.MaxLength}", E.MessageType.VALIDATION,
					ExcelPadRegistrys.DISCOUNT_AGREEMENT, item.Key, item));
									}
								}
							}
						}
					}
				}
			}

			return ret.ToArray();
		}
		/// <summary>
		/// Applies the same length checks as the row overload, here to agreement heads.
		/// </summary>
		private IEnumerable<SaveToVismaResultsModelItem> ValidateRules(List<DiscountAgreementModel> dm)
		{
			List<SaveToVismaResultsModelItem> ret = new List<SaveToVismaResultsModelItem>();

			var dict = ExcelPadAttributeHelper.VismaAttributesDict(dm.First().GetType());
			var d2 = dm.First().GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

			foreach (var item in dm)
			{
				foreach (var kvp1 in d2.ToDictionary(x => x, x => (x.GetValue(item) ?? string.Empty).ToString().Length))
				{
					VismaAttribute attr;
					if (dict.TryGetValue(kvp1.Key, out attr))
					{
						if (attr.NumDecimals.GetValueOrDefault(0) <= 0
							&& attr.MaxLength.HasValue && !attr.ReadOnly)
						{
							if (kvp1.Value > attr.MaxLength.GetValueOrDefault()
								&& attr.MaxLength.HasValue)
							{
								if (kvp1.Key.PropertyType == typeof(String))
								{
									if (Globals.Instance.Settings.DiscountAgreementLongTextMode
										== (int)ExcelPadLongTextMode.SHORTEN)
									{
										int max = attr.MaxLength.Value;
										try
										{
											string str = (kvp1.Key.GetValue(item).ToString()).Substring(0, max);
											kvp1.Key.SetValue(item, str);
											ret.Add(new SaveToVismaResultsModelItem("Fält " + attr.Name + " är för långt. Kortades ner automatiskt.", E.MessageType.WARNING,
						ExcelPadRegistrys.DISCOUNT_AGREEMENT, item.Key, item));
										}
										catch (Exception ex)
										{
											LogController.Instance.ItemError("Kunde inte kort ner fält " + attr.Name + " för rabattavtal " + item.Key, ex);
										}
									}
									else if (Globals.Instance.Settings.DiscountAgreementLongTextMode
										== (int)ExcelPadLongTextMode.ERROR)
									{
										ret.Add(new SaveToVismaResultsModelItem($@"Fält {attr.Name} är för långt. Angivet {kvp1.Value} får max vara {attr.MaxLength}", E.MessageType.VALIDATION,
					ExcelPadRegistrys.DISCOUNT_AGREEMENT, item.Key, item));
									}
								}
							}
						}
					}
				}
			}

			return ret.ToArray();
		}

		/// <summary>
		/// Builds a fresh PriceListsModel row by row. Rows without an article number are skipped,
		/// and a failure in one row is logged at debug level without stopping the others. idx
		/// counts from 1 and includes skipped rows, so the logged number matches the row's
		/// position.
		/// </summary>
		private void LoadDataFromItems(out PriceListsModel pm)
		{
			pm = new PriceListsModel();

			int idx = 0;
			foreach (ExcelDataItem row in this.ExcelModel.DataItems)
			{
				idx++;
				var artnr = row.GetValueAsString(E.ExcelFields.PRICELIST_ARTICLE_NUMBER);

				try
				{
					if (string.IsNullOrEmpty(artnr))
					{
						LogController.Instance.ItemDebug("Kunde inte hämta ut artikelnummer från rad");
						continue;
					}
				}
				catch (Exception ex)
				{
					LogController.Instance.ItemError("Kunde inte hämta ut artikelnummer från rad", ex);
					continue;
				}

				try
				{
					this.CreatePricelistModels(pm, row, artnr);
				}
				catch (Exception ex)
				{
					LogController.Instance.ItemDebug(string.Format("Kunde inte ladda prislistsdata från Excel-filen för rad {0}", idx), ex);
				}
			}
		}
		/// <summary>
		/// Gathers three lists from one row: list codes by list index, price cells by list and
		/// break index, and break quantities by the same index pair. Any failure is logged at debug
		/// level and swallowed, so that row adds nothing further.
		/// </summary>
		private void CreatePricelistModels(PriceListsModel pm, ExcelDataItem row, string artnr)
		{
			try
			{
				var pricecodes = this.LoadPriceCodes(row);
				var priceqtys = this.LoadQtyPrices(row);
				var qtys = this.LoadQtys(row);
				this.CreatePricelistModels(pricecodes, priceqtys, qtys, pm, artnr);
			}
			catch (Exception ex)
			{
				LogController.Instance.ItemDebug("Kunde inte ladda prislistor från Excel-filen", ex);
			}
		}
		/// <summary>
		/// ExcelMappingHelper splits each mapped quantity identifier into a list index and a break
		/// index. A null from GetValueAsDouble makes qty.Value throw; the catch logs it and leaves
		/// that column out.
		/// </summary>
		private List<Tuple<int, int, double>> LoadQtys(ExcelDataItem row)
		{
			var fields = ExcelModel.FieldToIdentifier.Where(x => x.Key == E.ExcelFields.PRICELIST_PRICELIST_QTY);
			List<Tuple<int, int, double>> qtys = new List<Tuple<int, int, double>>();

			foreach (var kvp in fields)
			{
				foreach (var identifier in kvp.Value)
				{
					try
					{
						var tup = RegisterVAExcelPad.Helpers.ExcelMappingHelper.GetValuesFromIdentifier(identifier);
						double? qty = row.GetValueAsDouble(identifier);
						qtys.Add(Tuple.Create(Convert.ToInt32(tup.Item1), Convert.ToInt32(tup.Item2), qty.Value));
					}
					catch (Exception ex)
					{
						LogController.Instance.ItemDebug(string.Format("Kunde inte lägga till tuple för {0:s}", identifier), ex);
					}
				}
			}
			return qtys;
		}
		/// <summary>
		/// Reads both quantity-price and plain price columns into one list keyed by the same index
		/// pair. Empty cells are skipped, and values are kept as text so that the removal marker
		/// can be recognised later.
		/// </summary>
		private List<Tuple<int, int, string>> LoadQtyPrices(ExcelDataItem row)
		{
			var fields = ExcelModel.FieldToIdentifier.Where(x => x.Key == E.ExcelFields.PRICELIST_PRICELIST_PRICE_QTY || x.Key == E.ExcelFields.PRICELIST_PRICELIST_PRICE);
			List<Tuple<int, int, string>> qtyprices = new List<Tuple<int, int, string>>();

			foreach (var kvp in fields)
			{
				foreach (var identifier in kvp.Value)
				{
					try
					{
						var tup = RegisterVAExcelPad.Helpers.ExcelMappingHelper.GetValuesFromIdentifier(identifier);
						string pricestr = row.GetValueAsString(identifier);
						if (string.IsNullOrEmpty(pricestr)) continue;
						qtyprices.Add(Tuple.Create(Convert.ToInt32(tup.Item1), Convert.ToInt32(tup.Item2), pricestr));
					}
					catch (Exception ex)
					{
						LogController.Instance.ItemDebug(string.Format("Kunde inte lägga till tuple för {0:s}", identifier), ex);
					}
				}
			}
			return qtyprices;
		}
		/// <summary>
		/// Only the first part of the identifier split is used, as the list index. Empty codes are
		/// kept here and filtered out by the caller.
		/// </summary>
		private List<Tuple<int, string>> LoadPriceCodes(ExcelDataItem row)
		{
			var fields = ExcelModel.FieldToIdentifier.Where(x => x.Key == E.ExcelFields.PRICELIST_CODE);
			List<Tuple<int, string>> codefromfields = new List<Tuple<int, string>>();
			foreach (var kvp in fields)
			{
				foreach (var identifier in kvp.Value)
				{
					try
					{
						var tup = RegisterVAExcelPad.Helpers.ExcelMappingHelper.GetValuesFromIdentifier(identifier);
						string code = row.GetValueAsString(identifier);
						codefromfields.Add(Tuple.Create(Convert.ToInt32(tup.Item1), code));
					}
					catch (Exception ex)
					{
						LogController.Instance.ItemDebug(string.Format("Kunde inte lägga till tuple för {0:s}", identifier), ex);
					}
				}
			}
			return codefromfields;
		}

		/// <summary>
		/// Takes list codes from the row and fills in any configured index the row lacks from
		/// PricelistSettings; each non-empty code is registered in pm. Each distinct (list index,
		/// break index) price pair then becomes one PricelistModelItem. Break index 0 means a base
		/// price with quantity 0; other breaks take their quantity from qtys. Example: pair (2,0)
		/// with price "95.5" gives a Base item on list 2's code with Quantity 0 and Price 95.5.
		/// </summary>
		private void CreatePricelistModels(List<Tuple<int, string>> pricecodes, List<Tuple<int, int, string>> priceqtys,
			List<Tuple<int, int, double>> qtys, PriceListsModel pm, string artnr)
		{
			try
			{
				// Two code columns with the same list index make ToDictionary throw, and the
				// row-level catch then drops the whole row.
				Dictionary<int, string> allpricelists = pricecodes.Where(x => !string.IsNullOrEmpty(x.Item2))
					.ToDictionary(x => x.Item1, x => x.Item2);

				PricelistSettings.Instance.PricelistIndicies.Distinct().Where(x => !allpricelists.ContainsKey(x)).ToList()
					.ForEach(x => allpricelists.Add(x, PricelistSettings.Instance.GetCodeFor(x)));

				allpricelists.Values.Where(x => !string.IsNullOrEmpty(x)).ToList().ForEach(x => pm.AddByCode(x));

				var priceprqtydict = priceqtys.GroupBy(x => new { PricelistIdx = x.Item1, QtyIdx = x.Item2 });

				foreach (var item in priceprqtydict)
				{
					try
					{
						int qtyidx = item.Key.QtyIdx; int pricelistidx = item.Key.PricelistIdx;
						string price;
						double? qty;
						string pricelistcode;

						PriceListModel plm = null;
						if (allpricelists.TryGetValue(pricelistidx, out pricelistcode))
						{
							plm = pm.GetByCode(pricelistcode);
						}
						// A code found in the row but not registered, or an index with no code,
						// falls back to the code configured for that index.
						if (plm == null)
						{
							plm = pm.GetByCode(PricelistSettings.Instance.GetCodeFor(pricelistidx));
						}

						if (plm == null || string.IsNullOrEmpty(plm.Code))
						{
							LogController.Instance.ItemError("Hittade inte prislistskod. Fortsätter till nästa.");
							continue;
						}

						try
						{
							price = priceqtys.Where(x => x.Item1 == pricelistidx && x.Item2 == qtyidx).FirstOrDefault().Item3;
						}
						catch (Exception ex)
						{
							LogController.Instance.ItemError("Kunde inte hitta pris i Excel-fil. Fortsätter till nästa", ex);
							continue;
						}

						try
						{
							// For a non-zero break with no matching quantity, FirstOrDefault
							// returns null, so .Item3 throws and the catch skips this pair.
							qty = qtyidx == 0 ? 0
							: (qtys.Where(x => x.Item1 == pricelistidx && x.Item2 == qtyidx).FirstOrDefault().Item3);
						}
						catch (Exception ex)
						{
							LogController.Instance.ItemError("Kunde inte hitta stafflingsgräns i Excel-fil. Fortsätter till nästa", ex);
							continue;
						}

						double? priceout = null;
						bool delete = false;

						// The text "R", in any case, marks the item for removal with no price.
						// Text that is neither "R" nor a number under the current culture still
						// creates an item, with a null price.
						if (price.ToUpper().Equals("R".ToUpper()))
						{
							priceout = null;
							delete = true;
						}
						else if (double.TryParse(price, out double priced))
						{
							priceout = priced;
						}
						else
						{
							LogController.Instance.ItemDebug("Kunde inte utläsa pris från artnr " + artnr + " och prislista " + plm.Code);
						}

						// Base is also true when the sheet itself gives a quantity of 0, not only
						// for break index 0.
						PricelistModelItem plmi = new PricelistModelItem
						{
							ArticleNumber = artnr,
							Base = (qty == 0),
							DateOfChange = System.DateTime.Now,
							TimeStamp = System.DateTime.Now,
							Price = priceout,
							PriceList = plm.Code,
							Quantity = qty,
							Remove = delete
						};
						plm.AddItem(plmi);
					}
					catch (Exception ex)
					{
						LogController.Instance.ItemDebug("Failed to create pricelistitem from Excel", ex);
						// Rethrowing ends the loop for the rest of this row's pairs. The row-level
						// CreatePricelistModels logs and swallows the exception.
						throw;
					}
				}
			}
			catch (Exception ex)
			{
				LogController.Instance.ItemDebug("Unable to create pricelists from Excel", ex);
				throw;
			}
		}

	}
}
