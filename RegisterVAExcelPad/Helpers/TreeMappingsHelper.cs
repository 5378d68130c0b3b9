/*
 * Builds and caches two mapping trees that list the fields an Excel export can place in columns:
 * one for article exports (article, customer, pricelist and language fields) and one for pricelist
 * exports (pricelist and customer fields). Each tree is built on first read of its static property
 * and then reused. The static Add methods append default pricelist mappings to a caller's list,
 * giving them new columns from ColumnHelper and skipping keys already present. GetTemplate then
 * looks each mapping up in the tree by its Key and turns it into a positioned template item. The
 * pricelist node numbers (0 code, 1 base price, 2 tiers, 3 tier prices, tiers 0-based) match the
 * M3/M4 values the Add methods write.
 */
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Mappings;
using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Visma;
using RegisterVACommon.DataTypes;
using RegisterVACommon.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using BelnolioAdkLib.Helpers;
using System.Data;
using RegisterVACommon;

namespace RegisterVAExcelPad.Helpers
{
    /// <summary>
    /// Each instance owns one Tree, built by either InitExportArticles or InitExportPricelists
    /// depending on which static property created it.
    /// </summary>
    public class TreeMappingsHelper
    {
        /// <summary>
        /// Cached instance, null until ExportArticlesInstance is first read; later reads return the
        /// same instance and tree.
        /// </summary>
        static TreeMappingsHelper exportArticlesInstance;
        static TreeMappingsHelper exportPricelistsInstance;



        /// <summary>
        /// Null until an Init method runs; FindByMapping and GetTemplate dereference it, so use an
        /// instance from one of the static properties.
        /// </summary>
        public MappingsTree Tree;
        
        /// <summary>
        /// Singleton pattern implementation
        /// </summary>
        public static TreeMappingsHelper ExportArticlesInstance
        {
            get
            {
                // Lazy creation: the tree is only built when the instance is first requested.
                if (exportArticlesInstance == null)
                {
                    exportArticlesInstance = new TreeMappingsHelper();
                    exportArticlesInstance.InitExportArticles();
                }
                return exportArticlesInstance;
            }
        }


        /// <summary>
        /// Create default mappings
        /// mappings that are taken into regard is those that have index correspoding to existing pricelists
        /// </summary>
        /// <param name="existing"></param>
        /// <param name="codes"></param>
        public static void AddAllPricelists(List<MappingSettingItem> existing, string[] codes)
        {
            try
            {
                List<MappingSettingItem> mappings = new List<MappingSettingItem>();

                // Amount to check (just need to create for columns available)
                var indicies = codes.
                    Select(x => PricelistSettings.Instance.GetIdxFor(x)).
                    Where(x => x.HasValue).
                    Select(x => x.Value);

                // Codes with no configured index were dropped above, so each remaining index
                // yields exactly two mappings in order, code then base price; for indices 3 and 5
                // the list becomes (3,code),(3,price),(5,code),(5,price).
                foreach (int index in indicies)
                {
                    mappings.Add(new MappingSettingItem()
                    {
                        // Code
                        Guid = Guid.NewGuid(),
                        M1 = 1, // Priceslist
                        M2 = index, // Pricelist index
                        M3 = 0, // Code
                    });
                    mappings.Add(new MappingSettingItem()
                    {
                        // Default pricelist price
                        Guid = Guid.NewGuid(),
                        M1 = 1, // Priceslist
                        M2 = index, // Pricelist index
                        M3 = 1, // Price
                    });
                }


                // Columns are requested for the whole candidate list and handed out in list order,
                // so the first candidate gets the first returned column.
                int[] columns = ColumnHelper.GetNextCols(existing.ToArray(), mappings.Count);
                for (int q = 0; q < columns.Length; q++)
                {
                    mappings[q].ExcelColumn = columns[q];
                }


                // Duplicates are removed by Key only after columns were assigned, so a candidate
                // dropped here has still used up a column number and the kept ones may not be
                // contiguous.
                MappingSettingItem[] filtered = mappings.Where(x => !existing.Any(y => y.Key == x.Key)).ToArray();

                existing.AddRange(filtered);

            }
            catch (Exception ex)
            {
                // Logs and rethrows with throw; so the caller still gets the original exception
                // and stack trace.
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError(string.Format("Misslyckades med att skapa mappningar"), ex);
                throw;
            }
        }


