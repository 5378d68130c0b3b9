/*
 * Loads old-to-new value pairs from a spreadsheet and orders them so that no rename writes a value
 * that a later rename still has to read. It also searches a DataTable for cells holding a given
 * value. Instance lazily creates one shared object, but the public constructor allows others, and
 * each object keeps its own CircularReferences. Load and sort failures are logged and rethrown as
 * a new Exception carrying only the message.
 */
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon.Controllers;
using RegisterVADataRenamer.Modules.DataRenamer.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Transactions;
using System.Windows.Forms;

namespace RegisterVADataRenamer.Modules.DataRenamer.Controllers
{
    public class DataController
    {
        static DataController _me;
        /// <summary>
        /// Starts empty and is replaced on each SortToAvoidConflicts call by the items that were
        /// set aside because they would close a loop of renames, so it must be read after the sort
        /// it belongs to.
        /// </summary>
        RenameDataItem[] circularrefs;
        public RenameDataItem[] CircularReferences
        {
            get { return circularrefs; }
        }

        public static DataController Instance
        {
            get
            {
                if (_me == null)
                    _me = new DataController();
                return _me;
            }
        }

        public DataController()
        {
            circularrefs = new RenameDataItem[0];
        }

        public RenameDataItem[] RenameDataItems { get; set; }

        /// <summary>
        /// Each data row must have the columns Nytt and Gammalt. Rows whose Nytt is blank or
        /// whitespace are skipped, while a blank Gammalt is kept. A missing column or unreadable
        /// file is logged and rethrown with the file name in the message.
        /// </summary>
        public RenameDataItem[] LoadRenameDataItems(string fileName)
        {
            try
            {
                var dt = ExcelController.LoadSheetIntoTable(fileName, "", "A1", true);
                var retval = new List<RenameDataItem>();
                foreach (DataRow row in dt.Rows)
                {
                    var newone = Convert.ToString(row["Nytt"]);
                    var old = Convert.ToString(row["Gammalt"]);
                    if (!string.IsNullOrWhiteSpace(newone))
                    {
                        var di = new RenameDataItem(old, newone);
                        retval.Add(di);
                    }
                }
                return retval.ToArray();
            }
            catch(Exception exc)
            {
                var errtxt = string.Format("LoadRenameDataItems({0}): {1}", fileName, exc.Message);
                LogController.Instance.ItemError(errtxt, exc);
                throw new Exception(errtxt);
            }
        }

        public RenameDataItem[] SortToAvoidConflicts(RenameDataItem[] itemsToSort)
        {
            try
            {
                var dstvalues = (from x in itemsToSort select x.NewValue).ToArray();
                // Only items whose old value is also some item's new value need ordering. With A→B
                // and B→C, only B→C lands here, because its B must be renamed away before A→B
                // writes B.
                var withconflicts = (from w in itemsToSort where dstvalues.Contains(w.OriginalValue) select w).ToList();
                var retval = new List<RenameDataItem>();
                var circulars = new List<RenameDataItem>();
                var tmp = itemsToSort.ToList();
                // Each pass starts at the first link of a chain (an item whose old value no other
                // left item produces) and walks forward along old = previous new, inserting
                // at the front so the end of a chain runs first. Items with no conflict stay in
                // tmp and are appended last.
                while (withconflicts.Any())
                {
                    // Prefers an item that no remaining item renames into, which is the head of a
                    // chain; when every item is fed by another, as in a loop, it falls back to the
                    // first one.
                    var startitem = withconflicts.FirstOrDefault(w => !withconflicts.Any(x => x.NewValue == w.OriginalValue)) ?? withconflicts.First();
                    // Inserting at index 0 reverses each chain. For A→B, B→C, C→D, this gives C→D,
                    // then B→C, then A→B from tmp, so each target is free before it is written.
                    retval.Insert(0, startitem);
                    withconflicts.Remove(startitem);
                    tmp.Remove(startitem);
                    var linkedone = withconflicts.Where(w => w.OriginalValue == startitem.NewValue).FirstOrDefault();
                    while (linkedone != null)
                    {
                        retval.Insert(0, linkedone);
                        withconflicts.Remove(linkedone);
                        tmp.Remove(linkedone);
                        var nextinchain = withconflicts.Where(w => w.OriginalValue == linkedone.NewValue).FirstOrDefault();
                        if(nextinchain != null)
                        {
                            // The next link would write a value that an already placed item still
                            // reads. In A→B, B→C, C→A, item C→A is moved to circulars and left out
                            // of the result, which ends the chain.
                            var already = (from w in retval where w.OriginalValue == nextinchain.NewValue select w).FirstOrDefault();
                            if (already != null)
                            {
                                //circular
                                circulars.Add(nextinchain);
                                withconflicts.Remove(nextinchain);
                                tmp.Remove(nextinchain);
                                nextinchain = null;
                            }
                        }
                        linkedone = nextinchain;
                    }
                }
                circularrefs = circulars.ToArray();
                // tmp now holds only items whose old value is no item's target, so they run last.
                retval.AddRange(tmp);
                return retval.ToArray();
            }
            catch (Exception exc)
            {
                var errtxt = string.Format("SortToAvoidconflicts(): {0}", exc.Message);
                LogController.Instance.ItemError(errtxt, exc);
                throw new Exception(errtxt);
            }
        }

        /// <summary>
        /// Compares each cell as a string and, for every match, adds the table name with the column
        /// values from the first column up to the matching one. For example, columns Id, Name, row
        /// 5, X and lookFor X give "T: Id = 5, Name = X"; a row matching in two columns yields two
        /// entries.
        /// </summary>
        public string[] FindValueinDataTable(DataTable dt, string lookFor, string theTable)
        {
            try
            {
                var retval = new List<string>();
                foreach (DataRow row in dt.Rows)
                {
                    for(int i = 0; i < dt.Columns.Count; i++)
                    {
                        if(Convert.ToString(row[i]) == lookFor)
                        {
                            var fieldsvalues = new List<string>();
                            for (int j = 0; j <= i; j++)
                                fieldsvalues.Add(string.Format("{0} = {1}", dt.Columns[j].ColumnName, Convert.ToString(row[j])));
                            var itemIdentifier = string.Join(", ", fieldsvalues);
                            retval.Add(theTable + ": " + itemIdentifier);
                        }
                    }
                }
                return retval.ToArray();
            }
            catch(Exception)
            {
                throw;
            }
        }
    }
}
