/*
 * Builds an ExportTemplate from a model's default fields, giving each added item the next column
 * position, starting at 1. For articles whose rules include ARTICLE_PRICELISTS_QTY_ALL, it then
 * adds price list and language columns taken from the ArticleMediator's loaded data. Create
 * returns a fresh builder; AddTemplateItemsFromDefault fills it and GetExportTemplate returns the
 * same template instance that was filled.
 */
using RegisterVACommon.E;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Mappings;
using RegisterVAExcelPad.Mediators;
using RegisterVAExcelPad.Models.Excel.ExcelModels;
using System.Collections.Generic;
using System.Linq;

namespace RegisterVAExcelPad.Models.Excel.Templates
{
    /// <summary>
    /// Builds the export template when no mapping is used: the model's standard fields in turn,
    /// and for articles (ARTICLE_PRICELISTS_QTY_ALL) then each price list's code, base price and
    /// tiers, and each language's code and names. The tiers are numbered from 1, as the export's
    /// data is.
    /// </summary>
    public class TemplateBuilder
    {
        readonly ExportTemplate template = new ExportTemplate();
        /// <summary>
        /// Position of the next item; because Add increments it, a second
        /// AddTemplateItemsFromDefault call on the same builder appends after the existing items
        /// and keeps counting.
        /// </summary>
        int position = 1;

        public static TemplateBuilder Create()
        {
            return new TemplateBuilder();
        }

        public void AddTemplateItemsFromDefault(AbstractExcelModel model, IMediator mediator, int defsheet)
        {
            // A null list of defaults adds no fields. Example: three defaults get positions 1, 2
            // and 3, and the first price list code then gets 4.
            foreach (var field in model.GetDefaults() ?? new ExcelFields[0])
            {
                Add(new StaticExportTemplateItem(position, field));
            }

            var articles = mediator as ArticleMediator;
            // A null rules list makes the comparison null, which is not true, so the builder stops
            // after the default fields; any mediator other than an ArticleMediator stops here too.
            if (articles == null || model.GetTemplateBuildingRules()?.Contains(TemplateBuildingRules.ARTICLE_PRICELISTS_QTY_ALL) != true)
            {
                return;
            }

            // Price lists without an index in PricelistSettings are skipped, and two codes with
            // the same index give only one set of columns; the indices come out in ascending
            // order.
            var indices = articles.VismaPriceListModel.PriceLists
                .Select(x => PricelistSettings.Instance.GetIdxFor(x.Code))
                .Where(x => x.HasValue).Select(x => x.Value).Distinct().OrderBy(x => x);
            foreach (var idx in indices)
            {
                Add(new PricelistCodeItem(position, idx));
                // The base price is the price at quantity tier 0, so it never clashes with the
                // tiers below, which start at 1.
                Add(new PricelistPriceQtyItem(position, ExcelFields.PRICELIST_PRICELIST_PRICE, idx, 0));
                // A price list with no entry in PricelistQtysIdx gets only its code and base price
                // columns.
                if (articles.PricelistQtysIdx != null && articles.PricelistQtysIdx.TryGetValue(idx, out List<int> qtys))
                {
                    foreach (var q in qtys.OrderBy(x => x))
                    {
                        // Stored tier indices start at 0, so q + 1 numbers them from 1. Example:
                        // stored tiers {1, 0} become tier 1 then tier 2, each giving a quantity
                        // column followed by a price column.
                        Add(new PricelistQtyItem(position, idx, q + 1));
                        Add(new PricelistPriceQtyItem(position, ExcelFields.PRICELIST_PRICELIST_PRICE_QTY, idx, q + 1));
                    }
                }
            }

            // Each distinct language code adds three adjacent columns: code, name and name 2.
            foreach (var code in articles.ArticleLanguages.Select(x => x.Code).Distinct())
            {
                Add(new LanguageCodeItem(position, code, ExcelFields.LANGUAGE_KEY));
                Add(new LanguageName1Item(position, code, ExcelFields.LANGUAGE_NAME));
                Add(new LanguageName2Item(position, code, ExcelFields.LANGUAGE_NAME2));
            }
        }

        void Add(ITemplateItem item)
        {
            template.Items.Add(item);
            // Incrementing after each item is what makes every item's position one more than the
            // previous one.
            position++;
        }

        public ExportTemplate GetExportTemplate()
        {
            return template;
        }
    }
}
