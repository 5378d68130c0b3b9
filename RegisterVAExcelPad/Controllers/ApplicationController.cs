/*
 * Static entry points that move data between Excel workbooks and Visma through an ADK connection.
 * Each import checks its input file, opens an ECAdminController connection, has a type-specific
 * mediator read the workbook and returns the mediator's SaveToVisma result. Each export has a
 * mediator load from Visma and write a workbook, several of them through a temporary file that is
 * moved to the destination at the end. Heavy mediator calls run through Task.Factory.StartNew and
 * are awaited inside the using blocks, so the connection and mediator outlive the work. Every
 * operation logs failures through LogController and rethrows them. Shared state lives only in the
 * Globals, VismaSettings and LogController singletons.
 */
using BELNOLIOCommonClasses.Helpers;
using BELNOLIOCommonClasses.Logging;
using BELNOLIOCommonClasses.Utils;
using RegisterVAExcelPad.Exceptions;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models.Excel;
using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Gui;
using RegisterVAExcelPad.Models.Results;
using RegisterVAExcelPad.Models.Visma;
using RegisterVAExcelPad.Models.Visma.Conditions;
using RegisterVAExcelPad.Mediators;
using RegisterVACommon;
using RegisterVACommon.Controllers;
using RegisterVACommon.Helpers;
using RegisterVACommon.E;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using RegisterVACommon.DataTypes;

namespace RegisterVAExcelPad.Controllers
{
    /// <summary>
    /// Has no fields. Each call builds and disposes its own connection and mediator, so one call
    /// hands no objects to the next except through the global singletons it reads.
    /// </summary>
    public class ApplicationController
    {
        /// <summary>
        /// Loads the Visma settings once at startup.
        /// </summary>
        public static void Init()
        {
            try
            {
                VismaSettings.Instance.Load();
            }
            catch (Exception e)
            {
                // The failure is only logged and not rethrown, so startup goes on with whatever
                // VismaSettings holds after the failed Load.
                LogController.Instance.ItemError("Kunde inte ladda visma-inställningar", e);
            }
        }

