/*
 * Holds the column layout and data rows shared by the Excel import and export models, and writes
 * them out as workbook sheets. PositionItems groups ColumnItems by sheet into PosToItem and
 * ItemToPos. CreateHeaders reads one header per positioned item from PosToItem. SaveToExcel takes
 * its sheet list from the PosToItem keys and builds headers on demand, so PositionItems must run
 * before it. Loading goes through ExcelBuilder, which fills this model; VerifyColumns then checks
 * that the first row's keys share at least one name with the fields for Prefix. Subclass
 * constructors set Prefix, defaultFields and buildingrules.
 */
using System.Collections.Generic;
using RegisterVAExcelPad.Attributes;
using RegisterVAExcelPad.Models.Excel.ExcelItems;
using RegisterVAExcelPad.Interfaces;
using OfficeOpenXml;
using System.IO;
using System.Linq;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Exceptions;
using BELNOLIOCommonClasses.Logging;
using System;
using RegisterVAExcelPad.DataTypes;
using RegisterVACommon.Controllers;

namespace RegisterVAExcelPad.Models.Excel.ExcelModels {

    public abstract class AbstractExcelModel : IExcelFileModel {
        /// <summary>
        /// Default field order filled by each subclass constructor; it stays null if building it
        /// failed, and GetDefaults returns it as is.
        /// </summary>
        protected E.ExcelFields[] defaultFields;
        /// <summary>
        /// Rules returned by GetTemplateBuildingRules; every subclass here assigns an array, and
        /// most assign an empty one.
        /// </summary>
        protected E.TemplateBuildingRules[] buildingrules;

         /// <summary>
         /// Per sheet name, each positioned item mapped to its Position; PositionItems replaces the
         /// whole map.
         /// </summary>
         public Dictionary<string, Dictionary<IExcelColumnItem, Position>> ItemToPos { get; set; }
         /// <summary>
         /// Per sheet name, each Position mapped to its item; CreateHeaders needs it filled, and
         /// its keys decide which sheets SaveToExcel recreates.
         /// </summary>
         public Dictionary<string, Dictionary<Position, IExcelColumnItem>> PosToItem { get; set; }
         /// <summary>
         /// Per sheet name, the header text for each Position. SaveToExcel builds it when it is
         /// null or empty, but PositionItems does not reset it, so headers built before a later
         /// repositioning stay in use.
         /// </summary>
         private Dictionary<string, Dictionary<Position, string>> Headers { get; set; }

         // just a convinience property to all model classes
         public IExcelColumnItem[] ColumnItems { get; set; }
         public Dictionary<string, string> IdentifierToSrcVal { get; set; }
        /// <summary>
        /// Data rows: SaveToExcel reads each row's Src as a string-keyed dictionary, and
        /// VerifyColumns reads only the Dict keys of the first row.
        /// </summary>
        public List<ExcelDataItem> DataItems { get; set; }
        public Dictionary<E.ExcelFields, List<string>> FieldToIdentifier { get; internal set; }
        /// <summary>
        /// Prefix used to look up this model's fields; the base getter has no setter and returns
        /// null, so every subclass here overrides it.
        /// </summary>
        public virtual string Prefix {
            get;
        }

        public void CreateHeaders() {
            var headers = new Dictionary<string, Dictionary<Position, string>>();

            // <sheet, Dictionary<position, identifier> >
            if(PosToItem == null || PosToItem.Count == 0) {
                throw new ColumnsMissingException("Column items are not positioned. Or no columns provided to model");
            }

            foreach (var sheet in PosToItem) {
                if(!headers.ContainsKey(sheet.Key)) {
                    headers.Add(sheet.Key, new Dictionary<Position, string>());
                }
                foreach (var pos in sheet.Value.OrderBy(x => x.Key.StartIdx)) {
                    var headerTuple = pos.Value.GetHeaders();
                    // Kolumn innehåller fler kolumner än headers
                    if(headerTuple.Length > (pos.Key.EndIdx - pos.Key.StartIdx + 1)) {
                        throw new Exception("Header använder mer utrymme än tidigare beräknat");
                    }

                    // Only the first header text is stored; SaveToExcel later writes it at the
                    // position's StartIdx.
                    headers[sheet.Key].Add(pos.Key, headerTuple.First());
                }
            }

            // Assigned only after every sheet succeeds, so a throw leaves the earlier Headers
            // unchanged.
            Headers = headers;
        }

        /// <summary>
        /// Deletes, in the worksheet at index 1, each column whose row-1 text equals one of the
        /// given names, then saves the file in place.
        /// </summary>
        public void RemoveColumns(string path, IEnumerable<string> columnNames) {
            using (var package = new ExcelPackage(new FileInfo(path))) {
                var sheet = package.Workbook.Worksheets[1];

                // remove columns
                foreach (var columnName in columnNames) {
                    // When no header matches, First throws and that name is skipped; any other
                    // exception during the lookup or the delete is skipped the same way.
                    try {
                        // Row 1 is searched again for each name because DeleteColumn shifts the
                        // later columns left; only the first matching cell is removed per name.
                        var cell = sheet.Cells["1:1"].First(c => c.Value.ToString() == columnName);
                        var colIndex = cell.Start.Column;
                        sheet.DeleteColumn(colIndex);
                    } catch {
                        // do nothing, no headers with that name
                        continue;
                    }
                }
                package.Save();
            }
        }

