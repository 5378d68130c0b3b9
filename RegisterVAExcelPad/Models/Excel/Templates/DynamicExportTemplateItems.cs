/*
 * Describes export columns whose name and identifier are built from a price-list index, a quantity
 * index or a language code, rather than fixed per field. The abstract base holds the settings
 * every template item shares: position, field, title, sheet and fixed value. Each subclass stores
 * its own keys and produces its column name and identifier by passing those keys to a pattern from
 * Defs through string.Format. ExcelColumnItem reads GetColumnName, GetIdentifier, Title, Sheet and
 * Position from such an item when it builds a column. Clone returns a new instance of the same
 * subclass that carries the shared settings and the subclass keys.
 */
using RegisterVAExcelPad.DataTypes;
using RegisterVAExcelPad.Helpers;
using RegisterVAExcelPad.Interfaces;
using System;
using System.Xml.Serialization;

namespace RegisterVAExcelPad.Models.Excel.Templates
{
    //Abstract superclass for dynamic items
    public abstract class DynamicExportTemplateItem : ITemplateItem, ICloneable
    {

        /// <summary>
        /// Stays null unless set. ExcelColumnItem copies it only when it is non-null, and otherwise
        /// the column gets its span later through SetPosition.
        /// </summary>
        public Position Position { get; set; }


        public E.ExcelFields ExcelField { get; set; }

        public string Title { get; set; }

        public string Sheet { get; set; }

        public string FixedValue { get; set; }

   

        public DynamicExportTemplateItem()
        { }

        /// <summary>
        /// Leaves Position null, so the column's place is decided later instead of by the template.
        /// </summary>
        public DynamicExportTemplateItem(E.ExcelFields field)
        {
            ExcelField = field;
        }


        public DynamicExportTemplateItem(Position pos, E.ExcelFields field)
        {
            this.Position = pos;
            ExcelField = field;
        }
        /// <summary>
        /// An integer position becomes a span of one column: for example, pos 5 gives Position(5,
        /// 5).
        /// </summary>
        public DynamicExportTemplateItem(int pos, E.ExcelFields field)
        {
            this.Position = new Position(pos, pos);
            ExcelField = field;
        }

        /// <summary>
        /// ExcelColumnItem stores this as ColumnName and uses it as the header when Title is blank.
        /// </summary>
        public abstract string GetColumnName();


        /// <summary>
        /// ExcelColumnItem stores this as ColumnIdentifier.
        /// </summary>
        public abstract string GetIdentifier();

        public abstract object Clone();
    }

    //ItemsInPricelist with Pricelist and Qty specified.
    internal class PricelistQtyItem : DynamicExportTemplateItem
    {

        /// <summary>
        /// Pricelist and Qtyidx are the first and second format arguments for both Defs patterns,
        /// so two items with equal values get the same name and identifier.
        /// </summary>
        public int Pricelist { get; set; }


        /// <summary>
        /// The private setter still works in Clone's object initializer, because that code runs
        /// inside this class.
        /// </summary>
        public int Qtyidx { get; private set; }



        public PricelistQtyItem(int pos, int pricelistidx, int qtyidx) : base(pos, E.ExcelFields.PRICELIST_PRICELIST_QTY)
        {
            Position = new DataTypes.Position(pos, pos);
            Pricelist = pricelistidx;
            Qtyidx = qtyidx;

        }
            
        public PricelistQtyItem(int pricelistidx, int qtyidx) : base(E.ExcelFields.PRICELIST_PRICELIST_QTY)
        {
          
            Pricelist = pricelistidx;
            Qtyidx = qtyidx;

        }
            
        public PricelistQtyItem() : base()
        {
           
        }
            


        public override string GetColumnName()
        {
            return string.Format(Defs.NAME_PRICELIST_QTY_PATTERN, Pricelist, Qtyidx);
        }

        public override string GetIdentifier()
        {
            return string.Format(Defs.ID_PRICELIST_QTY_PATTERN, Pricelist, Qtyidx);
        }

