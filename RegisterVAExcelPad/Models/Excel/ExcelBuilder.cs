/*
 * Moves tabular data between Excel sheets or delimited text files, export templates and
 * mediator-held records, all through the one AbstractExcelModel kept in ExcelModel. The two
 * loaders read a header row and resolve each recognised header to an identifier through
 * ExcelMappingHelper. They record on the model which fields and source values those identifiers
 * belong to, then store one ExcelDataItem per data row, keyed by the upper-cased identifier. For
 * export, a dispatcher picks an overload by mediator type, and that overload fills DataItems with
 * one string-keyed dictionary per record, keyed by static identifiers. AddColumnsFromTemplate and
 * AddColumnsFromDefault build the column items, positions and headers for the same model.
 * ExcelModel has to be set, by Create, by a load or by the caller, before the column methods and
 * most data methods run.
 */
using OfficeOpenXml;
using RegisterVACommon;
using RegisterVAExcelPad.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;

using RegisterVAExcelPad.Models.Excel.ExcelModels;
using RegisterVAExcelPad.Models.Excel.ExcelItems;
using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Mediators;
using BelnolioAdkLib.Helpers;
using System.Text;
using Microsoft.VisualBasic.FileIO;
using BELNOLIOCommonClasses.Logging;
using RegisterVAExcelPad.Models.Visma;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Models.Intermediate;
using RegisterVAExcelPad.Mappings;

namespace RegisterVAExcelPad.Models.Excel
{
    /// <summary>
    /// Its only state is ExcelModel, so a builder works on one model at a time. Each load or export
    /// either replaces or refills that model's DataItems rather than adding to rows from an earlier
    /// call.
    /// </summary>
    public class ExcelBuilder
    {
        /// <summary>
        /// Create sets this, and both loaders replace it with the caller's model once the load
        /// succeeds. The column methods and the customer, supplier, contact and customer-article
        /// exports dereference it directly, so they fail with a NullReferenceException while it is
        /// null. AddColumnsFromDefault checks it first.
        /// </summary>
        public AbstractExcelModel ExcelModel { get; set; }

        /// <summary>
        /// Leaves ExcelModel null. Callers then set it themselves, use Create, or load a file
        /// before calling any column or data method.
        /// </summary>
        public ExcelBuilder()
        {
        }

        /// <summary>
        /// T must have a public parameterless constructor, because Activator.CreateInstance throws
        /// otherwise.
        /// </summary>
        public static ExcelBuilder Create<T>() where T : AbstractExcelModel
        {
            // The reflection call builds a new model of the exact type T, so every builder made
            // here starts with its own model object. A T that is itself abstract also makes
            // CreateInstance throw.
            ExcelBuilder builder = new ExcelBuilder() { ExcelModel = (AbstractExcelModel)Activator.CreateInstance(typeof(T)) };

            return builder;
        }

        /// <summary>
        /// Column items are created in template order. PositionItems must run before CreateHeaders.
        /// </summary>
        public void AddColumnsFromTemplate(ExportTemplate template, string defsheet)
        {
            var items = new List<IExcelColumnItem>();
            // Every column item gets the same sheet name. A null defsheet, which
            // AddColumnsFromDefault passes for a mediator type it has no sheet setting for, is
            // handed on unchanged.
            var columnItems = CreateColumnItems(template, defsheet);
            items.AddRange(columnItems);

            // ColumnItems is replaced, not appended to, so a second call leaves only the second
            // template's columns on the model.
            ExcelModel.ColumnItems = items.ToArray();
            ExcelModel.PositionItems();
            ExcelModel.CreateHeaders();
        }