        /// <summary>
        /// Imports articles from a workbook into Visma. A null or empty sheet leaves the choice of
        /// sheet to the mediator's one-argument LoadFromExcel.
        /// </summary>
        public static async Task<SaveToVismaResultsModel> ImportArticles(string path,
string sheet)
        {
            // Timing starts before the file check, so the logged time covers failed runs too.
            Stopwatch stw = new Stopwatch();
            stw.Start();

            try
            {
                // Checked before connecting, so a missing file fails at once without opening an
                // ADK session.
                if (!File.Exists(path))
                    throw new System.IO.FileNotFoundException(
                        string.Format("Filen finns inte: {0}", path));

                // The nested usings dispose the mediator first and the connection last, so the
                // mediator never outlives its ADK session.
                using (ECAdminController c = new ECAdminController())
                {
                    // The ADK connection must be open before the mediator loads or saves anything.
                    c.ConnectToAdk();

                    using (ArticleMediator mediator = new ArticleMediator())
                    {
                        // The workbook is parsed off the calling thread. The await keeps execution
                        // inside the using blocks until parsing ends.
                        if (string.IsNullOrEmpty(sheet))
                            await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path); });
                        else
                            await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path, sheet); });

                        // The save is awaited before the return leaves the using blocks, so the
                        // mediator and connection are disposed only after SaveToVisma has
                        // finished.
                        return await Task.Factory.StartNew<SaveToVismaResultsModel>(() => {
                            return mediator.SaveToVisma();
                        });
                    }
                }
            }
            catch (Exception e)
            {
                // Logged here, then rethrown as is, so the caller can still catch
                // FileNotFoundException and others by type.
                LogController.Instance.ItemError("Kunde inte importera excel-fil", e);
                // A bare throw keeps the original stack trace.
                throw;
            }
            finally
            {
                // Runs on success and on failure. The beep marks the end of the operation either
                // way.
                stw.Stop();
                Console.Beep();
                // The mm\:ss format shows only the minutes and seconds parts of the TimeSpan. A
                // run of 1 h 2 min 5 s is logged as "02:05".
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }

        /// <summary>
        /// Opens the workbook in the program the shell links to its file type.
        /// </summary>
        internal static void OpenExcel(string path)
        {
            try
            {
                // ShellExec opens the path with whatever program the shell has associated with
                // it.
                ShellHelper.ShellExec(path);
            }
            catch (Exception e) {
                // Logged and rethrown, so the caller still sees the failure.
                LogController.Instance.ItemError("Kunde inte öppna Excel-fil, försäkra dig om att den inte redan är öppen", e);
                throw;
            }
        }

        /// <summary>
        /// Reads every price list from Visma and turns each into a PricelistSetting.
        /// </summary>
        public static PricelistSetting[] LoadPricelistsFromVisma()
        {
            try
            {
                using (ECAdminController c = new ECAdminController())
                {
                    // LoadAllBySQL needs the open connection, so it runs inside the using block.
                    c.ConnectToAdk();
                    var pricelists = new PriceListsModel();
                    pricelists.LoadAllBySQL();

                    // Code and Text are copied into a view model, but only Code is passed on to
                    // PricelistSetting. With no price lists the result is an empty array, not
                    // null.
                    return pricelists.PriceLists.Select(
                                w => new PriceListViewModel() { Code = w.Code, Text = w.Text })
                                .ToList()
                                .Select(x => new PricelistSetting(x.Code))
                                .ToArray();
                }
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte ladda prislistor från Visma.", e);
                throw;
            }
        }

        /// <summary>
        /// Exports with the main search registry and a null pattern.
        /// </summary>
        public static async Task ExportArticles(string v)
        {
            await ExportArticles(v, ExcelPadArticleSearchRegistry.EXCELPAD_ARTICLE_SEARCH_REGISTRY_MAIN, (string)null);
        }

        /// <summary>
        /// Exports articles that match one search condition built from the pattern and registry.
        /// </summary>
        public static async Task ExportArticles(string path, ExcelPadArticleSearchRegistry reg, string pattern)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();

            try
            {
                // The workbook is written to a temporary file first. Only after the load and the
                // save succeed is it moved to path, so a failure earlier leaves path untouched by
                // this method.
                using (FileResource destFile = new FileResource())
                {
                    // Gives the temporary file the destination's extension. A path ending in
                    // ".xlsx" gives a temporary name ending in ".xlsx".
                    destFile.ChangeExtension(System.IO.Path.GetExtension(path));
                    // Removes any file at the temporary name, so the save starts with no existing
                    // file there.
                    destFile.Delete();

                    using (ECAdminController c = new ECAdminController())
                    {
                        c.ConnectToAdk();

                        using (ArticleMediator mediator = new ArticleMediator())
                        {
                            // The condition holds exactly one item. The pattern can be null, as
                            // the one-argument overload passes.
                            var cond = new ExportArticleSearchConditionDynamic(new[]
                            {
                                new ExportArticleSearchConditionDynamicItem(pattern, reg),
                            });
                            // Init is called before the condition is handed to LoadFromVisma.
                            cond.Init();

                            await Task.Factory.StartNew(
                        () =>
                        {
                            mediator.LoadFromVisma(cond);
                        });

                            // The first of two progress steps, one after the load and one after
                            // the save.
                            LogController.Instance.ProgressEventStep(1);

                            // Mode 1 writes through a template built from the saved article
                            // mappings tree. Any other value uses the mediator's default layout.
                            if (Globals.Instance.Settings.ExportArticlesMappingMode == 1)
                            {
                                ExportTemplate t = TreeMappingsHelper.ExportArticlesInstance.GetTemplate(
                                            Globals.Instance.ExportArticlesMappings);
                                await Task.Factory.StartNew(
                        () =>
                        {
                            mediator.SaveToExcel(destFile.Filename, t);
                        }
                        );
                            }
                            else
                            {
                                await Task.Factory.StartNew(
                        () =>
                        {
                            mediator.SaveToExcel(destFile.Filename);
                        }
                        );
                            }

                            LogController.Instance.ProgressEventStep(1);

                            // Runs only after both awaited steps have finished without throwing.
                            AppFilesHelper.MoveFile(destFile.Filename, path);
                        }
                    }
                }
            }
            catch (EmptyDataException e)
            {
                // EmptyDataException is caught before the general handlers, because C# uses the
                // first catch block whose type matches.
                LogController.Instance.ItemError("Det fanns ingen data att exportera.", e);
                throw;
            }
            catch (IOException e)
            {
                // An IOException here usually comes from writing or moving the file, so the
                // message asks the user to close the file.
                LogController.Instance.ItemError("Kontrollera att inte filen är öppen.", e);
                throw;
            }
            catch (Exception e)
            {
                // The exception's own message is appended to the log text.
                LogController.Instance.ItemError("Kunde inte spara data till excel-fil. " + e.Message, e);
                throw;
            }
            finally
            {
                // The elapsed time is read before Stop. The difference is negligible.
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
                Console.Beep();
                stw.Stop();

                // Ends the progress display even after a failure.
                LogController.Instance.ProgressEventStop();
            }
        }

        /// <summary>
        /// Exports all customers through a temporary file, the same way as the article export.
        /// Progress begins with two steps, matching the two ProgressEventStep calls.
        /// </summary>
        public static async Task ExportCustomers(string path)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();
            // Called before the try, so ProgressEventStop in finally always has a matching begin.
            LogController.Instance.ProgressEventBegin(2);

            try
            {
                using (FileResource destFile = new FileResource())
                {
                    destFile.ChangeExtension(System.IO.Path.GetExtension(path));
                    destFile.Delete();

                    using (ECAdminController c = new ECAdminController())
                    {
                        c.ConnectToAdk();

                        using (CustomerMediator mediator = new CustomerMediator())
                        {
                            await Task.Factory.StartNew(
                                () =>
                                {
                                    mediator.LoadFromVisma();
                                });

                            LogController.Instance.ProgressEventStep(1);

                            await Task.Factory.StartNew(
                                () => {
                                    mediator.SaveToExcel(destFile.Filename);
                                });

                            LogController.Instance.ProgressEventStep(1);

                            // The move happens inside the mediator and connection scopes, after
                            // the save has completed.
                            AppFilesHelper.MoveFile(destFile.Filename, path);
                        }
                    }
                }
            }
            catch (EmptyDataException e)
            {
                LogController.Instance.ItemError("Det fanns ingen data att exportera.", e);
                throw;
            }
            catch (IOException e)
            {
                LogController.Instance.ItemError("Kontrollera att inte filen är öppen.", e);
                throw;
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte spara data till excel-fil. " + e.Message, e);
                throw;
            }
            finally
            {
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
                Console.Beep();
                stw.Stop();

                LogController.Instance.ProgressEventStop();
            }
        }

        /// <summary>
        /// Exports all suppliers using the same temporary-file, two-step progress pattern as the
        /// customer export.
        /// </summary>
        public static async Task ExportSuppliers(string path)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();
            // Two steps: loading from Visma and saving the workbook.
            LogController.Instance.ProgressEventBegin(2);

            try
            {
                using (FileResource destFile = new FileResource())
                {
                    destFile.ChangeExtension(System.IO.Path.GetExtension(path));
                    destFile.Delete();

                    using (ECAdminController c = new ECAdminController())
                    {
                        c.ConnectToAdk();

                        using (SupplierMediator mediator = new SupplierMediator())
                        {
                            await Task.Factory.StartNew(
                                () =>
                                {
                                    mediator.LoadFromVisma();
                                });

                            LogController.Instance.ProgressEventStep(1);

                            await Task.Factory.StartNew(
                                () => {
                                    mediator.SaveToExcel(destFile.Filename);
                                });

                            LogController.Instance.ProgressEventStep(1);

                            AppFilesHelper.MoveFile(destFile.Filename, path);
                        }
                    }
                }
            }
            catch (EmptyDataException e)
            {
                LogController.Instance.ItemError("Det fanns ingen data att exportera.", e);
                throw;
            }
            catch (IOException e)
            {
                LogController.Instance.ItemError("Kontrollera att inte filen är öppen.", e);
                throw;
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte spara data till excel-fil. " + e.Message, e);
                throw;
            }
            finally
            {
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
                Console.Beep();
                stw.Stop();

                LogController.Instance.ProgressEventStop();
            }
        }

        /// <summary>
        /// Exports all contacts using the same temporary-file, two-step progress pattern as the
        /// customer export.
        /// </summary>
        public static async Task ExportContacts(string path)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();
            // Two steps: loading from Visma and saving the workbook.
            LogController.Instance.ProgressEventBegin(2);

            try
            {
                using (FileResource destFile = new FileResource())
                {
                    destFile.ChangeExtension(System.IO.Path.GetExtension(path));
                    destFile.Delete();

                    using (ECAdminController c = new ECAdminController())
                    {
                        c.ConnectToAdk();

                        using (ContactMediator mediator = new ContactMediator())
                        {
                            await Task.Factory.StartNew(
                                () =>
                                {
                                    mediator.LoadFromVisma();
                                });

                            LogController.Instance.ProgressEventStep(1);

                            await Task.Factory.StartNew(
                                () => {
                                    mediator.SaveToExcel(destFile.Filename);
                                });

                            LogController.Instance.ProgressEventStep(1);

                            AppFilesHelper.MoveFile(destFile.Filename, path);
                        }
                    }
                }
            }
            catch (EmptyDataException e)
            {
                LogController.Instance.ItemError("Det fanns ingen data att exportera.", e);
                throw;
            }
            catch (IOException e)
            {
                LogController.Instance.ItemError("Kontrollera att inte filen är öppen.", e);
                throw;
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte spara data till excel-fil. " + e.Message, e);
                throw;
            }
            finally
            {
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
                Console.Beep();
                stw.Stop();

                LogController.Instance.ProgressEventStop();
            }
        }

        /// <summary>
        /// Returns the workbook's sheet names.
        /// </summary>
        public static string[] GetExcelSheets(string path)
        {
            try
            {
                return ExcelController.GetSheets2(path);
            }
            catch (System.IO.FileNotFoundException e)
            {
                // A missing file gets its own message. Any other failure falls to the general
                // handler below. Both rethrow.
                LogController.Instance.ItemError("Kunde inte hitta fil", e);
                throw;
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte hämta sheets från excel-fil", e);
                throw;
            }
        }

        /// <summary>
        /// Imports articles with a null sheet, which leaves the sheet choice to the mediator.
        /// </summary>
        internal static async Task<SaveToVismaResultsModel> ImportArticles(
            string text)
        {
            return await ImportArticles(text, null);
        }

        /// <summary>
        /// Builds mappings from the mapping file that Globals points to, with the same rules as
        /// CreateMappingsFromFile.
        /// </summary>
        public static MappingResultItem[] CreateMappingsFromDefault(string[] reslist)
        {
            try
            {
                return CreateMappingsFromFile(reslist, Globals.Instance.GetMappingFile());
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte hämta ut mappningsfil", e);
                throw;
            }
        }

        /// <summary>
        /// Exports a price list for one customer to path. Every flag and the optional condition go
        /// straight to the mediator's LoadFromVisma.
        /// </summary>
        internal static async Task ExportPricelists(bool testrun, string path, string customerno,
            string pricelist, string pricelist_extra, bool excludeArticlesWoPrice,
            bool excludeArticlesWithClosingFlag, bool excludeinactive,
            bool loadDiscounts = false, ExportArticleSearchConditionDynamic cond = null)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();

            try
            {
                using (ECAdminController c = new ECAdminController())
                {
                    c.ConnectToAdk();
                    using (CustomerArticleMediator mediator = new CustomerArticleMediator())
                    {
                        await Task.Factory.StartNew(
                            () =>
                            {
                                // Runs off the calling thread. Any exception it throws reaches the
                                // catch block below through the await.
                                mediator.LoadFromVisma(testrun,
                                    customerno, pricelist, pricelist_extra,
                                    excludeArticlesWoPrice, excludeArticlesWithClosingFlag,
                                    excludeinactive, false, loadDiscounts,cond);
                            });

                        // Mode 1 uses a template built from the price-list mappings. That template
                        // comes from the same ExportArticlesInstance tree helper as the article
                        // export, called with a different mapping set.
                        if (Globals.Instance.Settings.ExportPricelistsMappingsMode == 1)
                        {
                            ExportTemplate t = TreeMappingsHelper.ExportArticlesInstance.GetTemplate(
                                        Globals.Instance.ExportPricelistsMappings);

                            // Writes straight to path, with no temporary file. A failed save can
                            // therefore leave a partial file at path.
                            await Task.Factory.StartNew(() => { { mediator.SaveToExcel(path, t); } });
                        }
                        else
                        {
                            await Task.Factory.StartNew(() => { { mediator.SaveToExcel(path); } });
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                LogController.Instance.ItemError("Kunde inte spara data till excel-fil: " + e.Message, e);
                throw;
            }
            finally
            {
                // Forces a full garbage collection after the export, whether it succeeded or not.
                GC.Collect();
                stw.Stop();
                Console.Beep();

                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }

        /// <summary>
        /// Fills the price-list numbers of the mapping targets from the source column names, then
        /// writes a renamed copy of the workbook and returns the copy's path. The source file is
        /// not modified.
        /// </summary>
        public static string ConvertColumnNames(MappingResultItem[] mappingResultItem, string srcfile, string sheetname)
        {
            try
            {
                // The match is case-insensitive on NewName and changes the items of the passed
                // array in place, so the caller sees the new names too. A null NewName throws, and
                // the error is wrapped below.
                foreach (var l in mappingResultItem.Where(x => x.NewName.ToUpper().Contains("PRISLISTA")))
                {
                    // Finds each run of digits in the old name. ExplicitCapture keeps the unnamed
                    // group from capturing, so Groups[0], the whole match, is the full number.
                    // "Prislista12 Stafflad3" gives "12" and then "3".
                    MatchCollection mc = Regex.Matches(l.OldName, "([0-9])+", RegexOptions.ExplicitCapture);

                    string xval = String.Empty;
                    string yval = String.Empty;

                    if (mc.Count >= 1)
                    {
                        var mt = mc.Cast<Match>().FirstOrDefault();
                        if (mt != null && mt.Groups.Count > 0)
                        {
                            // The first number becomes xval, for example "12".
                            xval = mt.Groups[0].Value;
                        }
                    }

                    if (mc.Count >= 2)
                    {
                        // The second number, if there is one, becomes yval, for example "3".
                        var mt = mc.Cast<Match>().Skip(1).FirstOrDefault();
                        if (mt != null && mt.Groups.Count > 0)
                        {
                            yval = mt.Groups[0].Value;
                        }
                    }


                    if (!String.IsNullOrEmpty(xval))
                    {
                        // Every lowercase "x" in the target name is replaced. "Prislista x
                        // Stafflad y" with the numbers above becomes "Prislista 12 Stafflad y",
                        // and then "Prislista 12 Stafflad 3".
                        l.NewName = l.NewName.Replace("x", xval);

                        // yval is only used when a first number was found, so a name with no
                        // digits keeps its x and y.
                        if (!String.IsNullOrEmpty(yval))
                        {
                            l.NewName = l.NewName.Replace("y", yval);
                        }
                    }
                }

                // Pairs every mapping, not just the price-list ones, as old name to new name for
                // the column rename.
                var mappingD = mappingResultItem.Select(x => new KeyValuePair<string, string>(x.OldName, x.NewName)).ToList();
                // A random file name in the temp folder, with the source's extension kept.
                var tempfilename = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + Path.GetExtension(srcfile));
                // File.Copy throws if the target exists. The random name makes that unlikely.
                File.Copy(srcfile, tempfilename);
                // Renames the columns in the copy's sheet, using the pairs.
                ExcelController.ConvertColumnNames(tempfilename, mappingD.ToArray(), sheetname);

                return tempfilename;
            }
            catch (Exception e)
            {
                // Every failure is wrapped in a plain Exception, with the original as its inner
                // exception.
                throw new Exception("Kunde inte konvertera mappningar", e);
            }
        }

        /// <summary>
        /// Writes the old-to-new name pairs to filename as a mapping workbook.
        /// CreateMappingsFromFile reads that format back.
        /// </summary>
        public static void SaveMappings(MappingResultItem[] reslist, string filename)
        {
            try
            {
                var data = reslist.Select(x => new ExcelMappning
                {
                    NewExcelName = x.NewName,
                    OldExcelName = x.OldName
                }
                ).ToList();

                // Any failure is wrapped in a plain Exception, with the original as its inner
                // exception.
                ExcelMappings.SerializeToExcel(data, filename);
            }
            catch (Exception e)
            {
                throw new Exception("Kunde spara mappningar till fil", e);
            }
        }

        /// <summary>
        /// Matches the given column names against a mapping workbook, ignoring case. It then adds
        /// fixed mappings for price-list column names, so a name can appear twice in the result.
        /// </summary>
        public static MappingResultItem[] CreateMappingsFromFile(string[] oldnames, string filename)
        {
            try
            {
                List<MappingResultItem> res = new List<MappingResultItem>();
                // Rows with an empty old or new name are dropped. Within a group of equal old
                // names, the first row's new name wins. Grouping is case-sensitive but the keys
                // are uppercased, so "Pris" and "PRIS" collide in ToDictionary, which throws, and
                // the error is wrapped below.
                var data = ExcelMappings.DeserializeFromExcel(filename)
                    .Where(x => !string.IsNullOrEmpty(x.OldExcelName))
                    .Where(x => !string.IsNullOrEmpty(x.NewExcelName))
                    .GroupBy(x => x.OldExcelName)
                    .ToDictionary(x => x.Key.ToUpper(), x => x.First().NewExcelName);

                foreach (var l in oldnames)
                {
                    string val;
                    // Lookup is case-insensitive. The result keeps the caller's spelling as
                    // OldName, and names not in the file are skipped.
                    if (data.TryGetValue(l.ToUpper(), out val))
                    {
                        res.Add(new MappingResultItem
                        {
                            OldName = l,
                            NewName = val
                        });
                    }
                }

                // Special case for prislistor
                foreach (var l in oldnames.Where(x => x.ToUpper().Contains("PRISLISTA")))
                {
                    // The filter above ignores case, but the patterns below match case exactly and
                    // need the whole name. "prislista3" passes the filter but matches none of
                    // them.
                    try
                    {
                        // "Prislista7" maps to "Prislista 7".
                        var r1 = new Regex(@"^Prislista([0-9]+)$");
                        var m1 = r1.Match(l);
                        if (m1.Success && m1.Groups.Count >= 2)
                        {
                            var prlnr = m1.Groups[1].Value;
                            res.Add(new MappingResultItem
                            {
                                OldName = l,
                                NewName = "Prislista " + prlnr
                            });
                        }

                        // "Pris prislista7" maps to "Pris Prislista 7".
                        var r2 = new Regex(@"^Pris prislista([0-9]+)$");
                        var m2 = r2.Match(l);
                        if (m2.Success && m2.Groups.Count >= 2)
                        {
                            var prlnr = m2.Groups[1].Value;
                            res.Add(new MappingResultItem
                            {
                                OldName = l,
                                NewName = "Pris Prislista " + prlnr
                            });
                        }

                        // "Prislista7 Stafflad2" maps to "Prislista 7 Stafflad 2". The first
                        // pattern does not match it, because only digits may follow the word.
                        var r3 = new Regex(@"^Prislista([0-9]+) Stafflad([0-9]+)$");
                        var m3 = r3.Match(l);
                        if (m3.Success && m3.Groups.Count >= 3)
                        {
                            var prlnr = m3.Groups[1].Value;
                            var stlnr = m3.Groups[2].Value;
                            res.Add(new MappingResultItem
                            {
                                OldName = l,
                                NewName = "Prislista " + prlnr + " Stafflad " + stlnr
                            });
                        }

                        // "Prislista7 Pris Stafflad2" maps to "Prislista 7 Pris Stafflad 2".
                        var r4 = new Regex(@"^Prislista([0-9]+) Pris Stafflad([0-9]+)$");
                        var m4 = r4.Match(l);
                        if (m4.Success && m4.Groups.Count >= 3)
                        {
                            var prlnr = m4.Groups[1].Value;
                            var stlnr = m4.Groups[2].Value;
                            res.Add(new MappingResultItem
                            {
                                OldName = l,
                                NewName = "Prislista " + prlnr + " Pris Stafflad " + stlnr
                            });
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure on one name is logged and the loop goes on with the next name.
                        LogController.Instance.ItemError("Failed to convert oldname: " + l, e);
                    }
                }

                // Entries from the file come first, then the price-list entries, in the order of
                // oldnames.
                return res.ToArray();
            }
            catch (Exception e)
            {
                throw new Exception("Kunde inte mappa fil", e);
            }
        }

        /// <summary>
        /// Imports a manual inbound delivery from a workbook, dated date or today. Data is read
        /// from Excel and then from Visma before saving.
        /// </summary>
        internal static async Task<SaveToVismaResultsModel> ImportManualDeliveryIn(string path, DateTime? date)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();
            try
            {
                // A blank path counts as missing, so this import always needs a file.
                if (string.IsNullOrWhiteSpace(path)
                    || !File.Exists(path))
                {
                    throw new System.IO.FileNotFoundException(
                        string.Format("Filen finns inte: {0}", path));
                }

                // Always empty here, so the one-argument LoadFromExcel is the branch that runs.
                string sheet = string.Empty;

                using (ECAdminController c = new ECAdminController())
                {
                    c.ConnectToAdk();

                    using (ManualDeliveryInMediator mediator = new ManualDeliveryInMediator())
                    {
                        // With no date given, today at midnight is used, for example 00:00 on the
                        // current day.
                        mediator.SelectedDate = date ?? DateTime.Now.Date;

                        if (!string.IsNullOrWhiteSpace(path))
                        {
                            if (string.IsNullOrEmpty(sheet))
                                await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path); });
                            else
                                await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path, sheet); });
                        }

                        // Called directly, not through Task.Factory, so it runs on the calling
                        // thread, after the Excel data is loaded.
                        mediator.LoadFromVisma();

                        // The save follows both loads, and the mediator's state from both is
                        // saved.
                        return await Task.Factory.StartNew<SaveToVismaResultsModel>(() =>
                        {
                            return mediator.SaveToVisma();
                        });
                    }
                }
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte importera excel-fil " + e.Message, e);
                throw;
            }
            finally
            {
                stw.Stop();
                Console.Beep();
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }

        /// <summary>
        /// Imports a manual outbound delivery in the same order as the inbound one: Excel, then
        /// Visma, then save.
        /// </summary>
        internal static async Task<SaveToVismaResultsModel> ImportManualDeliveryOut(string path, DateTime? date)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();
            try
            {
                // A blank or missing path fails before any connection is opened.
                if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
                {
                    throw new System.IO.FileNotFoundException(
                        string.Format("Filen finns inte: {0}", path));
                }

                string sheet = String.Empty;

                using (ECAdminController c = new ECAdminController())
                {
                    c.ConnectToAdk();

                    using (ManualDeliveryOutMediator mediator = new ManualDeliveryOutMediator())
                    {
                        // Unlike the inbound import, the default keeps the current time of day,
                        // not midnight.
                        mediator.SelectedDate = date ?? DateTime.Now;

                        if (!string.IsNullOrWhiteSpace(path))
                        {
                            if (string.IsNullOrEmpty(sheet))
                                await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path); });
                            else
                                await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path, sheet); });
                        }

                        // Runs on the calling thread, after the Excel data is loaded.
                        mediator.LoadFromVisma();

                        return await Task.Factory.StartNew<SaveToVismaResultsModel>(() =>
                        {
                            return mediator.SaveToVisma();
                        });
                    }
                }
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte importera excel-fil: " + e.Message, e);
                throw;
            }
            finally
            {
                stw.Stop();
                Console.Beep();
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }

        /// <summary>
        /// Clears stock as of date. The workbook is optional: when path is blank, only the Visma
        /// data is loaded before saving.
        /// </summary>
        internal static async Task<SaveToVismaResultsModel> ClearStock(
            DateTime? date = null,
            string path = null)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();

            try
            {
                // Only a path that is given but not found throws. A null or blank path passes.
                if (!string.IsNullOrWhiteSpace(path)
                    && !File.Exists(path))
                {
                    throw new System.IO.FileNotFoundException(
                        string.Format("Filen finns inte: {0}", path));
                }

                string sheet = string.Empty;

                using (ECAdminController c = new ECAdminController())
                {
                    c.ConnectToAdk();

                    using (ClearStockMediator mediator = new ClearStockMediator())
                    {
                        // With no date given, the current time is used.
                        mediator.SelectedDate = date ?? DateTime.Now;

                        // Skips Excel reading when no path was given. The sheet is always empty
                        // here, so the one-argument load is used.
                        if (!string.IsNullOrWhiteSpace(path))
                        {
                            if (string.IsNullOrEmpty(sheet))
                                await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path); });
                            else
                                await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path, sheet); });
                        }

                        // Runs on the calling thread, after any Excel load.
                        mediator.LoadFromVisma();

                        return await Task.Factory.StartNew<SaveToVismaResultsModel>(() =>
                        {
                            return mediator.SaveToVisma();
                        });
                    }
                }
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte importera excel-fil", e);
                throw;
            }
            finally
            {
                // Logs the elapsed time, read while the stopwatch is still running.
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }

        /// <summary>
        /// Imports purchase prices. The path is optional: when it is blank, SaveToVisma runs with
        /// nothing loaded from Excel.
        /// </summary>
        internal static async Task<SaveToVismaResultsModel> ImportPurchasePrices(
            string path, string sheet)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();

            try
            {
                // Only a path that is given but not found throws.
                if (!string.IsNullOrWhiteSpace(path) && !File.Exists(path))
                    throw new System.IO.FileNotFoundException(
                        string.Format("Filen finns inte: {0}", path));

                using (ECAdminController c = new ECAdminController())
                {
                    c.ConnectToAdk();

                    using (PurchasePricesMediator mediator = new PurchasePricesMediator())
                    {
                        // A null or empty sheet uses the mediator's one-argument load.
                        if (!string.IsNullOrWhiteSpace(path))
                        {
                            if (string.IsNullOrEmpty(sheet))
                                await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path); });
                            else
                                await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path, sheet); });
                        }

                        return await Task.Factory.StartNew<SaveToVismaResultsModel>(() =>
                        {
                            return mediator.SaveToVisma();
                        });
                    }
                }
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte importera excel-fil", e);
                throw;
            }
            finally
            {
                stw.Stop();
                Console.Beep();
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }

        /// <summary>
        /// Imports purchase prices with a null sheet.
        /// </summary>
        internal static async Task<SaveToVismaResultsModel> ImportPurchasePrices(
            string text)
        {
            return await ImportPurchasePrices(text, null);
        }

        /// <summary>
        /// Exports the purchase prices that match pattern and reg, through a temporary file that is
        /// moved to path at the end.
        /// </summary>
        internal static async Task ExportPurchasePrices(string path,
            string pattern,
            ExcelPadPurchasePricesSearchRegistry reg)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();
            try
            {
                // GetTempFileName creates an empty file. ChangeExtension only computes a new name,
                // so the workbook is saved at a path with the destination's extension.
                string temppath = Path.GetTempFileName();
                temppath = Path.ChangeExtension(temppath, System.IO.Path.GetExtension(path));

                using (ECAdminController c = new ECAdminController())
                {
                    c.ConnectToAdk();

                    using (PurchasePricesMediator mediator = new PurchasePricesMediator())
                    {
                        // The condition is built from the pattern and the registry and passed to
                        // the load.
                        var cond = new ExportPurchasePricesSearchCondition(pattern, reg);
                        await Task.Factory.StartNew(
                    () =>
                    {
                        mediator.LoadFromVisma(cond);
                    });

                        LogController.Instance.ProgressEventStep(1);

                        await Task.Factory.StartNew(
                    () =>
                    {
                        mediator.SaveToExcel(temppath);
                    }
                    );

                        LogController.Instance.ProgressEventStep(1);


                        // The move happens only after both the load and the save have finished.
                        AppFilesHelper.MoveFile(temppath, path);
                    }
                }
            }
            catch (EmptyDataException e)
            {
                LogController.Instance.ItemError("Det fanns ingen data att exportera.", e);
                throw;
            }
            catch (Exception e)
            {
                // Every other failure, including IOException, gets a message that asks the user to
                // close the file.
                LogController.Instance.ItemError("Kunde inte spara data till excel-fil. Kontrollera att inte filen är öppen", e);
                throw;
            }
            finally
            {
                stw.Stop();
                Console.Beep();
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }

        /// <summary>
        /// Returns the column names of one sheet.
        /// </summary>
        public static List<string> GetExcelFields(string inputpath, string sheet)
        {
            try
            {
                return ExcelController.GetColumnNames(inputpath, sheet);
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte hämta kolumnnamn", e);
                throw;
            }
        }

        /// <summary>
        /// Returns the field names known to the Excel mapping helper.
        /// </summary>
        public static List<string> GetAllFields()
        {
            try
            {
                return ExcelMappingHelper.GetExcelFieldNames();
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte hämta kolumnnamn", e);
                throw;
            }
        }

        /// <summary>
        /// Exports all discount agreements straight to path, with no temporary file and no progress
        /// steps.
        /// </summary>
        internal static async Task ExportDiscountAgreements(string path)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();

            try
            {
                using (ECAdminController c = new ECAdminController())
                {
                    c.ConnectToAdk();

                    using (DiscountAgreementMediator mediator =
                        new DiscountAgreementMediator())
                    {
                        await Task.Factory.StartNew(
                            () =>
                            {
                                mediator.LoadFromVisma();
                            });


                        await Task.Factory.StartNew(() =>
                        {
                            // Writes straight to path, so a failed save can leave a partial file
                            // there.
                            mediator.SaveToExcel(path);
                        });
                    }
                }
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte spara data till excel-fil", e);
                throw;
            }
            finally
            {
                GC.Collect();
                stw.Stop();
                Console.Beep();
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }

        /// <summary>
        /// Uses the discount sheet from the settings. If that setting is empty, the mediator picks
        /// the sheet.
        /// </summary>
        internal static async Task<SaveToVismaResultsModel> ImportDiscountAgreements(string path)
        {
            return await ImportDiscountAgreements(path, Globals.Instance.Settings.DiscountImportSheet);
        }

        /// <summary>
        /// Imports discount agreements from the given sheet, or from the mediator's default when
        /// the sheet is empty.
        /// </summary>
        internal static async Task<SaveToVismaResultsModel> ImportDiscountAgreements(string path, string sheet)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();

            try
            {
                // A missing file fails before the connection opens.
                if (!File.Exists(path))
                    throw new System.IO.FileNotFoundException(
                        string.Format("Filen finns inte: {0}", path));

                using (ECAdminController c = new ECAdminController())
                {
                    c.ConnectToAdk();

                    using (DiscountAgreementMediator mediator = new DiscountAgreementMediator())
                    {
                        if (string.IsNullOrEmpty(sheet))
                            await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path); });
                        else
                            await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path, sheet); });

                        return await Task.Factory.StartNew<SaveToVismaResultsModel>(() =>
                        {
                            return mediator.SaveToVisma();
                        });
                    }
                }
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte importera excel-fil", e);
                throw;
            }
            finally
            {
                stw.Stop();
                Console.Beep();
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }

        /// <summary>
        /// Uses the price-list sheet from the settings.
        /// </summary>
        internal static async Task<SaveToVismaResultsModel> ImportPricelists(string path)
        {
            return await ImportPricelists(path, Globals.Instance.Settings.PricelistImportSheet);
        }

        /// <summary>
        /// Imports price lists from a workbook into Visma.
        /// </summary>
        internal static async Task<SaveToVismaResultsModel> ImportPricelists(string path, string sheet)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();

            try
            {
                if (!File.Exists(path))
                    throw new System.IO.FileNotFoundException(
                        string.Format("Filen finns inte: {0}", path));

                using (ECAdminController c = new ECAdminController())
                {
                    c.ConnectToAdk();

                    using (PricelistMediator mediator = new PricelistMediator())
                    {
                        if (string.IsNullOrEmpty(sheet))
                            await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path); });
                        else
                            await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path, sheet); });

                        return await Task.Factory.StartNew<SaveToVismaResultsModel>(() => {
                            // The sheet is passed on to SaveToVisma too, even when it is null or
                            // empty.
                            return mediator.SaveToVisma(sheet);
                        });
                    }
                }
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte importera excel-fil", e);
                throw;
            }
            finally
            {
                stw.Stop();
                Console.Beep();
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }

        /// <summary>
        /// Imports invoices, then by default writes the keys that Visma gave back into the source
        /// workbook.
        /// </summary>
        internal static async Task<SaveToVismaResultsModel> ImportInvoices(string path, string sheet,
            bool updatesrcwithvismainfo = true, bool matchbykey = false)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();

            try
            {
                if (!File.Exists(path))
                    throw new System.IO.FileNotFoundException(
                        string.Format("Filen finns inte: {0}", path));

                using (ECAdminController c = new ECAdminController())
                {
                    c.ConnectToAdk();

                    using (ImportInvoiceMediator mediator = new ImportInvoiceMediator())
                    {
                        // With no sheet, the mediator picks one for loading. Afterwards sheet is
                        // set from the settings, so the key write-back has a concrete sheet name.
                        if (string.IsNullOrEmpty(sheet))
                        {
                            await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path); });

                            // The write-back uses this sheet, so it should name the sheet the
                            // mediator actually read.
                            sheet = Globals.Instance.Settings.InvoicesDefaultPathImportDataSheet;
                        }
                        else
                        {
                            await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path, sheet); });
                        }

                        SaveToVismaResultsModel res = await Task.Factory.StartNew<SaveToVismaResultsModel>(() => {
                            // matchbykey goes straight to the mediator's save.
                            return mediator.SaveToVisma(matchbykey);
                        });

                        // Runs only after the save, because it needs the results the save
                        // returned.
                        if (updatesrcwithvismainfo)
                        {
                            // Runs on the calling thread and writes to the original path, so that
                            // file must not be open elsewhere.
                            mediator.UpdateWithInvoiceKeys(path, sheet, res);
                        }

                        return res;
                    }
                }
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte importera excel-fil", e);
                throw;
            }
            finally
            {
                stw.Stop();
                Console.Beep();
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }

        /// <summary>
        /// Imports with the default sheet, write-back on and key matching off.
        /// </summary>
        internal static async Task<SaveToVismaResultsModel> ImportInvoices(string path)
        {
            return await ImportInvoices(path, null, true, false);
        }

        /// <summary>
        /// Imports vouchers, first converting the file through the voucher mapping when that
        /// setting is on.
        /// </summary>
        public static async Task<SaveToVismaResultsModel> ImportVouchers(string path, string sheet)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();

            try
            {
                if (!File.Exists(path))
                    throw new System.IO.FileNotFoundException(
                        string.Format("Filen finns inte: {0}", path));

                // An empty sheet falls back to the voucher sheet from the settings.
                if (string.IsNullOrEmpty(sheet))
                    sheet = Globals.Instance.Settings.VouchersImportDataSheet;

                using (ECAdminController c = new ECAdminController())
                {
                    c.ConnectToAdk();

                    using (VoucherMediator mediator = new VoucherMediator())
                    {
                        // When voucher mapping is enabled, the file is first rewritten to a mapped
                        // copy, and the import then reads that copy's sheet, the voucher sheet of
                        // the settings (its only sheet when that is empty), instead of the original.
                        if (Globals.Instance.Settings.VouchersMapping.GetValueOrDefault(false))
                        {
                            // This mediator is only used for mapping and is disposed before the
                            // import starts.
                            var newpath = mediator.MapFile(path, sheet);
                            path = newpath;
                            sheet = Globals.Instance.Settings.VouchersImportDataSheet;
                        }
                    }

                    // A fresh mediator reads either the original file or the mapped copy, with the
                    // sheet chosen above.
                    using (VoucherMediator mediator = new VoucherMediator())
                    {
                        await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path, sheet); });

                        return await Task.Factory.StartNew<SaveToVismaResultsModel>(() => {
                            return mediator.SaveToVisma();
                        });
                    }
                }
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte importera excel-fil", e);
                throw;
            }
            finally
            {
                stw.Stop();
                Console.Beep();
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }

        /// <summary>
        /// Uses the voucher sheet from the settings. The two-argument form falls back to the same
        /// value when given an empty one.
        /// </summary>
        public static Task<SaveToVismaResultsModel> ImportVouchers(string path)
        {
            return ImportVouchers(path, Globals.Instance.Settings.VouchersImportDataSheet);
        }

        /// <summary>
        /// Imports agreements from a workbook into Visma.
        /// </summary>
        public static async Task<SaveToVismaResultsModel> ImportAgreements(string path, string sheet)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();

            try
            {
                if (!File.Exists(path))
                    throw new System.IO.FileNotFoundException(
                        string.Format("Filen finns inte: {0}", path));

                // An empty sheet is replaced by the settings value. The two-argument load is then
                // always used, even if that value is empty too.
                if (string.IsNullOrEmpty(sheet))
                    sheet = Globals.Instance.Settings.AgreementsImportDataSheet;

                using (ECAdminController c = new ECAdminController())
                {
                    c.ConnectToAdk();

                    using (ImportAgreementMediator mediator = new ImportAgreementMediator())
                    {
                        // Always loads a named sheet. There is no mediator default here, unlike
                        // the article import.
                        await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path, sheet); });

                        return await Task.Factory.StartNew<SaveToVismaResultsModel>(() => {
                            return mediator.SaveToVisma();
                        });
                    }
                }
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte importera excel-fil", e);
                throw;
            }
            finally
            {
                stw.Stop();
                Console.Beep();
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }

        /// <summary>
        /// Uses the agreement sheet from the settings.
        /// </summary>
        public static Task<SaveToVismaResultsModel> ImportAgreements(string path)
        {
            return ImportAgreements(path, Globals.Instance.Settings.AgreementsImportDataSheet);
        }

        /// <summary>
        /// Imports customers. An empty sheet is replaced by the customer sheet from the settings.
        /// </summary>
        internal static async Task<SaveToVismaResultsModel> ImportCustomers(string path, string sheet)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();

            try
            {
                if (!File.Exists(path))
                    throw new System.IO.FileNotFoundException(
                        string.Format("Filen finns inte: {0}", path));

                // The two-argument load below is always used, even when the settings value is
                // empty.
                if (string.IsNullOrEmpty(sheet))
                    sheet = Globals.Instance.Settings.CustomerImportDataSheet;

                using (ECAdminController c = new ECAdminController())
                {
                    c.ConnectToAdk();

                    using (CustomerMediator mediator = new CustomerMediator())
                    {
                        await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path, sheet); });

                        return await Task.Factory.StartNew<SaveToVismaResultsModel>(() => {
                            return mediator.SaveToVisma();
                        });
                    }
                }
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte importera excel-fil", e);
                throw;
            }
            finally
            {
                stw.Stop();
                Console.Beep();
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }

        /// <summary>
        /// Imports suppliers. An empty sheet is replaced by the supplier sheet from the settings.
        /// </summary>
        internal static async Task<SaveToVismaResultsModel> ImportSuppliers(string path, string sheet)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();

            try
            {
                if (!File.Exists(path))
                    throw new System.IO.FileNotFoundException(
                        string.Format("Filen finns inte: {0}", path));

                if (string.IsNullOrEmpty(sheet))
                    sheet = Globals.Instance.Settings.SupplierImportDataSheet;

                using (ECAdminController c = new ECAdminController())
                {
                    c.ConnectToAdk();

                    using (SupplierMediator mediator = new SupplierMediator())
                    {
                        await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path, sheet); });

                        return await Task.Factory.StartNew<SaveToVismaResultsModel>(() => {
                            return mediator.SaveToVisma();
                        });
                    }
                }
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte importera excel-fil", e);
                throw;
            }
            finally
            {
                stw.Stop();
                Console.Beep();
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }

        /// <summary>
        /// Imports contacts. An empty sheet is replaced by the contact sheet from the settings.
        /// </summary>
        internal static async Task<SaveToVismaResultsModel> ImportContacts(string path, string sheet)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();

            try
            {
                if (!File.Exists(path))
                    throw new System.IO.FileNotFoundException(
                        string.Format("Filen finns inte: {0}", path));

                if (string.IsNullOrEmpty(sheet))
                    sheet = Globals.Instance.Settings.ContactImportDataSheet;

                using (ECAdminController c = new ECAdminController())
                {
                    c.ConnectToAdk();

                    using (ContactMediator mediator = new ContactMediator())
                    {
                        await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path, sheet); });

                        return await Task.Factory.StartNew<SaveToVismaResultsModel>(() => {
                            return mediator.SaveToVisma();
                        });
                    }
                }
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte importera excel-fil", e);
                throw;
            }
            finally
            {
                stw.Stop();
                Console.Beep();
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }

        /// <summary>
        /// Exports customer-article data through a temporary file, with two progress steps, the
        /// same way as the customer export.
        /// </summary>
        public static async Task ExportCustomerArticles(string path)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();
            LogController.Instance.ProgressEventBegin(2);

            try
            {
                using (FileResource destFile = new FileResource())
                {
                    destFile.ChangeExtension(System.IO.Path.GetExtension(path));
                    destFile.Delete();

                    using (ECAdminController c = new ECAdminController())
                    {
                        c.ConnectToAdk();

                        // Uses CustomerArticleNewMediator, not the CustomerArticleMediator of the
                        // price-list export.
                        using (var mediator = new CustomerArticleNewMediator())
                        {
                            await Task.Factory.StartNew(
                                () =>
                                {
                                    mediator.LoadFromVisma();
                                });

                            LogController.Instance.ProgressEventStep(1);

                            await Task.Factory.StartNew(
                                () =>
                                {
                                    mediator.SaveToExcel(destFile.Filename);
                                });

                            LogController.Instance.ProgressEventStep(1);

                            // The move happens only after both the load and the save have
                            // finished.
                            AppFilesHelper.MoveFile(destFile.Filename, path);
                        }
                    }
                }
            }
            catch (EmptyDataException e)
            {
                LogController.Instance.ItemError("Det fanns ingen data att exportera.", e);
                throw;
            }
            catch (IOException e)
            {
                LogController.Instance.ItemError("Kontrollera att inte filen är öppen.", e);
                throw;
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte spara data till excel-fil. " + e.Message, e);
                throw;
            }
            finally
            {
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
                Console.Beep();
                stw.Stop();

                LogController.Instance.ProgressEventStop();
            }
        }

        /// <summary>
        /// Imports customer-article data with the same mediator type as the export.
        /// </summary>
        internal static async Task<SaveToVismaResultsModel> ImportCustomerArticles(string path, string sheet)
        {
            Stopwatch stw = new Stopwatch();
            stw.Start();

            try
            {
                if (!File.Exists(path))
                    throw new System.IO.FileNotFoundException(
                        string.Format("Filen finns inte: {0}", path));

                // An empty sheet is replaced by the customer-article sheet from the settings.
                if (string.IsNullOrEmpty(sheet))
                    sheet = Globals.Instance.Settings.CustomerArticleImportDataSheet;

                using (ECAdminController c = new ECAdminController())
                {
                    c.ConnectToAdk();

                    using (var mediator = new CustomerArticleNewMediator())
                    {
                        // Loads the named sheet off the calling thread. The save below starts only
                        // after this has finished.
                        await Task.Factory.StartNew(() => { mediator.LoadFromExcel(path, sheet); });

                        return await Task.Factory.StartNew<SaveToVismaResultsModel>(() =>
                        {
                            return mediator.SaveToVisma();
                        });
                    }
                }
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Kunde inte importera excel-fil", e);
                throw;
            }
            finally
            {
                stw.Stop();
                Console.Beep();
                LogController.Instance.ItemInfo("Tid för exekvering: " + stw.Elapsed.ToString(@"mm\:ss"));
            }
        }
    }
}