        /// <summary>
        /// Copies Position by reference. Title, Sheet and FixedValue are copied into the clone.
        /// </summary>
        public override object Clone()
        {
            return new PricelistQtyItem
            {
                ExcelField = this.ExcelField,
                Title = this.Title,
                Sheet = this.Sheet,
                FixedValue = this.FixedValue,
                Position = this.Position,
                Pricelist = this.Pricelist,
                Qtyidx = this.Qtyidx,
            };
        }
    }


    //ItemsInPricelistItem with only Pricelist
    internal class PricelistCodeItem : DynamicExportTemplateItem
    {
        public int Pricelist { get; set; }


        public PricelistCodeItem(int pos, int pricelistidx) : base(pos, E.ExcelFields.PRICELIST_CODE)
        {
            Position = new DataTypes.Position(pos, pos);
            Pricelist = pricelistidx;

        }

        public PricelistCodeItem() : base()
        {
        }

        /// <summary>
        /// Runs the parameterless base constructor, so ExcelField keeps the enum's default value
        /// until it is assigned.
        /// </summary>
        public PricelistCodeItem(int idx)
        {
            Pricelist = idx;
        }

        public override string GetColumnName()
        {
            // Pricelist is the only format argument for both code patterns.
            return string.Format(Defs.NAME_PRICELIST_CODE_PATTERN, Pricelist);
        }

        public override string GetIdentifier()
        {
            return string.Format(Defs.ID_PRICELIST_CODE_PATTERN, Pricelist);
        }

        /// <summary>
        /// Title, Sheet and FixedValue are copied into the clone.
        /// </summary>
        public override object Clone()
        {
            return new PricelistCodeItem
            {
                ExcelField = this.ExcelField,
                Title = this.Title,
                Sheet = this.Sheet,
                FixedValue = this.FixedValue,
                Position = this.Position,
                Pricelist = this.Pricelist,
            };
        }
    }

    public class LanguageCodeItem : DynamicExportTemplateItem
    {
        public string LanguageCode { get; set; }


        public LanguageCodeItem(string langcode) : base(E.ExcelFields.LANGUAGE_KEY)
        {
            LanguageCode = langcode;
        }
        /// <summary>
        /// Sets only Position. LanguageCode stays null, and string.Format inserts an empty string
        /// for a null argument.
        /// </summary>
        public LanguageCodeItem(int pos)
        {
            Position = new DataTypes.Position(pos);
        }

        public LanguageCodeItem(int pos, string langcode, E.ExcelFields field) : base(pos, field)
        {
            // Replaces the (pos, pos) span that the base constructor set with the one-argument
            // Position form.
            Position = new DataTypes.Position(pos);
            LanguageCode = langcode;
        }

        public LanguageCodeItem() : base() { }

        public override string GetColumnName()
        {

            // The same LanguageCode feeds both the name pattern and the identifier pattern, which
            // keeps the two paired.
            return string.Format(Defs.NAME_LANGUAGE_CODE_PATTERN, LanguageCode);
        }


        public override string GetIdentifier()
        {
            return string.Format(Defs.ID_LANGUAGE_CODE_PATTERN, LanguageCode);
        }

        /// <summary>
        /// Title, Sheet and FixedValue are copied into the clone.
        /// </summary>
        public override object Clone()
        {
            return new LanguageCodeItem
            {
                ExcelField = this.ExcelField,
                Title = this.Title,
                Sheet = this.Sheet,
                FixedValue = this.FixedValue,
                Position = this.Position,
                LanguageCode = this.LanguageCode
            };
        }


    }

    public class LanguageName1Item : DynamicExportTemplateItem
    {

        public string LanguageCode { get; set; }


        public LanguageName1Item(string langcode) : base(E.ExcelFields.LANGUAGE_NAME)
        {
            LanguageCode = langcode;
        }

        public LanguageName1Item() : base() { }

        /// <summary>
        /// Keeps the (pos, pos) span that the base constructor set.
        /// </summary>
        public LanguageName1Item(int pos, string code, E.ExcelFields field) : base(pos, field)
        {
            LanguageCode = code;
        }
        public override string GetColumnName()
        {
            return string.Format(Defs.NAME_LANGUAGE_NM_PATTERN, LanguageCode);
        }

        public override string GetIdentifier()
        {
            return string.Format(Defs.ID_LANGUAGE_NM_PATTERN, LanguageCode);
        }

