/*
 * Maps customer-article rows (customer number, article number and customer article number) to
 * Visma customer-article records and writes them through the ADK. Save splits the incoming models
 * using the key lists that ImportActionsHelper holds for this registry. Models whose key is in the
 * UPDATE list are looked up and updated, keys in the DONOTHING list are reported, and models whose
 * key is in the ADD list are passed to AddNewCustomerArticle. Both write paths group models by
 * GetKey, write only the first model of each group, and reuse one Customer_Article object for
 * every lookup in their loop. Failures inside those loops become result items rather than
 * escaping. A lazily created static instance is shared until Dispose or DisposeInstance clears it.
 */
using BELNOLIO.Adk;
using BELNOLIO.Adk.Models;
using BELNOLIOCommonClasses.Logging;
using BelnolioAdkLib.Helpers;
using RegisterVACommon;
using RegisterVACommon.E;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models.Results;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace RegisterVAExcelPad.Models.Visma
{
    public class CustomerArticleModel : IVisma, ICustomerArticleCacheModel
  {
        /// <summary>
        /// Backing field for Instance; it is null until Instance is first read and becomes null
        /// again after Dispose or DisposeInstance.
        /// </summary>
        private static CustomerArticleModel instance;

		/// <summary>
		/// The Description text and the Visma attribute tie this property to its Excel field;
		/// SetFieldValues copies the value to Visma by the property's name.
		/// </summary>
		[Description("Artnr")]
		[Visma(E.ExcelFields.CUSTOMERARTICLE_ARTICLE_NUMBER, false)]
		public string Article_Number { get; set; }


		[Description("Kundnr")]
		[Visma(E.ExcelFields.CUSTOMERARTICLE_CUSTOMER_NUMBER, false)]
		public string Customer_Number { get; set; }

		[Description("Kundartnr")]
		[Visma(E.ExcelFields.CUSTOMERARTICLE_CUSTOMER_ARTICLE_NUMBER, false)]
		public string Customer_Article_Number { get; set; }

		/// <summary>
		/// Creates the shared model on first read and returns the same object on later reads until
		/// the field is cleared.
		/// </summary>
		public static CustomerArticleModel Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new CustomerArticleModel();
				}
				return instance;
			}
        }

        /// <summary>
        /// The constructor starts this list empty, so a new model never has a null Items.
        /// </summary>
        public List<CustomerArticleModel> Items { get; set; }

        public CustomerArticleModel()
        {
            Items = new List<CustomerArticleModel>();
        }

        public int? ExcelRowNo { get; internal set; }

        /// <summary>
        /// Key used for grouping and for lookups in the action lists, for example customer "100"
        /// and article "A1" give "100_A1".
        /// </summary>
        public string GetKey()
        {            
            return Customer_Number + "_" + Article_Number;
        }

        /// <summary>
        /// Fills this model from a Visma record through ReflectionHelper; which members are copied
        /// is decided by that helper.
        /// </summary>
        public void CreateFrom(Customer_Article c)
        {
            ReflectionHelper.ReflectObject(c, this);
        }

        public void CreateFrom(System.Data.DataRow r)
        {
            throw new NotImplementedException();
        }

        public void LoadAllBySQL()
        {
            throw new NotImplementedException();
        }

        public void LoadAllChildren()
        {
            throw new NotImplementedException();
        }


        public void LoadMany(string[] keys)
        {
            throw new NotImplementedException();
        }

        public void LoadSingle(string key)
        {
            throw new NotImplementedException();
        }

        public SaveToVismaResultsModelItem[] SaveAll()
        {
            throw new NotImplementedException();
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
        /// Processes the UPDATE models first, then reports the DONOTHING keys, then creates the ADD
        /// models, so the returned results keep that order.
        /// </summary>
        internal static SaveToVismaResultsModelItem[]  Save(CustomerArticleModel[] customerArticlesModel, ImportActionsHelper actionsHelper)
        {
			#region Get ExcelPad Keys By Type

			// Each call returns the keys chosen for this registry and action; they are matched
			// against GetKey, so they must use the same customer_article format.
			var add = actionsHelper.Get(ExcelPadRegistrys.CUSTOMERARTICLE, ExcelPadAddUpdateAction.ADD);
			var update = actionsHelper.Get(ExcelPadRegistrys.CUSTOMERARTICLE, ExcelPadAddUpdateAction.UPDATE);
			var none = actionsHelper.Get(ExcelPadRegistrys.CUSTOMERARTICLE, ExcelPadAddUpdateAction.DONOTHING);

			#endregion

			IEnumerable<IGrouping<string, CustomerArticleModel>> items = null;

			var results = new List<SaveToVismaResultsModelItem>();


			// Returning here also means no DONOTHING warnings are produced when there are no
			// models.
			if (customerArticlesModel == null || customerArticlesModel.Count() == 0)
			{
				// Finns inget att spara returnera
				return results.ToArray();
			}

			// createOnly holds the models whose key is in the UPDATE list and goes through the
			// update loop below; updateOnly holds the ADD-list models that are passed to
			// AddNewCustomerArticle.
			var createOnly = customerArticlesModel.ToList().Where(x => update.Contains(x.GetKey())).ToList();
			var updateOnly = customerArticlesModel.ToList().Where(x => add.Contains(x.GetKey())).ToList();
			

            // Försök uppdatera
            if (createOnly != null && createOnly.Any())
            {
                // Rows with the same key fall into one group, for example two rows "100_A1" and
                // "100_A1" give one group, and only the first row is written.
                items = createOnly.GroupBy(x => x.GetKey()).Where(x => !string.IsNullOrEmpty(x.Key));
            }
            // items stays null when no model is in the UPDATE list, so the whole update block,
            // including the progress messages, is skipped.
            if (items != null)
            {
                LogController.Instance.ProgressStatusEvent($"Uppdaterar {items.Count()} kundartikeln");
                LogController.Instance.ProgressEventBegin(items.Count());

                // The helper is built once for this pair of types and reused for every record in
                // the loop.
                var rflh = new SetReflectionHelper(typeof(CustomerArticleModel), typeof(Customer_Article));
                using (var vismaCustomerArticle = new Customer_Article())
                {
					// The sort order is set on the shared record object once, before any lookup in
					// the loop.
					vismaCustomerArticle.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.CARTICLE_CUSTOMER_ARTICLE_KEY_INDEX;
					foreach (var item in items)
                    {
                        var con = item.First(); // Plocka första

                        LogController.Instance.ProgressEventStep(1);
                        try
                        {

                            // A record that is not found is never created here; only when
                            // RulesNotExistsCustomerArticle equals 3 is a NOTFOUND warning added,
                            // and for any other value the group is skipped silently.
                            if (!vismaCustomerArticle.MatchOnCustomerNoAndArticleNo(con.Customer_Number, con.Article_Number))
                            {
                                if (Globals.Instance.Settings.RulesNotExistsCustomerArticle == 3)
                                {
                                    LogController.Instance.ItemError("Problem med att hitta kundartikeln " + con.Article_Number + " i Visma");
                                    results.Add(new SaveToVismaResultsModelItem("Problem med att hitta kundartikeln " + con.Article_Number + " i Visma",
                                                                    E.MessageType.WARNING,
                                                                    ExcelPadRegistrys.CUSTOMERARTICLE,
                                                                    ExcelPadAddUpdateAction.NOTFOUND,
                                                                    con.Article_Number.ToString()));
                                }
                                continue;
                            }

                            // Uppdatera
                            var hadChanges = SetFieldValues(con, vismaCustomerArticle, rflh, results);
                            // UpdateRecord is called only when SetFieldValues reports a
                            // difference, so an unchanged record causes no write and no result
                            // item.
                            if (hadChanges)
                            {
                                try
                                {
                                    // A failed write is caught here and recorded as an UPDATE
                                    // error with the article number, and the loop goes on to the
                                    // next group.
                                    vismaCustomerArticle.UpdateRecord();
                                    results.Add(new SaveToVismaResultsModelItem("Uppdaterade kundartikeln: " + con.Article_Number,
                                                                    E.MessageType.ACTION,
                                                                    ExcelPadRegistrys.CUSTOMERARTICLE,
                                                                    ExcelPadAddUpdateAction.UPDATE,
                                                                    con.Article_Number.ToString()));
                                    LogController.Instance.ItemInfo("Uppdaterade kundartikeln " + con.Article_Number);
                                }
                                catch (Exception exc)
                                {
                                    LogController.Instance.ItemError("Problem med att uppdatera kundartikeln " + con.Article_Number + " i Visma: " + exc.Message);
                                    results.Add(new SaveToVismaResultsModelItem("Problem med att uppdatera kundartikeln " + con.Article_Number + " i Visma: " + exc.Message,
                                                                    E.MessageType.ERROR,
                                                                    ExcelPadRegistrys.CUSTOMERARTICLE,
                                                                    ExcelPadAddUpdateAction.UPDATE,
                                                                    con.Article_Number.ToString()));
                                }

                            }
                        }
                        catch (Exception exc)
                        {
                            // Errors from the lookup or from setting fields land here; the result
                            // carries Guid.Empty as its key instead of the article number.
                            results.Add(new SaveToVismaResultsModelItem("Problem med att uppdatera kundartikeln " + con.Article_Number + " i Visma: " + exc.Message,
                                                                    E.MessageType.ERROR,
                                                                    ExcelPadRegistrys.CUSTOMERARTICLE,
                                                                    ExcelPadAddUpdateAction.UPDATE,
                                                                    Guid.Empty.ToString() ));
                            LogController.Instance.ItemError("Kunde inte uppdatera kundartikeln: " + con.Article_Number + " i Visma: " + exc.Message);
                        }
                    }
                }
            }
			// Every key in the DONOTHING list gets a warning, whether or not a matching model was
			// passed in.
			foreach (var num in none)
			{
                results.Add(new SaveToVismaResultsModelItem("Gör inget med kundartikeln:" + num + " i enlighet med inställningarna",
                                                               E.MessageType.WARNING,
                                                               ExcelPadRegistrys.CUSTOMERARTICLE,
                                                               ExcelPadAddUpdateAction.NONE,
                                                               num)); 
			}
			// Models from the ADD list are created last, and their results are appended after the
			// update and DONOTHING results.
			if (updateOnly.Any())
			{
				results.AddRange(AddNewCustomerArticle(updateOnly.ToArray()));
			}
			return results.ToArray();
        }

        


        /// <summary>
        /// Creates Visma records for the given models, one per distinct key, and returns one result
        /// item per group describing what happened.
        /// </summary>
        internal static SaveToVismaResultsModelItem[] AddNewCustomerArticle(CustomerArticleModel[] customerArticleModel)
        {
            var results = new List<SaveToVismaResultsModelItem>();

            if (customerArticleModel == null || customerArticleModel.Count() == 0)
            {
                // Finns inget att spara returnera
                return results.ToArray();
            }
            var articles = customerArticleModel.GroupBy(w => w.GetKey()).Where(x => !string.IsNullOrEmpty(x.Key));

            // With several groups the status text gives the count; with exactly one it uses a
            // singular message; with none no status text is sent.
            if (articles.Count() > 1)
            {
                LogController.Instance.ProgressStatusEvent($"Skapar {articles.Count()} nya kundartiklar");
            }
            else if (articles.Count() == 1) // Detta gör att om regstryt är unikt så förbättrar vi statusenmeddealndet.
            {
                LogController.Instance.ProgressStatusEvent("Skapar ny kundartiklel");
            }

            LogController.Instance.ProgressEventBegin(articles.Count());


            using (var vismaCustomerArticle = new Customer_Article())
            {
                // This loop uses a different sort order constant from the update loop, set once
                // before any lookup.
                vismaCustomerArticle.AdkSortOrder = AdkNet4Wrapper.Api.ADK_SORT_ORDER.CARTICLE_CUSTOMER_ARTICLE_KEY_INDEX_INS;
                foreach (var item in articles)
                {
                    LogController.Instance.ProgressEventStep(1);
                    var con = item.First(); // Plocka första
                    try
                    {
                        try
                        {
                            // An existing record with the same customer and article number is
                            // reported as a warning and left unchanged, and no add is attempted.
                            if (vismaCustomerArticle.MatchOnCustomerNoAndArticleNo(con.Customer_Number, con.Article_Number))
                            {
                                //Fanns
                                LogController.Instance.ItemError("Kundartikel " + con.GetKey() + " finns redan i Visma");
                                results.Add(new SaveToVismaResultsModelItem("Problem att skapa ny kundartikel " + con.GetKey() + " i Visma",
                                                                        E.MessageType.WARNING,
                                                                        ExcelPadRegistrys.CUSTOMERARTICLE,
                                                                        ExcelPadAddUpdateAction.ADD,
                                                                        con.GetKey()));
                                continue;
                            }
                        }
                        catch
                        {
                        }
                        // If the lookup throws, the exception is dropped and creation is still
                        // attempted. The shared object is reset after the lookup and before the
                        // three fields are assigned.
                        vismaCustomerArticle.ResetStruct();



                        try
                        {

                            // All three fields are copied from the first model of the group; other
                            // models with the same key are not used.
                            vismaCustomerArticle.Customer_Article_Number = con.Customer_Article_Number;
                            vismaCustomerArticle.Customer_Number = con.Customer_Number;
                            vismaCustomerArticle.Article_Number = con.Article_Number;

                            

                            // If adding fails, the catch below records an ADD error with the key
                            // and the loop continues with the next group.
                            vismaCustomerArticle.AddRecord();
      


                            results.Add(new SaveToVismaResultsModelItem("Skapade ny kundartikel: " + con.GetKey(),
                                                                    E.MessageType.ACTION,
                                                                    ExcelPadRegistrys.CUSTOMERARTICLE,
                                                                    ExcelPadAddUpdateAction.ADD,
                                                                    con.GetKey() ));
                            LogController.Instance.ItemInfo("Skapade kundartikel " + con.GetKey());
                        }
                        catch (Exception exc)
                        {
                            LogController.Instance.ItemError("Problem med att skapa kundartikel " + con.GetKey() + " i Visma: " + exc.Message);
                            results.Add(new SaveToVismaResultsModelItem("Problem med att skapa kundartikel " + con.GetKey() + " i Visma: " + exc.Message,
                                                                    E.MessageType.ERROR,
                                                                    ExcelPadRegistrys.CUSTOMERARTICLE,
                                                                    ExcelPadAddUpdateAction.ADD,
                                                                    con.GetKey() ));
                        }
                    }
                    catch (Exception exc)
                    {
                        results.Add(new SaveToVismaResultsModelItem("Problem med att skapa kundartikel " + con.GetKey() + " i Visma: " + exc.Message,
                                                                E.MessageType.ERROR,
                                                                ExcelPadRegistrys.CUSTOMERARTICLE,
                                                                ExcelPadAddUpdateAction.ADD,
                                                                Guid.Empty.ToString() ));
                        LogController.Instance.ItemError("Kunde inte skapa kundartikel " + con.GetKey() + " i Visma: " + exc.Message);
                    }
                }
            }
            return results.ToArray();
        }

        internal static List<string> GetAll(IEnumerable<string> lorders)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Clears the static shared instance, whichever model this is called on; Items of this
        /// object are left as they are.
        /// </summary>
        public void Dispose()
		{
			instance = null;
		}

		internal static void DisposeInstance()
		{
			instance = null;
		}
		/// <summary>
		/// Copies the three mapped fields from the model to the Visma record and returns true if
		/// any of them changed, adding any messages from the helper to l.
		/// </summary>
		internal static bool SetFieldValues(CustomerArticleModel item,
							   Customer_Article vismaCustomerArticle, 
							   SetReflectionHelper rflh, 
							   List<SaveToVismaResultsModelItem> l)
		{
			bool changes = false;
			// The non-short-circuit |= makes all three SetValue calls run even after one has
			// already reported a change.
			changes |= rflh.SetValue(item, vismaCustomerArticle, nameof(Article_Number), l, "");
			changes |= rflh.SetValue(item, vismaCustomerArticle, nameof(Customer_Number), l, "");
			changes |= rflh.SetValue(item, vismaCustomerArticle, nameof(Customer_Article_Number), l, "");
			return changes;
		}
    }
}
