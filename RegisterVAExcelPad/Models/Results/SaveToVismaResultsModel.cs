/*
 * Holds the result items of a save run and answers queries over them by message type, registry and
 * action. Each query reads the shared Items list, which the constructors create empty. AsTree
 * turns items that carry an action into a WinForms tree with one child node per registry, and
 * CancelBeforeImport changes the root's label and colour. ExportToExcel is static and writes any
 * item list to a workbook with Syncfusion XlsIO.
 */
using RegisterVACommon;
using BELNOLIOCommonClasses.Helpers;
using BELNOLIOCommonClasses.Logging;
using RegisterVAExcelPad.Models.Results;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RegisterVACommon.E;

namespace RegisterVAExcelPad.Models.Results
{
    public class SaveToVismaResultsModel
    {
        /// <summary>
        /// Appended to the root tree node's label; the string constructor turns null into an empty
        /// string.
        /// </summary>
        private string _postText = string.Empty;

        public SaveToVismaResultsModel()
        {
            Items = new List<SaveToVismaResultsModelItem>();
            CancelBeforeImport = false;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so Items is already created before the text is
        /// stored.
        /// </summary>
        public SaveToVismaResultsModel(string postText) : this()
        {
            _postText = postText ?? string.Empty;
        }

        public List<SaveToVismaResultsModelItem> Items { get; set; }

        public bool HasMessageType(E.MessageType f)
        {
            // Items has a public setter and may be replaced with null, so this returns false
            // instead of throwing.
            if (Items == null) return false;
            return Items.Any(x => x.MessageType == f);
        }

        /// <summary>
        /// Counts only ACTION-type items with the given action and returns the count boxed as
        /// object.
        /// </summary>
        internal object CountAction(ExcelPadAddUpdateAction a)
        {
            return Items.Count(x => x.Action == a && x.MessageType == E.MessageType.ACTION);
        }

        internal object CountAction(ExcelPadAddUpdateAction a, ExcelPadRegistrys reg)
        {
            return Items.Count(x => x.Action == a && x.MessageType == E.MessageType.ACTION && x.Registry == reg);
        }

        public bool HasRegistry(ExcelPadRegistrys f)
        {
            if (Items == null) return false;
            return Items.Any(x => x.Registry == f);
        }

        public bool HasValidationRegistry(E.MessageType v, ExcelPadRegistrys f)
        {
            if (Items == null) return false;
            return this.Items.Any(x => x.Registry == f && x.MessageType == v);
        }

        public SaveToVismaResultsModelItem[] ValidationTypes(E.MessageType type)
        {
            // Returns null when Items is null, but an empty array when nothing matches.
            if (Items == null) return null;
            return this.Items.Where(x => x.MessageType == type).ToArray();
        }

        public SaveToVismaResultsModelItem[] Registrys(ExcelPadRegistrys f)
        {
            if (Items == null) return null;
            return this.Items.Where(x => x.Registry == f).ToArray();
        }

        public SaveToVismaResultsModelItem[] ValidationRegistry(E.MessageType v, ExcelPadRegistrys f)
        {
            if (Items == null) return null;
            return this.Items.Where(x => x.Registry == f && x.MessageType == v).ToArray();
        }

        public TreeNode AsTree
        {
            get
            {
                // When the import was cancelled early, the root label gets a suffix and an
                // OrangeRed background; otherwise it stays white.
                string extra = CancelBeforeImport ? " (ofullständigt resultat p.g.a tidigt avbrott av import)" : string.Empty;
                TreeNode m = new TreeNode($@"Resultat {_postText}{extra}")
                {
                    BackColor = string.IsNullOrEmpty(extra) ? Color.White : Color.OrangeRed
                };
                // Items whose Action is NONE are skipped. For example, acting items in registries
                // A, A and B give two child nodes, the first holding both A items.
                foreach (var rr in Items.Where(w => w.Action != ExcelPadAddUpdateAction.NONE).GroupBy(x => x.Registry))
                {
                    m.Nodes.Add(new SaveToVismaItemTreeNode(Items.Where(x => x.Registry == rr.Key && x.Action != ExcelPadAddUpdateAction.NONE), rr.Key.GetDescription()));
                }
                return m;
            }
        }

        public static void ExportToExcel(string dst, List<SaveToVismaResultsModelItem> items)
        {
            try
            {
                // New instance of ExcelEngine
                using (ExcelEngine excelEngine = new ExcelEngine())
                {
                    excelEngine.Excel.DefaultVersion = ExcelVersion.Excel2013;
                    IWorkbook workbook = excelEngine.Excel.Workbooks.Create(1);
                    IWorksheet worksheet = workbook.Worksheets[0];
                    worksheet.Name = "Blad1";
                    // Header
                    worksheet.Range["A1"].Text = "Nyckel";
                    worksheet.Range["B1"].Text = "Meddelande";
                    worksheet.Range["C1"].Text = "Register";
                    worksheet.Range["D1"].Text = "Valideringstyp";
                    // Row 1 holds the headers, so data starts at row 2.
                    int i = 2;
                    foreach (var item in items)
                    {
                        try
                        {
                            worksheet[$"A{i}"].Text = item.Key.ToString();
                            worksheet[$"B{i}"].Text = item.Message;
                            worksheet[$"C{i}"].Text = item.RegistryDisplay;
                            worksheet[$"D{i}"].Text = item.ValidationTypeDisplay;
                            // The row index moves on only after all four cells are written. A row
                            // that throws keeps its index for the next item, which overwrites any
                            // cells it already wrote.
                            i += 1;
                        }
                        catch (Exception ex)
                        {
                            LogController.Instance.ItemDebug($"Unable to save row {i}", ex);
                        }
                    }
                    // Runs after all rows are filled, so the column widths fit the longest values.
                    worksheet.UsedRange.AutofitColumns();
                    workbook.SaveAs(dst);
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemDebug($"Unable to save Excel-file", ex);
                // A failing row is only logged, but a failure of the whole export is logged and
                // then rethrown to the caller.
                throw;
            }
        }

        /// <summary>
        /// Read by AsTree to mark the result as incomplete.
        /// </summary>
        public bool CancelBeforeImport { get; set; }

        public ExistsVismaModel Exists { get; internal set; }
    }
}