        /// <summary>
        /// Title, Sheet and FixedValue are copied into the clone.
        /// </summary>
        public override object Clone()
        {
            return new LanguageName1Item
            {
                ExcelField = this.ExcelField,
                Title = this.Title,
                Sheet = this.Sheet,
                FixedValue = this.FixedValue,
                Position = this.Position,
                LanguageCode = this.LanguageCode
            };
        }
    }

    public class LanguageName2Item : DynamicExportTemplateItem
    {

        public string LanguageCode { get; set; }


        public LanguageName2Item(string langcode) : base(E.ExcelFields.LANGUAGE_NAME2)
        {
            LanguageCode = langcode;
        }

        public LanguageName2Item() : base() { }

        /// <summary>
        /// Uses the field passed in, not LANGUAGE_NAME2, so a caller can give this item another
        /// field.
        /// </summary>
        public LanguageName2Item(int pos, string code, E.ExcelFields field) : base(pos, field)
        {
            LanguageCode = code;
        }
        public override string GetColumnName()
        {
            return string.Format(Defs.NAME_LANGUAGE_NM2_PATTERN, LanguageCode);
        }

        public override string GetIdentifier()
        {
            return string.Format(Defs.ID_LANGUAGE_NM2_PATTERN, LanguageCode);
        }

        /// <summary>
        /// Title, Sheet and FixedValue are copied into the clone.
        /// </summary>
        public override object Clone()
        {
            return new LanguageName2Item
            {
                ExcelField = this.ExcelField,
                Title = this.Title,
                Sheet = this.Sheet,
                FixedValue = this.FixedValue,
                Position = this.Position,
                LanguageCode = this.LanguageCode
            };
        }
    }

    public class PricelistPriceQtyItem : DynamicExportTemplateItem
    {

        public int PriceListIdx { get; set; }
        public int QtyIdx { get; set; }

        public PricelistPriceQtyItem(int pos, E.ExcelFields field, int pricelist, int qty) : base(pos, field)
        {
            // Assigning ExcelField again here repeats what the base constructor already set.
            QtyIdx = qty; PriceListIdx = pricelist; ExcelField = field;
            Position = new DataTypes.Position(pos, pos);
        }
        public PricelistPriceQtyItem(E.ExcelFields field, int pricelistidx, int qty) : base(field)
        {
            QtyIdx = qty; PriceListIdx = pricelistidx; ExcelField = field;
        }

        public PricelistPriceQtyItem() : base() { }

        /// <summary>
        /// A QtyIdx of 0 selects the plain price pattern, and any other value selects the
        /// price-and-quantity pattern. For example, PriceListIdx 2 with QtyIdx 0 formats
        /// NAME_PRICELIST_PRICE_PATTERN with (2, 0), while QtyIdx 3 formats
        /// NAME_PRICELIST_PRICE_QTY_PATTERN with (2, 3). Both patterns receive both values.
        /// </summary>
        public override string GetColumnName()
        {
            return QtyIdx == 0 ? string.Format(Defs.NAME_PRICELIST_PRICE_PATTERN,
                                               PriceListIdx, QtyIdx) :
                                 string.Format(Defs.NAME_PRICELIST_PRICE_QTY_PATTERN,
                                               PriceListIdx, QtyIdx);
        }

        

        public override string GetIdentifier()
        {
             // Follows the same QtyIdx rule as GetColumnName, so the name and identifier come from
             // the matching pattern pair.
             return QtyIdx == 0 ? string.Format(Defs.ID_PRICELIST_PRICE_PATTERN,
                                               PriceListIdx, QtyIdx) :
                                 string.Format(Defs.ID_PRICELIST_PRICE_QTY_PATTERN,
                                               PriceListIdx, QtyIdx);
        }

        /// <summary>
        /// Title, Sheet and FixedValue are copied into the clone.
        /// </summary>
        public override object Clone()
        {
            return new PricelistPriceQtyItem
            {
                ExcelField = this.ExcelField,
                Title = this.Title,
                Sheet = this.Sheet,
                FixedValue = this.FixedValue,
                Position = this.Position,
                PriceListIdx = this.PriceListIdx,
                QtyIdx = this.QtyIdx,
            };
        }
    }
}