        /// <summary>
        /// Create default mappings
        /// mappings that are taken into regard is those that have index correspoding to existing pricelists with set columns
        /// </summary>
        /// <param name="existing"></param>
        /// <param name="codes"></param>
        public static void AddAllPricelistQtys(List<MappingSettingItem> existing, string[] codes)
        {
            try
            {
                List<MappingSettingItem> mappings = new List<MappingSettingItem>();

                // Amount to check (just need to create for columns available)
                var indicies = codes.
                    Select(x => PricelistSettings.Instance.GetIdxFor(x)).
                    Where(x => x.HasValue).
                    Select(x => x.Value);

                // Each row pairs a pricelist code (Item1) with a tier count (Item3); only those
                // two fields are read here.
                var crosstable = PriceListsModel.GetQtys();
                foreach (int index in indicies)
                {
                    // Indices with no code cannot be matched against the rows, so they get no
                    // quantity mappings.
                    string code = PricelistSettings.Instance.GetCodeFor(index);
                    if (string.IsNullOrEmpty(code))
                        continue;

                    // Codes are compared upper-cased, so case does not matter; casting to int?
                    // makes Max return null instead of throwing when no row matches, and that
                    // pricelist is skipped.
                    var intable = crosstable.Where(x => x.Item1.ToUpper() == code.ToUpper()).Max(x => (int?)x.Item3);
                    if (!intable.HasValue)
                        continue;

                    // A tier count of 3 gives q = 0, 1, 2 and six mappings (quantity and quantity
                    // price per tier); M4 is 0-based, matching the tree's tier node numbers q - 1.
                    for (int q = 0; q < intable.Value; q++)
                    {
                        mappings.Add(new MappingSettingItem()
                        {
                            // Quantity
                            Guid = Guid.NewGuid(),
                            M1 = 1, // Priceslist
                            M2 = index, // Pricelist index
                            M3 = 2, // Quantity
                            M4 = q
                        });
                        mappings.Add(new MappingSettingItem()
                        {
                            // Quantity price
                            Guid = Guid.NewGuid(),
                            M1 = 1, // Priceslist
                            M2 = index, // Pricelist index
                            M3 = 3, // Quantity price
                            M4 = q
                        });
                    }
                }

                
                // Same column assignment and Key-based de-duplication as AddAllPricelists.
                int[] columns = ColumnHelper.GetNextCols(existing.ToArray(), mappings.Count);
                for (int q = 0; q < columns.Length; q++)
                {
                    mappings[q].ExcelColumn = columns[q];
                }


                MappingSettingItem[] filtered = mappings.Where(x => !existing.Any(y => y.Key == x.Key)).ToArray();

                existing.AddRange(filtered);
                
            }
            catch (Exception ex)
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError(string.Format("Misslyckades med att skapa mappningar"), ex);
                throw;
            }
        }


        /// <summary>
        /// Singleton pattern implementation
        /// </summary>
        public static TreeMappingsHelper ExportPricelistsInstance
        {
            get
            {
                if (exportPricelistsInstance == null)
                {
                    exportPricelistsInstance = new TreeMappingsHelper();
                    exportPricelistsInstance.InitExportPricelists();
                }
                return exportPricelistsInstance;
            }
        }


        /// <summary>
        /// Find a mapping by given mapping items
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        public MappingsTreeNode FindByMapping(MappingSettingItem m)
        {
            string key = m.Key;
            // Returns the node whose key equals the mapping's Key; GetTemplate treats a null
            // result as no match.
            return this.Tree.GetByKey(key);
        }