        /// <summary>
        /// Lets ExcelBuilder fill this model from the named sheet, then rejects the result through
        /// VerifyColumns if it is empty or no key matches this model's fields.
        /// </summary>
        public void LoadFromExcel(string path, string sheet, bool isPurchasePrices = false) {
            var excelBuilder = new ExcelBuilder();
            excelBuilder.LoadExcelFromPath(path, sheet, this, isPurchasePrices);
            VerifyColumns();
        }

        /// <summary>
        /// Rebuilds every sheet the model uses and writes row 1 as headers and data from row 2. Empty
        /// data throws EmptyDataException; any other failure is logged and swallowed here.
        /// </summary>
        public void SaveToExcel(string path) {
            try {
                // Runs before the file is opened, so empty data throws EmptyDataException without
                // touching the file; the outer catch rethrows only that type.
                ValidateDataBeforeSave();
                // Each sheet named in PosToItem is deleted and recreated, which drops its earlier
                // content; other sheets in the file are kept.
                var sheets = PosToItem.Keys.Distinct().ToArray(); 
                using (var package = new ExcelPackage(new FileInfo(path))) {
                    var wksts = new Dictionary< string, ExcelWorksheet>();
                    try {
                        foreach (var sheet in sheets) {
                            // remove and recreate workshets
                            var existing = package.Workbook.Worksheets[sheet];
                            if (existing != null) {
                                package.Workbook.Worksheets.Delete(existing);
                            }
                            var workShet = package.Workbook.Worksheets.Add(sheet);
                            wksts.Add(sheet, workShet);
                        }
                    } catch(Exception ex) {
                        // The failure is logged and rethrown, then logged again and swallowed by
                        // the outer catch, so nothing is saved.
                        LogController.Instance.ItemError("Kunde inte ta bort blad", ex);
                        throw;
                    }

                    if (Headers == null || Headers.Keys.Count == 0 || Headers.Values.Count == 0) {
                        CreateHeaders();
                    }
                    
                    foreach (var sheetPosPair in sheets) {
                        // These lookups fail only if Headers was built from an earlier PosToItem
                        // with other sheet names; the exception then ends the save and the outer
                        // catch logs it.
                        if (!Headers.TryGetValue(sheetPosPair, out var headerDict)) {
                            LogController.Instance.ItemDebug("Unable to get the headers from dictionary " + sheetPosPair + ", should not happen here");
                            throw new Exception("Unable to get the headers from dictionary " + sheetPosPair + ", should not happen here");
                        }

                        if (!wksts.TryGetValue(sheetPosPair, out var wkst)) {
                            LogController.Instance.ItemDebug("Unable to get the sheet from dictionary " + sheetPosPair + ", should not happen here");
                            throw new Exception("Unable to get the sheet from dictionary " + sheetPosPair + ", should not happen here");
                        }

                        // create headers
                        foreach (var pos in headerDict.OrderBy(x => x.Key.StartIdx)) {
                            // Each header goes in row 1, in the column given by its StartIdx.
                            ExcelController.SetCellValue(wkst, pos.Key.StartIdx, 1, pos.Value);
                        }
                    }


                    // create data in seperate loop to be able to control how data should appear
                    for(var row = 0; row < DataItems.Count; row++) {
                        try {
                            var obj = DataItems[row].Src as IDictionary<string, object>;
                            // use Columnitems intead
                            foreach (var item in ColumnItems) {
                                var sheetPosPair = item.GetSheet();
                                if (!wksts.TryGetValue(sheetPosPair, out var wkst)) {
                                    continue;
                                }
                                try {
                                    var id = item.GetIdentifier();
                                    // checka vilket av de som ska behandlas
                                    if (!obj.TryGetValue(id, out object val)) {
                                            continue;
                                    }
                                    var startIdx = item.Position.StartIdx;

                                    string strVal = null;
                                    // A non-blank FixedValue replaces the source value in every
                                    // row that has the identifier.
                                    if (!string.IsNullOrWhiteSpace(item.TemplateItem.FixedValue)) {
                                        strVal = item.TemplateItem.FixedValue;
                                    } else {
                                        strVal = DataTypeHelper.GetFormattedValue(val);
                                    }

                                    // Text starting with '=', such as '=A2*2', is written as a
                                    // formula; anything else, null included, is written as a cell
                                    // value.
                                    if (strVal != null && strVal.StartsWith("=")) {
                                        ExcelController.SetFormula(wkst, startIdx, row+2, strVal);
                                    } else {
                                        ExcelController.SetCellValue(wkst, startIdx, row+2, strVal);
                                    }
                                    
                                } catch (Exception ex) {
                                    // A failure in one column is logged, and the remaining columns
                                    // of the row are still processed.
                                    LogController.Instance.ItemError(string.Format("Kunde inte bearbeta data item med identifierar {0:s}. Hoppar över.", item.ExcelField.ToString()  ), ex);
                                }
                            }
                        } catch (Exception ex) {
                            // A failure for a whole row is logged, and the next row is processed.
                            LogController.Instance.ItemError(string.Format("Kunde inte bearbeta data item för rad {0:n}", row), ex);
                        }

                    }
            
                    // if errors occured, some sheets does exist empty
                    try {
                        // Autofit failures are only logged, so the file is still saved.
                        wksts.Values.ToList().ForEach(x => { ExcelController.AutoFitCells(x); });

                    } catch(Exception e) {
                        LogController.Instance.ItemError("Unable to autofil columns width", e);
                    }
                    
                    try {
                        package.Save();
                    } catch(Exception ex) {
                        LogController.Instance.ItemError("Kunde inte spara Excel-fil", ex);
                        // A save failure is rethrown here, then logged and swallowed by the outer
                        // catch; callers only ever see EmptyDataException.
                        throw;
                    }
                }
                
            } catch (EmptyDataException) {
                throw;
            } catch (Exception ex) {
                LogController.Instance.ItemError("Kunde inte skapa Excel-fil: " + ex.Message, ex);
            }
        }

