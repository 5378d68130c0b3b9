/*
 * Parses one tab-separated stock value report line into an item with article number, name, unit,
 * quantity, per-unit price, freight and value, and a total value. Columns are read by fixed
 * position, and missing trailing columns leave their properties at their current values. Blank
 * numeric cells are skipped. A conversion failure is rethrown with a Swedish message, and the
 * outer handler then wraps it again together with the whole line.
 */
using System;

namespace RegisterVASQLPad.Modules.SQLPad.Models
{
    public class StockValueReportItem
    {
        /// <summary>
        /// These are zero-based column positions in the split line; columns 2 and 3 are never read.
        /// </summary>
        private static readonly int IDX_ARTNO = 0;
        private static readonly int IDX_NAME = 1;
        private static readonly int IDX_QUANTITY = 4;

        private static readonly int IDX_UNIT = 5;
        private static readonly int IDX_PRICE_EACH = 6;
        private static readonly int IDX_CARGO_EACH = 7;

        /// <summary>
        /// Värde per rad i vanliga fall.
        /// </summary>
        private static readonly int IDX_VALUE_EACH = 8;

        /// <summary>
        /// För rader som inkluderar skrotning.
        /// </summary>
        private static readonly int IDX_TOTAL_VALUE = 9;

        public StockValueReportItem() { }

        /// <summary>
        /// Fills the properties straight from a report line and throws if any numeric column cannot
        /// be converted.
        /// </summary>
        public StockValueReportItem(string aLine)
        {
            DesectLine(aLine);
        }
        public string ArtNo { get; set; }
        public string Name { get; set; }
        public string Unit { get; set; }
        public string PlaceInStock { get; set; }
        public double Quantity { get; set; }
        public double PriceEach { get; set; }
        public double CargoEach { get; set; }
        public double ValueEach { get; set; }

        public double TotalValue { get; set; }

        /// <summary>
        /// Convert a tab separated string to the properties in the class.
        /// </summary>
        /// <param name="aLine"></param>
        public void DesectLine(string aLine)
        {
            // Any failure, including a null line, ends up in the outer catch. The original
            // exception is not attached as an inner exception; only its message text is kept.
            try
            {
                // The line is split on tabs only, so a line without tabs yields one element and
                // only ArtNo is set.
                string[] X = aLine.Split('\t');
                if (X.Length > IDX_ARTNO)
                {
                    var Tmp = X[IDX_ARTNO].Trim();
                    // A first cell longer than 16 characters is read as "article number, name".
                    // For example, "ABC-123, Skruv M6" (17 characters) gives ArtNo "ABC-123" and
                    // Name "Skruv M6". Text after a second comma is dropped, and a long cell with
                    // no comma becomes ArtNo as it is.
                    if (Tmp.Length > 16)
                    {
                        var Tmp2 = Tmp.Split(',');

                        ArtNo = Tmp2[0].Trim();
                        if (Tmp2.Length > 1)
                        {
                            Name = Tmp2[1].Trim();
                        }
                    }
                    else
                    {
                        ArtNo = Tmp;
                    }
                }

                // Column 1 fills Name only when the first column did not already supply one. Name
                // is never cleared, so calling this again on the same object keeps the earlier
                // name.
                if (X.Length > IDX_NAME && string.IsNullOrEmpty(Name))
                {
                    Name = X[IDX_NAME].Trim();
                }

                if (X.Length > IDX_QUANTITY)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(X[IDX_QUANTITY].Trim()))
                        {
                            Quantity = Convert.ToDouble(X[IDX_QUANTITY].Trim());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception($"Fel vid konvertering av \"{X[4]}\" till flyttal för antal. " + ex.Message);
                    }
                }
                if (X.Length > IDX_UNIT)
                {
                    Unit = X[IDX_UNIT].Trim();
                }

                if (X.Length > IDX_PRICE_EACH)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(X[IDX_PRICE_EACH].Trim()))
                        {
                            PriceEach = Convert.ToDouble(X[IDX_PRICE_EACH].Trim());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception($"Fel när \"{X[IDX_PRICE_EACH]}\" skulle konverteras till flyttal för pris/st: " + ex.Message);
                    }
                }

                if (X.Length > IDX_CARGO_EACH)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(X[IDX_CARGO_EACH].Trim()))
                        {
                            CargoEach = Convert.ToDouble(X[IDX_CARGO_EACH].Trim());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception($"Fel när \"{X[IDX_CARGO_EACH]}\" skulle omvandlas till flyttal för frakt/st: " + ex.Message);
                    }
                }

                // ValueEach is read from column 8 whether or not column 9 exists, so a scrapping
                // line can set both values.
                if (X.Length > IDX_VALUE_EACH)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(X[IDX_VALUE_EACH].Trim()))
                        {
                            ValueEach = Convert.ToDouble(X[IDX_VALUE_EACH].Trim());
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception($"Fel när \"{X[IDX_VALUE_EACH]}\" konverterades till flyttal för totalvärde: " + ex.Message);
                    }
                }

                if (X.Length > IDX_TOTAL_VALUE)
                {
                    try
                    {
                        // Asterisks are blanked before parsing, so "1250*" yields 1250 and a lone
                        // "*" is treated as empty and skipped.
                        var S = X[IDX_TOTAL_VALUE].Replace('*', ' ').Trim();
                        if (!string.IsNullOrEmpty(S))
                        {
                            TotalValue = Convert.ToDouble(S);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception($"Fel när \"{X[IDX_TOTAL_VALUE]}\" skulle konverteras till flyttal för totalvärdet: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is prefixed with the method name and ends with the raw line, so a
                // nested numeric error carries both its Swedish text and the full input.
                throw new Exception($"StockValueReportItem.DesectLine(): {ex.Message}; aLine: {aLine}");
            }
        }
    }
}