        /// <summary>
        /// Get template of this mappings tree
        /// </summary>
        /// <param name="mappings"></param>
        /// <returns></returns>
        internal ExportTemplate GetTemplate(List<MappingSettingItem> mappings)
        {
            // List of columns already checked, used when columns are not assigned, we use this to generate new ones
            List<int> checkedColumns = new List<int>();


            // Create export template
            ExportTemplate exportTemplate = new ExportTemplate();
            // OrderBy on a nullable column puts mappings without a column first, then the rest by
            // ascending column number.
            foreach (MappingSettingItem map in mappings.OrderBy(x => x.ExcelColumn))
            {
                MappingsTreeNode treeNode = FindByMapping(map);
                if (treeNode == null)
                {
                    BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError($"Kunde inte hitta template för mappning {map}");
                    continue;
                }

                // Cloned because the tree and its template items are shared by every call on the
                // cached instance; grouping nodes created with a null item give null here and are
                // skipped.
                ITemplateItem templateCandidate = (ITemplateItem)treeNode.TemplateItem?.Clone();
                if (templateCandidate == null)
                {
                    BELNOLIOCommonClasses.Logging.LogController.Instance.ItemError($"Kunde inte lägga till template item för {map.Guid}. Hittade intern mappning");
                    continue;
                }

                // Defined position, that should be checked again also
                int optionalPosition = 0;
                if (map.ExcelColumn.HasValue)
                    optionalPosition = map.ExcelColumn.Value;
                else
                {
                    var usedPositions = mappings.Where(x => x.ExcelColumn.HasValue).Select(x => x.ExcelColumn.Value);
                    // Picks the lowest number in 1..Count not used by any assigned mapping or
                    // already given out; with four mappings at columns 2 and 4 plus two
                    // unassigned, they get 1 and then 3. At least as many free numbers exist as
                    // unassigned mappings, so First always finds one.
                    optionalPosition = Enumerable.Range(1, mappings.Count).Except(usedPositions).Except(checkedColumns).First();
                    checkedColumns.Add(optionalPosition);
                }

                // Set item position
                templateCandidate.Position = new DataTypes.Position(optionalPosition);
                templateCandidate.Title = map.Title;
                templateCandidate.FixedValue = map.ExcelFixedValue;
                templateCandidate.Sheet= map.ExcelSheet;

                // Add template candidate to template
                exportTemplate.Items.Add(templateCandidate);
            }


            return exportTemplate;

        }


        #region Instance setup

        private void InitExportArticles()
        {
            // A second call keeps the existing tree instead of rebuilding it.
            if (Tree != null)
                return;

            Tree = new MappingsTree();

            MappingsTreeNode root = Tree.AddRootNode(); 
            

            // Mappings for artile fields
            var articles = Tree.AddNode(root, E.MappingRegistrys.Article);
            // Sorting the enum values keeps node order the same on every build.
            foreach (E.ExcelFields af in EnumsHelper.GetExcelFields("ARTICLE").OrderBy(x => x))
            {
                Tree.AddNode(articles, af);
            }

            // Mappings for customer fields
            var customers = Tree.AddNode(root, E.MappingRegistrys.Customer);
            foreach (E.ExcelFields af in EnumsHelper.GetExcelFields("CUSTOMER").OrderBy(x => x))
            {
                try
                {
                    Tree.AddNode(customers, af);
                }
                catch (Exception ex)
                {
                    // Rethrows with the enum entry's description so a failing field can be
                    // identified; the original exception is kept as inner exception.
                    throw new Exception("Failed on entry " + BELNOLIOCommonClasses.Helpers.EnumHelper.GetDescription(af), ex);
                }
            }

            // Mappings for pricelist fields
            var pricelists = Tree.AddNode(root, E.MappingRegistrys.Pricelists);
            // One subtree per configured pricelist, numbered by pricelist index so the node path
            // matches M2 in the Add methods.
            foreach (var pl in PricelistSettings.Instance.PricelistIndicies)
            {
                var pricelist = Tree.AddNode(pricelists, pl, "Prislista " + PricelistSettings.Instance.GetCodeFor(pl));
                Tree.AddNode(pricelist, 0, "Kod", new PricelistCodeItem(pl));
                // The base price is the price item with quantity 0; tier prices below use
                // quantities 1 to 30.
                Tree.AddNode(pricelist, 1, "Grundpris", new PricelistPriceQtyItem(E.ExcelFields.PRICELIST_PRICELIST_PRICE, pl, 0));

                var qtyTiersNode = Tree.AddNode(pricelist, 2, "Stafflingar", null);
                var qtyTierPricesNode = Tree.AddNode(pricelist, 3, "Stafflingar Pris", null);

                // A fixed 30 tiers per pricelist; node numbers run 0..29 while the items get
                // quantities 1..30.
                for (int q = 1; q <= 30; q++)
                {
                    Tree.AddNode(qtyTiersNode, q - 1, "Staffling " + q, new PricelistQtyItem(pl, q));
                    Tree.AddNode(qtyTierPricesNode, q - 1, "Staffling " + q, new PricelistPriceQtyItem(E.ExcelFields.PRICELIST_PRICELIST_PRICE_QTY, pl, q));
                }
            }


            // Language mappings
            var languages = Tree.AddNode(root, E.MappingRegistrys.Language);
            LanguageLookupModel[] lookups = GetFilteredLanguages();

            // Language nodes are numbered by their position in the filtered list, so the numbers
            // change if the language set or its order changes.
            int o = 0;
            foreach (LanguageLookupModel lu in lookups)
            {
                var lng = Tree.AddNode(languages, o++, lu.Code.ToString(), new LanguageCodeItem(lu.Code));
                Tree.AddNode(lng, 1, "Benämning 1", new LanguageName1Item((lu.Code)));
                Tree.AddNode(lng, 2, "Benämning 2", new LanguageName2Item((lu.Code)));
            }
            // When the filter yields no language, a logged notice and a placeholder node show the
            // empty state in the tree.
            if (lookups == null || lookups.Count() == 0)
            {
                BELNOLIOCommonClasses.Logging.LogController.Instance.ItemInfo("Inga språk laddades, kontroller språkinställningarna och starta om programmet");
                Tree.AddNode(languages, 1, "Inga språk laddades");
            }


        }