        /// <summary>
        /// Loads an existing Excelfile into ExcelModel
        /// </summary>
        /// <param name="path"></param>
        /// <param name="sheetname"></param>
        /// <param name="model">The model into which we want to load</param>
        public void LoadExcelFromPath(string path, string sheetname, AbstractExcelModel model, bool isPurchasePrices = false)
        {

            var prefix = model.Prefix;

            try
            {

                // FileShare.ReadWrite lets the file be read even when another process, such as
                // Excel itself, has it open for writing.
                using (var fs = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite))
                {
                    // The package reads the workbook from the stream. The package and the stream
                    // are both disposed when their blocks end, including when an exception leaves
                    // them.
                    using (ExcelPackage excel = new ExcelPackage(fs))
                    {
                        ExcelWorksheet worksheet = null;
                        // With no sheet name given, the first sheet is used. A workbook with no
                        // sheets makes First throw, and the outer catch logs that and rethrows.
                        if (string.IsNullOrWhiteSpace(sheetname))
                        {
                            // Takes the workbook's first sheet in EPPlus order, whatever it is
                            // named.
                            worksheet = excel.Workbook.Worksheets.First();
                        }
                        else
                        {
                            // The null check below handles a sheet name that is not found in the
                            // workbook.
                            worksheet = excel.Workbook.Worksheets[sheetname];
                        }

                        // The error is logged here with the sheet name and path. The thrown
                        // exception is then logged a second time by the outer catch before it
                        // leaves the method.
                        if (worksheet == null)
                        {
                            LogController.Instance.ItemError(string.Format("Kunde inte hitta sheet med namn {0:s} för sökväg {1:s}", sheetname, path));
                            // The exception carries only a short text. The sheet name and path are
                            // in the log entry written just before it.
                            throw new Exception("Kunde inte hitta blad");
                        }

                        Dictionary<int, string> colCount = new Dictionary<int, string>();
                        // Headers are always read from row 1. Empty header cells are left out, so
                        // their columns are never imported.
                        for (int i = worksheet.Dimension.Start.Column; i < worksheet.Dimension.End.Column + 1; i++) //first column is 1
                        {
                            // Text is the cell's display text, so a header cell that holds a
                            // number or a date is matched by how the sheet shows it.
                            if (!string.IsNullOrEmpty(worksheet.Cells[1, i].Text)) //Header row
                                colCount.Add(i, worksheet.Cells[1, i].Text);
                        }

                        // Only its keys are read. They show whether an aliased header name has
                        // already been taken by an earlier column.
                        var tmpDict = new Dictionary<string, string>();

                        // Maps a one-based column number to the identifier its header resolved to.
                        // The row loop below reads values only from the columns found here.
                        var colDict = new Dictionary<int, string>();

                        // Both maps are replaced on every load, so nothing is left over from an
                        // earlier file.
                        model.FieldToIdentifier = new Dictionary<E.ExcelFields, List<string>>();
                        model.IdentifierToSrcVal = new Dictionary<string, string>();

                        foreach (var a in colCount)
                        {
                            var name = a.Value;
                            // For everything except purchase prices, a bare "Prislista" or "Pris"
                            // header, in any casing, is treated as the headers for price list 1.
                            if (!isPurchasePrices)
                            {
                                // ToUpper without arguments uses the current culture, and the
                                // header is not trimmed. So "pris" and "PRIS" become "Pris
                                // Prislista 1", "Prislista 2" passes through unchanged, and "Pris
                                // " with a trailing space is looked up as written.
                                if (name.ToUpper() == "PRISLISTA")
                                {
                                    name = "Prislista 1";
                                }
                                else if (name.ToUpper() == "PRIS")
                                {
                                    name = "Pris Prislista 1";
                                }
                            }


                            var idx = a.Key;

                            // Item1 is the identifier used as the row key, Item2 is the field the
                            // identifier is listed under in FieldToIdentifier, and Item3 is the
                            // value stored for it in IdentifierToSrcVal.
                            Tuple<string, E.ExcelFields, string> idn = null;

                            try
                            {
                                // If the lookup throws, the error is logged and idn stays null.
                                // The column is then skipped just like an unknown header.
                                idn = ExcelMappingHelper.Instance.GetIdentifierFor(name, model.Prefix);
                            }
                            catch (Exception ex)
                            {
                                LogController.Instance.ItemError($"Misslyckades med att hämta ut id för {name.ToString()}", ex);
                            }

                            if (idn == null)
                            {
                                // Unknown headers are logged only at debug level, so a sheet with
                                // many extra columns still loads, with those columns simply absent
                                // from every row.
                                LogController.Instance.ItemDebug(string.Format("Unable to find identifier for excel name: {0:s}", name));
                                continue;
                            }
                            else
                            {
                                try
                                {
                                    // The header text is compared exactly as written after the
                                    // aliasing above. A second column with the same header is
                                    // skipped entirely, so only its first occurrence is imported.
                                    if (!tmpDict.ContainsKey(name))
                                    {
                                        tmpDict.Add(name, idn.Item1);
                                    }
                                    else
                                    {
                                        continue;
                                    }

                                    // If two columns map to the same identifier, both are kept
                                    // here. The row loop then keeps only the leftmost value for
                                    // that identifier.
                                    if (!colDict.ContainsKey(idx))
                                    {
                                        colDict.Add(idx, idn.Item1);
                                    }

                                    if (!model.FieldToIdentifier.ContainsKey(idn.Item2))
                                    {
                                        model.FieldToIdentifier.Add(idn.Item2, new List<string>());
                                    }
                                    // One field can collect several identifiers, one per mapped
                                    // column. If two different headers resolve to the same
                                    // identifier, the list holds that identifier twice.
                                    model.FieldToIdentifier[idn.Item2].Add(idn.Item1);

                                    // The first column that yields a given identifier sets its
                                    // source value. Later columns with the same identifier leave
                                    // that first value in place.
                                    if (!model.IdentifierToSrcVal.ContainsKey(idn.Item1))
                                    {
                                        model.IdentifierToSrcVal.Add(idn.Item1, idn.Item3);
                                    }
                                }

                                catch (Exception ex)
                                {
                                    // The loop then moves on to the next header. Anything added
                                    // before the failing call, such as the colDict entry, stays in
                                    // place.
                                    LogController.Instance.ItemError(string.Format("Kunde inte lägga till ({0}, {1}, {2}), finns redan", idn.Item1, name, idx), ex);
                                }
                            }

                        }

                        // DataItems is replaced with a new list, so rows from an earlier load are
                        // dropped even if this model object was used before. The header maps above
                        // are already set by this point.
                        model.DataItems = new List<ExcelDataItem>();

                        // Data starts on the row after the first used row. A row whose cells are
                        // all blank still produces an item; only RowNr is set for it.
                        for (int rowNumk = worksheet.Dimension.Start.Row + 1; rowNumk <= worksheet.Dimension.End.Row; rowNumk++)
                        {

                            // RowNr keeps the sheet's own row number. When the used range starts
                            // at row 1, for example, the first item gets RowNr 2.
                            var dataItem = new ExcelDataItem();
                            dataItem.RowNr = rowNumk;
                            // If Src is not a string-keyed dictionary, the as cast gives null.
                            // Each mapped cell then throws inside the per-cell catch and is logged
                            // at debug level, and the row is added with no values.
                            IDictionary<string, object> dict = dataItem.Src as IDictionary<string, object>;
                            // Every column in the used range is visited, including those with no
                            // header or no mapping. Those fail the colDict lookup and are ignored.
                            for (int i = worksheet.Dimension.Start.Column; i < worksheet.Dimension.End.Column + 1; i++) //first column is 1
                            {
                                try
                                {
                                    string dictKey;
                                    // Keys are upper-cased so that lookups do not depend on the
                                    // casing the mapping returns. Cell values are stored as EPPlus
                                    // raw values (numbers, dates, strings), not as display text.
                                    if (colDict.TryGetValue(i, out dictKey) && !dict.ContainsKey(dictKey.ToUpper()))
                                    {
                                        // Value is null for an empty cell, so an identifier mapped
                                        // from a blank cell is still added to the row, with a null
                                        // value.
                                        dict.Add(dictKey.ToUpper(), worksheet.Cells[rowNumk, i].Value);
                                    }

                                }
                                catch (System.Exception ex)
                                {
                                    // A failure on one cell is logged at debug level only. The row
                                    // keeps the columns that did map.
                                    LogController.Instance.ItemDebug(string.Format("Failed to map column {0} in sheet {1}", i, sheetname), ex);
                                }
                            }
                            model.DataItems.Add(dataItem);

                        }

                        // From here on the builder works on the caller's model object itself.
                        ExcelModel = model;

                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure in the load is logged and rethrown. ExcelModel is assigned only
                // after all rows have been read.
                LogController.Instance.ItemError("Kunde inte ladda Excel-fil", ex);
                // throw with no operand keeps the original stack trace for the caller. ExcelModel
                // still points to whatever it held before this call.
                throw;
            }



            return;
        }

        /// <summary>
        /// Every template item becomes one column on the sheet named by defsheet.
        /// </summary>
        private static IExcelColumnItem[] CreateColumnItems(ExportTemplate template, string defsheet)
        {
            // Items keep the template's order. An empty template gives an empty array, and
            // AddColumnsFromTemplate then sets an empty ColumnItems.
            var columnItems = new List<IExcelColumnItem>();

            foreach (var item in template.Items)
            {
                ExcelColumnItem colItem = new ExcelColumnItem(item, item.ExcelField, defsheet);
                columnItems.Add(colItem);
            }

            return columnItems.ToArray();
        }

        /// <summary>
        /// Dispatches on the runtime type to one of the private overloads, which fill
        /// ExcelModel.DataItems from that mediator's records. A null mediator fails every is check,
        /// so nothing happens.
        /// </summary>
        public void AddDataFromMediator(IMediator mediator)
        {
            // The first matching check wins. A mediator type that derives from another one listed
            // here must be tested before its base, otherwise it is routed to the base overload. A
            // mediator that matches none of the checks leaves the model unchanged.
            if (mediator is CustomerArticleMediator)
            {
                // CustomerArticleMediator is exported with the article overload.
                AddDataFromMediator((ArticleMediator)(mediator as CustomerArticleMediator));
            }
            else if (mediator is ArticleMediator)
            {
                AddDataFromMediator(mediator as ArticleMediator);
            }
            else if (mediator is PurchasePricesMediator)
            {
                AddDataFromMediator(mediator as PurchasePricesMediator);
            }
            else if (mediator is DiscountAgreementMediator)
            {
                AddDataFromMediator(mediator as DiscountAgreementMediator);
            }
            else if (mediator is ImportInvoiceMediator)
            {
                AddDataFromMediator(mediator as ImportInvoiceMediator);
            }
            else if (mediator is CustomerMediator)
            {
                AddDataFromMediator(mediator as CustomerMediator);
            }
            else if (mediator is SupplierMediator)
            {
                AddDataFromMediator(mediator as SupplierMediator);
            }
            else if (mediator is ContactMediator)
            {
                AddDataFromMediator(mediator as ContactMediator);
            }
            else if (mediator is CustomerArticleNewMediator)
            {
                AddDataFromMediator(mediator as CustomerArticleNewMediator);
            }
        }


        private void AddDataFromMediator(CustomerMediator customerMediator)
        {
            // Customers is enumerated once, and its order becomes the row order in DataItems.
            var customers = customerMediator.Customers;
            // DataItems has to exist already, because it is cleared and refilled rather than
            // replaced. If two fields returned the same identifier, Add would throw for every
            // customer.
            this.ExcelModel.DataItems.Clear();

            foreach (var customer in customers)
            {
                // Each customer gets a fresh item, so no key carries over from one row to the
                // next.
                ExcelDataItem dataItem = new ExcelDataItem();

                // Src is used as a string-keyed dictionary. Each identifier is written once per
                // row, and its value may be null.
                AddCustomerData(dataItem.Src as IDictionary<string, object>, customer);


                this.ExcelModel.DataItems.Add(dataItem);
            }
        }

        /// <summary>
        /// Same contract as the customer overload: DataItems must already exist, it is cleared, and
        /// it gets one item per customer article in the mediator's order.
        /// </summary>
        private void AddDataFromMediator(CustomerArticleNewMediator customerArticleMediator)
        {
            var customerArticles = customerArticleMediator.CustomerArticles;
            this.ExcelModel.DataItems.Clear();

            foreach (var customerArticle in customerArticles)
            {
                ExcelDataItem dataItem = new ExcelDataItem();

                AddCustomerArticleData(dataItem.Src as IDictionary<string, object>, customerArticle);


                this.ExcelModel.DataItems.Add(dataItem);
            }
        }


        /// <summary>
        /// Each identifier can be added only once per row. Calling this twice on the same Src
        /// throws.
        /// </summary>
        private static void AddCustomerArticleData(IDictionary<string, object> src, CustomerArticleModel customerArticle)
        {
            // Values are stored exactly as the model's properties return them, with no conversion
            // or formatting.
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMERARTICLE_ARTICLE_NUMBER), customerArticle.Article_Number);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMERARTICLE_CUSTOMER_NUMBER), customerArticle.Customer_Number);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMERARTICLE_CUSTOMER_ARTICLE_NUMBER), customerArticle.Customer_Article_Number);
        }

        /// <summary>
        /// One row per customer, with every customer field written under its static identifier. The
        /// column template decides which ones show up in the output.
        /// </summary>
        static void AddCustomerData(IDictionary<string, object> src, CustomerModel customer)
        {
            // Each key comes from GetStaticIdentifier for its field and is stored as returned,
            // whereas the loaders upper-case their identifiers. Property values are taken as they
            // are, including null.
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_NUMBER), customer.Number);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_ORGNUMBER), customer.OrgNumber);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_NAME), customer.Name);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_MAILINGADRESS1), customer.Mailingadress1);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_MAILINGADRESS2), customer.Mailingadress2);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_VISITINGADRESS), customer.Visitingadress);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_ZIPCODE), customer.Zipcode);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_CITY), customer.City);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_COUNTRY), customer.Country);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_CODEOFCOUNTRY), customer.CodeOfCountry);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_EANLOC), customer.EANLoc);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DELIVERYNAME), customer.DeliveryName);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DELIVERYMAILINGADRESS1), customer.DeliveryMailingadress1);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DELIVERYMAILINGADRESS2), customer.DeliveryMailingadress2);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DELIVERYVISITINGADRESS), customer.DeliveryVisitingadress);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DELIVERYZIPCODE), customer.DeliveryZipcode);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DELIVERYCITY), customer.DeliveryCity);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DELIVERYCOUNTRY), customer.DeliveryCountry);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DELIVERYCODEOFCOUNTRY), customer.DeliveryCodeOfCountry);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DELIVERYEANLOC), customer.DeliveryEanLoc);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_VATNR), customer.VATnr);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_PHONE1), customer.Phone1);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_PHONE2), customer.Phone2);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_PHONE3), customer.Phone3);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_FAX), customer.Fax);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_SHORTNAME), customer.Shortname);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REFERENS), customer.Referens);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_EMAIL), customer.Email);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_CATEGORY), customer.Category);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DISTRICT), customer.District);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_SALESMAN), customer.Salesman);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REMINDER), customer.Reminder);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DISPATCH_FEE), customer.Dispatch_fee);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_CARGO_FEE), customer.Cargo_fee);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_NOTES), customer.Notes);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_SORTORDER), customer.Sortorder);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REMARK1), customer.Remark1);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REMARK2), customer.Remark2);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_LASTINVOICE), customer.LastInvoice);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_ACCUMULATEDTURNOVERLASTYEAR), customer.AccumulatedTurnoverLastYear);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_ACCUMULATEDTURNOVERTHISYEAR), customer.AccumulatedTurnoverThisYear);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_AVERAGETIMEOFPAYMENTLASTYEAR), customer.AverageTimeOfPaymentLastYear);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_AVERAGETIMEOFPAYMENTLASTYEARINVOICECOUNT), customer.AverageTimeOfPaymentLastYearInvoiceCount);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_AVERAGETIMEOFPAYMENTTHISYEAR), customer.AverageTimeOfPaymentThisYear);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_AVERAGETIMEOFPAYMENTTHISYEARINVOICECOUNT), customer.AverageTimeOfPaymentThisYearInvoiceCount);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_CONTRIBUTIONMARGINLASTYEAR), customer.ContributionMarginLastYear);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_CUSTOMER_CLAIM), customer.Customer_claim);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_CONTRIBUTIONMARGINPERCENTLASTYEAR), customer.ContributionMarginPercentLastYear);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_CONTRIBUTIONMARGINPERCENTTHISYEAR), customer.ContributionMarginPercentThisYear);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_CONTRIBUTIONMARGINTHISYEAR), customer.ContributionMarginThisYear);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_LANGUAGECODE), customer.LanguageCode);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_ISACTIVE), customer.IsActive);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_WSCUSTOMER), customer.Wscustomer);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_BUILDSERVICE), customer.BuildService);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_EDI_ORDER), customer.Edi_Order);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_EDI_INVOICE), customer.Edi_Invoice);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_EDI_CREDITINVOICE), customer.Edi_Creditinvoice);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_EDI_PRINTOPTION_ORDER), customer.Edi_PrintOption_Order);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_EDI_PRINTOPTION_INVOICE), customer.Edi_PrintOption_Invoice);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_EDI_PRINTOPTION_CREDITINVOICE), customer.Edi_PrintOption_Creditinvoice);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_EDI_RECEIVER_ID_ORGNO), customer.Edi_Receiver_id_Orgno);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_EDI_RECEIVER_ID_EAN), customer.Edi_Receiver_id_Ean);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_EDI_RECEIVER_ID_OTHER_ID), customer.Edi_Receiver_id_Other_id);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_MOBILE_PHONE), customer.Mobile_phone);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_ACCEPT_COMMERCIAL_EMAIL), customer.Accept_commercial_email);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_ACCEPT_COMMERCIAL_SMS), customer.Accept_commercial_sms);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_SIGN), customer.Sign);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_IGNORE_ORGNO_CHECK), customer.Ignore_orgno_check);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_TIMESTAMP), customer.Timestamp);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_PROFIT_CENTRE), customer.Profit_centre);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_PROJECT), customer.Project);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REFOFF_TYP), customer.RefOff_typ);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REFOFF_ID), customer.RefOff_id);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REFORD_TYP), customer.RefOrd_typ);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REFORD_ID), customer.RefOrd_id);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REFFLJ_TYP), customer.RefFlj_typ);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REFFLJ_ID), customer.RefFlj_id);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REFXORD_TYP), customer.RefXOrd_typ);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REFXORD_ID), customer.RefXOrd_id);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REFFKT_TYP), customer.RefFkt_typ);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REFFKT_ID), customer.RefFkt_id);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REFXFKT_TYP), customer.RefXFkt_typ);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REFXFKT_ID), customer.RefXFkt_id);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REFKRV_TYP), customer.RefKrv_typ);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_REFKRV_ID), customer.RefKrv_id);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DELIVERY_ID), customer.Delivery_id);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_INACTIVE), customer.Inactive);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_PRINTOPTION_INVOICE), customer.PrintOption_invoice);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_PRINTOPTION_INVOICE_EX), customer.PrintOption_invoice_ex);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_PRINTOPTION_ORDER), customer.PrintOption_order);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_PRINTOPTION_ORDER_EX), customer.PrintOption_order_ex);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_PRINTOPTION_DELIVERYNOTE), customer.PrintOption_deliverynote);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_PRINTOPTION_OFFER), customer.PrintOption_offer);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_PRINTOPTION_CREDITNOTE), customer.PrintOption_creditnote);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_PRINTOPTION_INTERESTINVOICE), customer.PrintOption_interestinvoice);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_PRINTOPTION_CASH_INVOICE), customer.PrintOption_cash_invoice);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_COPY_INVOICE), customer.Copy_invoice);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_COPY_INVOICE_EX), customer.Copy_invoice_ex);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_COPY_CREDITINVOICE), customer.Copy_creditinvoice);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_COPY_INTERESTINVOICE), customer.Copy_interestinvoice);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_COPY_ORDER), customer.Copy_order);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_COPY_ORDER_EX), customer.Copy_order_ex);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_COPY_DELIVERYNOTE), customer.Copy_deliverynote);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_COPY_OFFER), customer.Copy_offer);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_COPY_CASH_INVOICE), customer.Copy_cash_invoice);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_ELECTRONIC_REFERENCE), customer.Electronic_reference);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_SERVICE_PROVIDER), customer.Service_provider);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_AI_ID), customer.Ai_id);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_CURRENCY), customer.Currency);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DISPATCHER), customer.Dispatcher);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_CREDIT_LIMIT), customer.Credit_Limit);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_KREDITLIMT), customer.KreditLimt);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DELIVERYWAY), customer.DeliveryWay);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_TERMSOFDELIVERY), customer.TermsOfDelivery);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_TERMSOFPAYMENT), customer.TermsOfPayment);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_PRICELIST), customer.PriceList);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DISCOUNT_AGREEMENT), customer.Discount_agreement);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_BGIRO), customer.BGiro);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_PGIRO), customer.PGiro);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DELIVERY_PHONE), customer.Delivery_phone);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DELIVERY_PHONE2), customer.Delivery_phone2);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DELIVERY_PHONE3), customer.Delivery_phone3);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DELIVERY_FAX), customer.Delivery_fax);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DEMAND_FEE), customer.Demand_fee);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_INTEREST_INVOICE), customer.Interest_invoice);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_NOTE_OF_OUTSTANDING_ORDERS), customer.Note_of_outstanding_orders);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_EXPORT), customer.Export);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_INVOICE_DISCOUNT), customer.Invoice_discount);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_SUMMARY_INVOICE), customer.Summary_invoice);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_EU_CUSTOMER), customer.Eu_customer);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_DOCUMENT_PATH), customer.Document_path);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_ADDRESS_TO_BOOKING), customer.Address_to_booking);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_TAX_REDUCTION_HOUSING_COOPERATIVE_IDENTITY_NUMBER), customer.Tax_reduction_housing_cooperative_identity_number);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CUSTOMER_TAX_REDUCTION_DESCRIPTION_OF_PROPERTY), customer.Tax_reduction_description_of_property);
        }


        /// <summary>
        /// Same contract as the customer overload: DataItems must already exist, it is cleared
        /// first, and it then gets one item per supplier in the order Suppliers yields them.
        /// </summary>
        private void AddDataFromMediator(SupplierMediator supplierMediator)
        {
            var suppliers = supplierMediator.Suppliers;
            this.ExcelModel.DataItems.Clear();

            foreach (var supplier in suppliers)
            {
                ExcelDataItem dataItem = new ExcelDataItem();

                // Src is treated as a string-keyed dictionary here, as in the other register
                // exports. If the cast gave null, the first Add would throw and end the export
                // after the list had already been cleared.
                AddSupplierData(dataItem.Src as IDictionary<string, object>, supplier);
                this.ExcelModel.DataItems.Add(dataItem);
            }
        }

        /// <summary>
        /// One row per supplier. Its keys must not collide with any other key in the same row.
        /// </summary>
        static void AddSupplierData(IDictionary<string, object> src, SupplierModel supplier)
        {
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_NUMBER), supplier.Number);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_OUR_CUSTOMER_NUMBER), supplier.Our_customer_number);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_ORGANISATION_NUMBER), supplier.Organisation_number);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_NAME), supplier.Name);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_MAILINGADRESS), supplier.Mailing_address);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_MAILINGADRESS2), supplier.Mailing_address2);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_VISITINGADRESS), supplier.Visiting_address);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_ZIPCODE), supplier.Zipcode);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_CITY), supplier.City);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_WWW), supplier.Www);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_CODE_OF_WAY_OF_DELIVERY), supplier.Code_of_way_of_delivery);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_COUNTRY), supplier.Country);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_CODE_OF_COUNTRY), supplier.Code_of_country);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_EANLOC), supplier.Eanloc);
            // The field, not the property name, decides the key, so Telephone and Telephone2 are
            // stored under the PHONE1 and PHONE2 fields.
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_PHONE1), supplier.Telephone);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_PHONE2), supplier.Telephone2);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_FAX), supplier.Fax);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_EMAIL), supplier.Email);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_SHORT_NAME), supplier.Short_name);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_REFERENCE), supplier.Reference);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_NOTES), supplier.Notes);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_SORTORDER), supplier.Sort_order);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_REMARK1), supplier.Remark1);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_REMARK2), supplier.Remark2);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_LAST_INVOICE), supplier.Last_invoice_date);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_CODE_OF_LANGUAGE), supplier.Code_of_language);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_MOBILE_PHONE), supplier.Mobile_phone);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_TIMESTAMP), supplier.Timestamp);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_PROFIT_CENTRE), supplier.Profit_centre);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_PROJECT), supplier.Project);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_OUR_REFERENCE), supplier.Our_reference);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_CODE_OF_CURRENCY), supplier.Code_of_currency);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_CREDIT_LIMIT), supplier.Credit_limit);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_CODE_OF_TERMS_OF_DELIVERY), supplier.Code_of_terms_of_delivery);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_CODE_OF_TERMS_OF_PAYMENT), supplier.Code_of_terms_of_payment);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_BGIRO), supplier.Bgiro);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_PGIRO), supplier.Pgiro);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_DEBT), supplier.Debt);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_DOCUMENT), supplier.Document);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_ACCUMULATE_TURNOVER_THIS_YEAR), supplier.Accumulate_turnover_this_year);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_ACCUMULATE_TURNOVER_LAST_YEAR), supplier.Accumulate_turn_over_last_year);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_INACTIVE), supplier.InActive);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.SUPPLIER_IGNORE_ORGANISATION_NUMBER_CHECK), supplier.Ignore_organisation_number_check);
        }


        /// <summary>
        /// Same contract as the customer overload: DataItems must already exist, it is cleared
        /// first, and it gets one item per contact in the order Contacts yields them.
        /// </summary>
        private void AddDataFromMediator(ContactMediator contactMediator)
        {
            var contacts = contactMediator.Contacts;
            this.ExcelModel.DataItems.Clear();

            foreach (var contact in contacts)
            {
                ExcelDataItem dataItem = new ExcelDataItem();

                AddContactData(dataItem.Src as IDictionary<string, object>, contact);


                this.ExcelModel.DataItems.Add(dataItem);
            }
        }

        /// <summary>
        /// One row per contact. It holds both a customer number and a supplier number, so a contact
        /// can belong to either kind of register.
        /// </summary>
        static void AddContactData(IDictionary<string, object> src, ContactModel contact)
        {
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_ID), contact.Id);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_NAME), contact.Name);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_SIGN), contact.Sign);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_MAILINGADRESS), contact.Mailing_address);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_MAILINGADRESS2), contact.Mailing_address2);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_ZIPCODE), contact.Zip_code);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_CITY), contact.City);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_CODE_OF_COUNTRY), contact.Code_of_country);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_PHONE1), contact.Telephone);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_PHONE2), contact.Telephone2);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_EMAIL), contact.Email);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_NOTES), contact.Notes);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_SORTORDER), contact.Sort_order);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_MOBILE_PHONE), contact.Mobile_phone);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_CUSTOMER_NUMBER), contact.Customer_number);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_SUPPLIER_NUMBER), contact.Supplier_number);
            src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.CONTACT_COMPANY_NAME), contact.Company_name);
        }


        /// <summary>
        /// Loads a delimited text file into the given model the same way LoadExcelFromPath loads a
        /// sheet, with these differences: header positions start at 0, there is no Prislista or
        /// Pris aliasing, there is no purchase-price flag, and every value is kept as the text the
        /// parser returned.
        /// </summary>
        internal void LoadCSVFromPath(string path, string[] separators, AbstractExcelModel model)
        {

            try
            {
                // The file is always decoded as UTF-8, whatever encoding it was saved with.
                using (Microsoft.VisualBasic.FileIO.TextFieldParser tfp = new Microsoft.VisualBasic.FileIO.TextFieldParser(new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite), System.Text.Encoding.GetEncoding("utf-8")))
                {
                    // Quoted fields may contain the delimiter.
                    tfp.HasFieldsEnclosedInQuotes = true;
                    if (separators == null)
                    {
                        // With no separators given, both tab and semicolon split fields, so a
                        // value containing either one has to be quoted.
                        tfp.Delimiters = new[] { "\t", ";" };
                    }
                    else
                    {
                        // The caller's array is used as given. Each entry is a whole delimiter
                        // string, so a separator of more than one character, such as "||", also
                        // works.
                        tfp.Delimiters = separators;
                    }
                    // The first record is the header row. Its fields are matched by zero-based
                    // position, unlike the one-based sheet columns.
                    var fields = tfp.ReadFields();


                    Dictionary<int, string> colCount = new Dictionary<int, string>();
                    // On an empty file ReadFields gives null and Count throws. The outer catch
                    // then logs the error and rethrows it, and the model keeps the maps and rows
                    // it had before.
                    for (int i = 0; i < fields.Count(); i++)
                    {
                        // Blank header fields are left out, so their positions never reach colDict
                        // and are skipped on every record.
                        if (!string.IsNullOrEmpty(fields[i])) //Header row
                            colCount.Add(i, fields[i]);
                    }

                    var tmpDict = new Dictionary<string, string>();

                    var colDict = new Dictionary<int, string>();
                    // Only FieldToIdentifier is reset here. IdentifierToSrcVal keeps the entries
                    // it already has, and it has to be non-null before this call.
                    model.FieldToIdentifier = new Dictionary<E.ExcelFields, List<string>>();
                    foreach (var a in colCount)
                    {
                        // Header text is looked up exactly as the parser returned it. A bare
                        // "Pris" header is not aliased here as it is for sheets.
                        var name = a.Value;
                        // idx is the zero-based field position, the same index i that the record
                        // loop below uses to pick values.
                        var idx = a.Key;

                        Tuple<string, E.ExcelFields, string> idn = null;

                        try
                        {
                            idn = ExcelMappingHelper.Instance.GetIdentifierFor(name, model.Prefix);
                        }
                        catch (Exception ex)
                        {
                            LogController.Instance.ItemError($"Misslyckades med att hämta ut id för {name.ToString()}", ex);
                        }

                        if (idn == null)
                        {
                            LogController.Instance.ItemDebug(string.Format("Unable to find identifier for excel name: {0:s}", name));
                            continue;
                        }
                        else
                        {
                            try
                            {
                                // Unlike the Excel loader, a repeated header name does not skip
                                // its column. Each duplicate column is still mapped by index.
                                if (!tmpDict.ContainsKey(name))
                                {
                                    tmpDict.Add(name, idn.Item1);
                                }

                                // Positions come from colCount's keys and are unique, so this
                                // check always passes here. Every mapped header keeps its own
                                // position even when its name repeats.
                                if (!colDict.ContainsKey(idx))
                                {
                                    colDict.Add(idx, idn.Item1);
                                }

                                if (!model.FieldToIdentifier.ContainsKey(idn.Item2))
                                {
                                    model.FieldToIdentifier.Add(idn.Item2, new List<string>());
                                }
                                // With two columns both headed "Name", for example, both positions
                                // map to the same identifier, the field's list holds that
                                // identifier twice, and each row keeps the value from the
                                // left-hand column.
                                model.FieldToIdentifier[idn.Item2].Add(idn.Item1);

                                if (!model.IdentifierToSrcVal.ContainsKey(idn.Item1))
                                {
                                    model.IdentifierToSrcVal.Add(idn.Item1, idn.Item3);
                                }
                            }

                            catch (Exception ex)
                            {
                                LogController.Instance.ItemError(string.Format("Kunde inte lägga till ({0}, {1}, {2}), finns redan", idn.Item1, name, idx), ex);
                            }
                        }

                    }

                    // Rows from any earlier load are dropped here, only after the header pass has
                    // run.
                    model.DataItems = new List<ExcelDataItem>();
                    // Each pass reads one record after the header. The header itself was consumed
                    // above and is never stored as data.
                    while (!tfp.EndOfData)
                    {


                        fields = tfp.ReadFields();
                        // Reading stops at the first record that yields no fields, so any rows
                        // after it are not loaded.
                        if (fields == null || fields.Count() == 0) break;

                        // No RowNr is set for CSV rows, so each item keeps whatever value
                        // ExcelDataItem starts with.
                        var dataItem = new ExcelDataItem();


                        IDictionary<string, object> dict = dataItem.Src as IDictionary<string, object>;
                        // A record shorter than the header leaves the missing identifiers out of
                        // the row entirely, whereas a blank sheet cell gives a null value. Extra
                        // fields past the last header are ignored, because their positions are not
                        // in colDict.
                        for (int i = 0; i < fields.Count(); i++)
                        {

                            try
                            {
                                string dictKey;
                                // CSV values are always strings, unlike the raw typed values from
                                // the Excel loader.
                                if (colDict.TryGetValue(i, out dictKey) && !dict.ContainsKey(dictKey.ToUpper()))
                                {
                                    dict.Add(dictKey.ToUpper(), fields[i]);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                LogController.Instance.ItemDebug(string.Format("Failed to map column {0}", i), ex);
                            }
                        }

                        model.DataItems.Add(dataItem);
                    }

                    // As in the Excel loader, the builder takes over the caller's model only after
                    // every record has been read.
                    ExcelModel = model;
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte ladda Excel-fil", ex);
                throw;
            }



            return;
        }


        /// <summary>
        /// For each article, one row is built from the attribute-mapped properties, the optional
        /// barcode text, the price list code columns, the price tiers and the language columns, in
        /// that order. A key added twice by any of these steps makes Add throw.
        /// </summary>
        private void AddDataFromMediator(ArticleMediator mediator)
        {
            try
            {
                // Only properties that carry a mapping attribute are exported. Entries with a null
                // attribute are skipped below.
                var vismaAttrDict = ExcelPadAttributeHelper.VismaAttributesDict(typeof(ArticleModel));
                // The throwaway element gives the list its anonymous element type {Code, Value},
                // so the query result below can be assigned to it. Clear drops that element again.
                var pricelistMapping = new[] { new { Code = "", Value = 0 } }.ToList();
                pricelistMapping.Clear();
                try
                {
                    // Blank codes and codes with no index in PricelistSettings are left out. When
                    // several codes share an index, only the first one is kept. The result is
                    // ordered by index: codes A→1, B→1 and C→none give just [A:1].
                    pricelistMapping = mediator.VismaPriceListModel.PriceLists
                        .Select(x => x.Code)
                        .Where(x => !string.IsNullOrEmpty(x))
                        .Select(x => new { Code = x, Idx = PricelistSettings.Instance.GetIdxFor(x) })
                        .GroupBy(x => x.Idx)
                        .Select(x => x.FirstOrDefault())
                        .Where(x => x != null && x.Idx.HasValue)
                        .Select(x => new { Code = x.Code, Value = x.Idx.Value })
                        .OrderBy(x => x.Value)
                        .ToList();
                }
                catch (Exception ex)
                {
                    // A failure to read the price lists or their index settings stops the export
                    // before any article row is built.
                    LogController.Instance.ItemError("Kunde inte exportera prislistdata", ex);
                    throw;
                }


                var dataExportToExcel = new List<ExcelDataItem>();

                // Articles are exported in the order ArticleData.Articles yields them, one item
                // per article.
                foreach (var article in mediator.ArticleData.Articles)
                {

                    ExcelDataItem dataItem = new ExcelDataItem();

                    var src = dataItem.Src as IDictionary<string, object>;

                    try
                    {
                        // Any exception here aborts the whole export: it is logged with the
                        // article number and rethrown.
                        foreach (var attrPair in vismaAttrDict)
                        {
                            if (attrPair.Value != null)
                            {
                                var val = attrPair.Key.GetValue(article, null);

                                // Two properties mapped to the same ExcelField would produce the
                                // same key, and the second Add would throw, which ends the export
                                // through the catch below.
                                src.Add(ExcelPadAttributeHelper.GetStaticIdentifier(attrPair.Value.ExcelField), val);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.ItemError("Kunde inte lägga till egenskapar dynamiskt för artikel " + article.Number, ex);
                        throw;
                    }

                    object val2;
                    // When the setting is on, a numeric barcode type is replaced by the text from
                    // BarcodeHelper. Values that do not parse as numbers are left as they are.
                    if (RegisterVACommon.Globals.Instance.Settings.ArticlesExportTranslateBarcodetypes &&
                        src.TryGetValue(ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.ARTICLE_BARCODETYPE), out val2) && val2 != null)
                    {
                        double barcodeId;
                        // Parsing goes through ToString, so a stored integer and a numeric string
                        // both work: a stored 3 is looked up as the double 3.
                        if (double.TryParse(val2.ToString(), out barcodeId))
                        {
                            // Whatever BarcodeHelper returns, null included, overwrites the
                            // numeric value under the same key.
                            var barcodeString = BarcodeHelper.GetByKey(barcodeId);
                            src[ExcelPadAttributeHelper.GetStaticIdentifier(E.ExcelFields.ARTICLE_BARCODETYPE)] = barcodeString;
                        }
                    }



                    try
                    {
                        if (pricelistMapping == null)
                        {
                            LogController.Instance.ItemError("Kunde inte mappa upp prislistkoder");
                        }
                        else
                        {
                            // Every article row gets the same price list code columns, one per
                            // index in the mapping.
                            pricelistMapping.ForEach(x =>
                            {
                                // For the mapping [A:1], for example, every article row gets one
                                // key, built from ID_PRICELIST_CODE_PATTERN with 1, that holds
                                // "A".
                                src.Add(string.Format(Defs.ID_PRICELIST_CODE_PATTERN, x.Value), x.Code);
                            });
                        }


                    }
                    catch (Exception ex)
                    {
                        // This is reached when a price list code key is already in the row. The
                        // failure is logged and rethrown, so the whole export stops.
                        LogController.Instance.ItemError("Kunde inte mappa upp prislistkoder", ex);

                        throw;
                    }



                    try
                    {

                        List<PricelistQty> prices;
                        // For an article number with no entry, no price or quantity keys are
                        // added, and any ARTICLE_PRICE_CHANGE_DATE value already in the row is
                        // left as the attribute loop set it.
                        if (mediator.ArticlePricelistMapping.TryGetValue(article.Number, out prices))
                        {

                            // Entries are grouped by price list code. Groups come out in the order
                            // their first entry appears in the article's list.
                            var grouped = prices.GroupBy(x => x.PricelistCode);

                            // The date is filled in only if the export has that column, and it
                            // comes from the first entry of the article's own price list.
                            if (src.ContainsKey("ARTICLE_PRICE_CHANGE_DATE"))
                            {
                                //Finns det prislista, lägg till datumet
                                var pl = grouped.FirstOrDefault(g => g.Key == article.Price_list);
                                // If the article's own Price_list code has no group here, the date
                                // keeps the value the attribute loop gave it.
                                if (pl != null)
                                {
                                    // The first entry is taken in the list's stored order, before
                                    // any sorting by quantity, so the date can come from any tier
                                    // of that price list.
                                    var pl1 = pl.FirstOrDefault();
                                    if (pl1 != null)
                                    {
                                        src["ARTICLE_PRICE_CHANGE_DATE"] = pl1.DateOfChange;
                                    }
                                }
                            }


                            foreach (var priceGroup in grouped)
                            {
                                try
                                {
                                    // The counter restarts at 0 for each price list. Tiers of
                                    // different lists are numbered independently and are told
                                    // apart by the PricelistId in each key.
                                    int addi = 0;
                                    // Each price list's entries are sorted by quantity and the
                                    // tiers numbered by addi from 1, as the template's columns
                                    // are: quantities 0, 10 and 50 give the base price plus tiers
                                    // 1 (qty 10) and 2 (qty 50), and so do 10 and 50 alone.
                                    foreach (var p in priceGroup.OrderBy(x => x.Qty))
                                    {
                                        try
                                        {
                                            // Quantity 0 is the plain list price and gets one
                                            // column. Any other quantity gets a price column and a
                                            // quantity column that share the same tier number.
                                            if (p.Qty == 0)
                                            {
                                                // A second entry with the same key makes Add throw.
                                                // The catch below logs that entry and moves on to
                                                // the next one, so the rest of the tiers are still
                                                // written.
                                                src.Add(string.Format(Defs.ID_PRICELIST_PRICE_PATTERN, p.PricelistId), p.Price);
                                            }
                                            else
                                            {
                                                addi++;
                                                // Keys use the entry's PricelistId, while grouping
                                                // used PricelistCode. For PricelistId 2 with tiers
                                                // at quantities 10 and 50, the keys are the price
                                                // and quantity patterns filled with (2,1) and with
                                                // (2,2).
                                                src.Add(string.Format(Defs.ID_PRICELIST_PRICE_QTY_PATTERN, p.PricelistId, addi), p.Price);
                                                src.Add(string.Format(Defs.ID_PRICELIST_QTY_PATTERN, p.PricelistId, addi), p.Qty);
                                            }
                                        }

                                        catch (Exception ex)
                                        {
                                            LogController.Instance.ItemDebug(string.Format("Kunde inte lägga till staffling för {0}, {1}", p.PricelistId, p.ArtNr), ex);
                                        }
                                    }

                                }

                                catch (Exception ex)
                                {
                                    // Each entry has its own catch, so this is reached only if
                                    // sorting or enumerating the group throws. It is logged at
                                    // debug level and the next price list is tried.
                                    LogController.Instance.ItemDebug("Kunde inte lägga till staffling för  " + priceGroup.Key, ex);
                                }
                            }
                        }

                    }

                    catch (Exception ex)
                    {
                        // A failure while adding price tiers drops the tiers for this article but
                        // keeps its row in the export.
                        LogController.Instance.ItemError("Kunde inte lägga till staffling för artikel: " + article.Number, ex);
                    }





                    try
                    {
                        // Language code columns are added to every row, even for articles that
                        // have no translated names.
                        foreach (var code in mediator.ArticleLanguages.Select(w => w.Code).Distinct())
                        {
                            // Distinct means this loop never adds the same code key twice to one
                            // row.
                            src.Add(string.Format(Defs.ID_LANGUAGE_CODE_PATTERN, code), code);
                        }

                        ArticleNameLM[] names;
                        if (mediator.ArticleLanguageByArticle.TryGetValue(article.Number, out names))
                        {
                            foreach (var item in names)
                            {
                                // Adding the same language code twice for one article throws, and
                                // that aborts the whole export.
                                src.Add(string.Format(Defs.ID_LANGUAGE_NM_PATTERN, item.Code), item.Name);
                                // Name2 gets its own key next to Name, both keyed by the language
                                // code. With codes EN and DE, for example, an article with both
                                // translations gets four name keys.
                                src.Add(string.Format(Defs.ID_LANGUAGE_NM2_PATTERN, item.Code), item.Name2);
                            }
                        }
                    }

                    catch (Exception ex)
                    {
                        LogController.Instance.ItemError("Kunde inte lägga till språk för export", ex);
                        throw;
                    }



                    dataExportToExcel.Add(dataItem);
                }

                // The list is built separately and assigned only at the end, so a failure partway
                // through leaves the earlier DataItems untouched.
                this.ExcelModel.DataItems = dataExportToExcel;
            }
            catch (Exception ex)
            {
                // Inner handlers that rethrow have already logged their error, so such failures
                // appear twice in the log: once with their own message and once with this one.
                LogController.Instance.ItemError("Misslyckades med att bygga Excel-modell", ex);
                throw;
            }






        }

        /// <summary>
        /// This overload assigns DataItems a new list rather than clearing the existing one, so it
        /// does not need a list to be there first.
        /// </summary>
        private void AddDataFromMediator(DiscountAgreementMediator mediator)
        {
            try
            {

                // Two attribute maps are read once, before the loops: one for agreement headers
                // and one for agreement rows. Header items and row items therefore carry different
                // key sets.
                var agrAttrDict = ExcelPadAttributeHelper.VismaAttributesDict(typeof(DiscountAgreementModel));
                var agrRowAttrDict = ExcelPadAttributeHelper.VismaAttributesDict(typeof(DiscountAgreementRowModel));

                var dataExportToExcel = new List<ExcelDataItem>();


                // Agreement rows are flattened into the export: each agreement's header item comes
                // first, followed by one item per row of that agreement.
                foreach (var item in mediator.DiscountAgreementsModel.Items)
                {
                    ExcelDataItem dataItem = new ExcelDataItem();

                    var src1 = dataItem.Src as IDictionary<string, object>;
                    // Every agreement header gets the same set of keys, one per attribute-mapped
                    // property. Properties with a null attribute entry are left out.
                    foreach (var attrPair in agrAttrDict)
                    {
                        if (attrPair.Value != null)
                        {
                            var val = attrPair.Key.GetValue(item, null);

                            src1.Add(ExcelPadAttributeHelper.GetStaticIdentifier(attrPair.Value.ExcelField), val);
                        }
                    }

                    dataExportToExcel.Add(dataItem);

                    // An agreement with no rows still yields its header item. A null row
                    // collection makes foreach throw, and that ends the export through the outer
                    // catch.
                    foreach (var row in item.Items)
                    {
                        ExcelDataItem dataRow = new ExcelDataItem();

                        var src2 = dataRow.Src as IDictionary<string, object>;
                        foreach (var attrPair in agrRowAttrDict)
                        {
                            if (attrPair.Value != null)
                            {
                                var val = attrPair.Key.GetValue(row, null);

                                src2.Add(ExcelPadAttributeHelper.GetStaticIdentifier(attrPair.Value.ExcelField), val);
                            }
                        }
                        dataExportToExcel.Add(dataRow);
                    }

                }

                // Items are written in header-then-rows order, and that order is how rows are tied
                // to their agreement in the sheet.
                this.ExcelModel.DataItems = dataExportToExcel;
            }
            catch (Exception ex)
            {
                // Both loops finish before the assignment, so a failure leaves the earlier
                // DataItems in place.
                LogController.Instance.ItemError("Misslyckades med att bygga Excel-modell", ex);
                throw;
            }
        }

        /// <summary>
        /// DataItems is assigned a new list only after every purchase price has been turned into an
        /// item, so a failure partway through leaves the old rows in place.
        /// </summary>
        private void AddDataFromMediator(PurchasePricesMediator mediator)
        {
            try
            {

                var attrDict = ExcelPadAttributeHelper.VismaAttributesDict(typeof(PurchasePriceModel));
                var dataExportToExcel = new List<ExcelDataItem>();

                // One item per purchase price, using the attribute-mapped properties only.
                foreach (var item in mediator.PurchasePriceModel.Items)
                {
                    ExcelDataItem dataItem = new ExcelDataItem();

                    var src1 = dataItem.Src as IDictionary<string, object>;
                    foreach (var attrPair in attrDict)
                    {
                        if (attrPair.Value != null)
                        {
                            var val = attrPair.Key.GetValue(item, null);

                            // Two properties mapped to the same field would give the same key, and
                            // the second Add would throw. That failure is logged and rethrown by
                            // the catch below.
                            src1.Add(ExcelPadAttributeHelper.GetStaticIdentifier(attrPair.Value.ExcelField), val);
                        }
                    }

                    dataExportToExcel.Add(dataItem);

                }

                this.ExcelModel.DataItems = dataExportToExcel;
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Misslyckades med att bygga Excel-modell", ex);
                throw;
            }
        }





        private void AddDataFromMediator(ImportInvoiceMediator mediator)
        {
            try
            {

                var attrDict = ExcelPadAttributeHelper.VismaAttributesDict(typeof(InvoiceModel));


            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Misslyckades med att bygga Excel-modell", ex);
                throw;
            }
        }


        /// <summary>
        /// Builds a default template from the current model and mediator, then lays out that
        /// template's columns on the export sheet configured for the mediator's type.
        /// </summary>
        internal void AddColumnsFromDefault(IMediator mediator)
        {
            // Both the model and the mediator are required. A missing one is reported through
            // ArgumentNullException, with the text passed as the parameter name.
            if (ExcelModel == null)
            {
                throw new ArgumentNullException("ExcelModel needs to be initiated before doing this");
            }

            if (mediator == null)
            {
                throw new ArgumentNullException("Mediator needs to be initiated before doing this");
            }


            // The default template is built for sheet index 1. The columns themselves are placed
            // on the named sheet chosen below.
            var defsheet = 1;
            var ttmp = TemplateBuilder.Create();
            ttmp.AddTemplateItemsFromDefault(this.ExcelModel, mediator, defsheet);

            // A mediator with no matching case leaves the sheet name null.
            // CustomerArticleNewMediator shares the customer export sheet.
            string sheet = null;
            // Only the first matching check sets the sheet, so for a mediator that matches more
            // than one type, the earlier check decides.
            if (mediator is ArticleMediator)
            {
                sheet = RegisterVACommon.Globals.Instance.Settings.ArticleExportDataSheet;
            }
            else if (mediator is PurchasePricesMediator)
            {
                sheet = RegisterVACommon.Globals.Instance.Settings.PurchasePricesExportSheet;
            }
            else if (mediator is CustomerMediator)
            {
                sheet = RegisterVACommon.Globals.Instance.Settings.CustomerExportDataSheet;
            }
            else if (mediator is SupplierMediator)
            {
                sheet = RegisterVACommon.Globals.Instance.Settings.SupplierExportDataSheet;
            }
            else if (mediator is ContactMediator)
            {
                sheet = RegisterVACommon.Globals.Instance.Settings.ContactExportDataSheet;
            }
            else if (mediator is VoucherMediator)
            {
                sheet = RegisterVACommon.Globals.Instance.Settings.VouchersImportDataSheet;
            }
            else if (mediator is CustomerArticleNewMediator)
            {
                sheet = RegisterVACommon.Globals.Instance.Settings.CustomerExportDataSheet;
            }

            // The chosen sheet name, or null, goes to every column item. AddColumnsFromTemplate
            // replaces ColumnItems with the template's columns.
            AddColumnsFromTemplate(ttmp.GetExportTemplate(), sheet);


            ExcelModel.PositionItems();
            ExcelModel.CreateHeaders();
        }
    }
}