        private void ValidateDataBeforeSave() {
            if(DataItems == null || DataItems.Count == 0) {
                throw new EmptyDataException("No data to export");
            }
        }

        /// <summary>
        /// Rebuilds PosToItem and ItemToPos from ColumnItems, with one inner dictionary per sheet
        /// name from GetSheet, each keyed by the item's current Position.
        /// </summary>
        public void PositionItems() {
            // Key for first dictionary represent the excel sheet (a template contains X excel filess )
            var posItemMap = new Dictionary<string, Dictionary<Position, IExcelColumnItem>>();      // positon to item dictionary
            var itemPosMap = new Dictionary<string, Dictionary<IExcelColumnItem, Position>>();      // item to position dictionary

            CheckForOverlappingItems();

            // groups within a given excel file
            foreach (var group in ColumnItems.GroupBy(x => x.GetSheet())) {

                // add sheet containig dictionary
                if (!posItemMap.ContainsKey(group.Key)) {
                    posItemMap.Add(group.Key, new Dictionary<Position, IExcelColumnItem>());
                }
                if (!itemPosMap.ContainsKey(group.Key)) {
                    itemPosMap.Add(group.Key, new Dictionary<IExcelColumnItem, Position>());
                }

                // order them within a given sheet
                foreach (var item in group.OrderBy(x => x.Position.StartIdx)) {
                    // bara lägg till varje kolumn
                    posItemMap[group.Key].Add(item.Position, item);
                    // The Add just above throws ArgumentException when two items in one sheet have
                    // equal Positions, and this Add throws when the same item appears twice.
                    itemPosMap[group.Key].Add(item, item.Position);
                }
            }

            // Both maps are assigned only at the end, so a throw keeps the earlier maps.
            PosToItem = posItemMap;
            ItemToPos = itemPosMap;
        }

        private void CheckForOverlappingItems() {
        }

        public E.ExcelFields[] GetDefaults() {
            return this.defaultFields;
        }

        public E.TemplateBuildingRules[] GetTemplateBuildingRules() {
            return this.buildingrules;
        }

        /// <summary>
        /// load the model with CSV content
        /// </summary>
        /// <param name="path">file to use</param>
        /// <param name="separators">strings to use as separators</param>
        public void LoadFromCSV(string path, string[] separators) {
            // Unlike LoadFromExcel, this is not followed by a VerifyColumns call, so an empty CSV
            // or one with no matching keys is accepted.
            var excelBuilder = new ExcelBuilder();
            excelBuilder.LoadCSVFromPath(path, separators, this);
        }

         internal void VerifyColumns() {
            try {
                // Empty data is reported as missing columns.
                if(DataItems == null || DataItems.Count == 0) {
                    throw new ColumnsMissingException("Inga kolumner, filen är tom");
                }
                var excelFields = EnumsHelper.GetExcelFields(Prefix);
                // Only the first row's keys are compared, upper-cased on both sides, so
                // 'article_number' matches ARTICLE_NUMBER; a single shared name is enough to pass.
                var sourceKeys = new HashSet<string>(DataItems.First().Dict.Keys.Select(x => x.ToString().ToUpper()));
                var excelFieldsHash = new HashSet<string>(excelFields.Select(x => x.ToString().ToUpper()));

                if (!sourceKeys.Intersect(excelFieldsHash).Any()) {
                    throw new ColumnsMissingException("Inga matchande kolumner, säker på att det är rätt fil?");
                }                
            } catch(ColumnsMissingException) {
                throw;
            } catch(Exception ex) {
                // Any failure other than ColumnsMissingException, for example in the field lookup,
                // is wrapped in one, so callers handle a single exception type.
                throw new ColumnsMissingException("Kunde inte matcha kolumner, något gick fel", ex);
            }
        }
    }
}