        /// <summary>
        /// Determines which languages are imported and exported
        /// </summary>
        /// <returns></returns>
        private static LanguageLookupModel[] GetFilteredLanguages()
        {
            // Determine if we use ISO only languages
            LanguageLookupModel[] lookups = null;
            // All languages are loaded, then filtered by the export-languages setting.
            List<LanguageLookupModel> langauges = LanguageHelper<LanguageLookupModel>.GetAllBySQL();
            switch (Globals.Instance.Settings.ExportArticleLanguages)
            {
                case RegisterVACommon.E.ExcelPadLanguagesEnabledModes.All:
                    // Grouping on the upper-cased code keeps the first entry of each code, so "sv"
                    // and "SV" become one language.
                    lookups = langauges.GroupBy(w => w.Code.ToUpper()).Select(g => g.First()).ToArray();
                    break;
                case RegisterVACommon.E.ExcelPadLanguagesEnabledModes.IsoOnly:
                    lookups = langauges.Where(q => q.IsISO).GroupBy(w => w.Code.ToUpper()).Select(g => g.First()).ToArray();
                    break;
                case RegisterVACommon.E.ExcelPadLanguagesEnabledModes.None:
                // None and any unlisted mode both give an empty array, never null.
                default:
                    lookups = new LanguageLookupModel[0];
                    break;
            }

            return lookups;
        }


        /// <summary>
        /// Builds the pricelist subtree the same way as InitExportArticles, then the customer
        /// fields, and has no article or language branches.
        /// </summary>
        private void InitExportPricelists()
        {
            if (Tree != null)
                return;

            Tree = new MappingsTree();

            MappingsTreeNode root = Tree.AddRootNode();
           

            // Mappings for pricelist fields
            var pricelists = Tree.AddNode(root, E.MappingRegistrys.Pricelists);
            foreach (var pl in PricelistSettings.Instance.PricelistIndicies)
            {
                var pricelist = Tree.AddNode(pricelists, pl, "Prislista " + PricelistSettings.Instance.GetCodeFor(pl));
                Tree.AddNode(pricelist, 0, "Kod", new PricelistCodeItem(pl));
                Tree.AddNode(pricelist, 1, "Grundpris", new PricelistPriceQtyItem(E.ExcelFields.PRICELIST_PRICELIST_PRICE, pl, 0));

                var qtyTiersNode = Tree.AddNode(pricelist, 2, "Stafflingar", null);
                var qtyTierPricesNode = Tree.AddNode(pricelist, 3, "Stafflingar Pris", null);

                for (int q = 1; q <= 30; q++)
                {
                    Tree.AddNode(qtyTiersNode, q - 1, "Staffling " + q, new PricelistQtyItem(pl, q));
                    Tree.AddNode(qtyTierPricesNode, q - 1, "Staffling " + q, new PricelistPriceQtyItem(E.ExcelFields.PRICELIST_PRICELIST_PRICE_QTY, pl, q));
                }
            }


            // Mappings for customer fields
            var customers = Tree.AddNode(root, E.MappingRegistrys.Customer);
            foreach (E.ExcelFields af in EnumsHelper.GetExcelFields("CUSTOMER").OrderBy(x => x))
            {
                try
                {
                    Tree.AddNode(customers, af);
                }
                catch (Exception ex)
                {
                    throw new Exception("Failed on entry " + BELNOLIOCommonClasses.Helpers.EnumHelper.GetDescription(af), ex);
                }
            }
        }


        #endregion
    }
}
