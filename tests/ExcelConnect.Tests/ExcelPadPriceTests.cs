/*
 * Drives ExcelPad's price-list, purchase-price and discount-agreement imports and exports through
 * the static ApplicationController against a seeded test company. Input workbooks are built from
 * row literals made with R, and exported files are read back with Sheet and narrowed to named
 * columns by Columns. Table contents are compared as the texts built by the Price, PurchasePrice,
 * Agreement and AgreementRow expressions, so one string states a whole table. Rules and mappings
 * live on the shared Globals instance, and each test that changes one puts it back. Company must
 * run first, since it seeds the data and then calls Init.
 */
using RegisterVACommon;
using RegisterVACommon.E;
using RegisterVACommon.DataTypes;
using RegisterVAExcelPad.Controllers;
using RegisterVAExcelPad.Mappings;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

using static ExcelConnect.Tests.TestFolders;

namespace ExcelConnect.Tests
{
    /// <summary>ExcelPad's price imports and exports, through its ApplicationController.</summary>
    public class ExcelPadPriceTests
    {
        /// <summary>The data rows of a file read by Sheet, as the cells under the headers joined by ";".</summary>
        static string[] Columns(string[][] rows, params string[] headers)
        {
            // Finds each header's index in the header row and picks that cell from every data row,
            // so the output follows the given headers' order, not the sheet's. Under "A;B;C", the
            // headers "A","C" and the row ["1","2","3"] give "1;3". A header missing from the
            // sheet gives index -1, and the lookup throws.
            return rows.Skip(1).Select(r => string.Join(";", headers.Select(h => r[System.Array.IndexOf(rows[0], h)]))).ToArray();
        }


        /// <summary>
        /// Lets a row literal mix strings, numbers and nulls as one object array.
        /// </summary>
        static object[] R(params object[] cells) => cells;

        /// <summary>A company with articles A1–A3 (unit ST, A1 and A2 in group JÄRN), price lists A and B, suppliers L1 and L2.</summary>
        static TestCompany Company()
        {
            var company = new TestCompany();
            // Only L1 and L2 are seeded as suppliers, so the L3 in the purchase-price test is
            // unknown.
            company.Sql("insert into enhet (kod, text, decimaler) values ('ST', 'Styck', 2);"
                + "insert into artgrp (kod, text) values ('JÄRN', 'Järn'), ('TRÄ', 'Trä');"
                + "insert into art (artnr, benaemn, enhkod, artgrp) values ('A1', 'Skruv', 'ST', 'JÄRN'), ('A2', 'Mutter', 'ST', 'JÄRN'), ('A3', 'Bräda', 'ST', 'TRÄ');"
                + "insert into prislista (kod, text) values ('A', 'Grundpriser'), ('B', 'Återförsäljare');"
                + "insert into lev (levnr, namn) values ('L1', 'Järnia'), ('L2', 'Brädgården')");
            ApplicationController.Init();
            return company;
        }

        /// <summary>
        /// Writes one pris row as article, list, a space and the quantity when there is one, '='
        /// and the price: A1's tier at 5 in list A reads "A1A 5.0=9.0", and its base price
        /// "A1A=10.0".
        /// </summary>
        const string Price = "artnr || prisl || ifnull(' ' || antal, '') || '=' || pris";

        [Fact]
        public async Task ImportPricelistsAddsAndUpdatesPricesWithTiersFromEachSheet()
        {
            var company = Company();
            // Before the import, A1 has a base price and two tiers in list A, and A3 has a tier
            // but no base price in list B.
            company.Sql("insert into pris (artnr, prisl, antal, pris) values ('A1', 'A', null, 10), ('A1', 'A', 5, 9), ('A1', 'A', 50, 7), ('A2', 'A', null, 20), ('A3', 'B', 10, 25)");
            var file = Workbook(
                ("Lista A", new[] {
                    R("Artikelnummer", "Prislista 1", "Pris Prislista 1", "Prislista 1 Staffling 1", "Pris Prislista 1 Staffling 1", "Prislista 1 Staffling 2", "Pris Prislista 1 Staffling 2"),
                    R("A1", "A", 11, 10, 10.5, 20, "R"),
                    R("A2", "A", 21, 5, 19) }),
                ("Lista B", new[] {
                    R("Artikelnummer", "Prislista 1", "Pris Prislista 1"),
                    R("A1", "B", 12),
                    R("A3", "B", 30) }));

            // Each call imports only the sheet named by its second argument.
            foreach (var sheet in new[] { "Lista A", "Lista B" })
                Assert.False((await ApplicationController.ImportPricelists(file, sheet)).CancelBeforeImport);

            // The tiers of the (article, list) pairs in a sheet are replaced by the sheet's; "R" removes one.
            Assert.Equal("A1A 10.0=10.5|A1A=11.0|A1B=12.0|A2A 5.0=19.0|A2A=21.0|A3B=30.0", company.Rows("pris", Price));

            // A list Visma lacks is created by the default rule; with the rule set to cancel, nothing is written.
            var lists = new[] { R("Artikelnummer", "Prislista 1", "Pris Prislista 1"), R("A2", "C", 22) };
            // List C doesn't exist yet; under the default rule the import creates it and writes
            // A2's price of 22.
            Assert.False((await ApplicationController.ImportPricelists(Workbook(("C", lists)), null)).CancelBeforeImport);
            Globals.Instance.Settings.RulesNotExistsPricelist = (int)ExcelPadIfNotExistsRules.CANCEL;
            lists[1] = R("A2", "D", 23);
            var result = await ApplicationController.ImportPricelists(Workbook(("D", lists)), null);
            // The default rule is restored right after the call, before any assert can fail and
            // leave CANCEL on Globals.
            Globals.Instance.Settings.RulesNotExistsPricelist = (int)ExcelPadIfNotExistsRules.AUTO_CREATE;
            Assert.True(result.CancelBeforeImport);
            // D was not created and no price in D was written, while C remains.
            Assert.Equal("A,B,C", company.Scalar("select group_concat(kod) from (select kod from prislista order by kod)"));
            Assert.Equal("A1A 10.0=10.5|A1A=11.0|A1B=12.0|A2A 5.0=19.0|A2A=21.0|A2C=22.0|A3B=30.0", company.Rows("pris", Price));
        }

        /// <summary>
        /// Article, supplier, optional quantity, price, optional supplier article number and the
        /// base flag grund. An empty levartnr, as opposed to a null one, leaves two spaces before
        /// the flag, as in "A1L1 10.0=5.5  0".
        /// </summary>
        const string PurchasePrice = "artnr || levnr || ifnull(' ' || antal, '') || '=' || pris || ifnull(' ' || levartnr, '') || ' ' || grund";

        [Fact]
        public async Task ImportPurchasePricesAddsAndUpdatesBasePricesAndTiersForEachSupplier()
        {
            var company = Company();
            // A1 at L1 starts with a base price of 5 under X1 and tiers at 10 and 50.
            company.Sql("insert into inkpris (artnr, levnr, antal, levartnr, pris, grund) values ('A1', 'L1', null, 'X1', 5, 1), ('A1', 'L1', 10, null, 4.5, 0), ('A1', 'L1', 50, null, 4, 0)");
            var file = Workbook(("Inköpspriser", new[] {
                R("Artikelnummer", "Leverantörsnummer", "Leverantörens artikelnummer", "Pris", "Antal", "Grundpris"),
                R("A1", "L1", "X1B", 6, 0, "SANT"),
                R("A1", "L1", null, 5.5, 10),
                R("A1", "L2", "Y1", 7, 0, "SANT"),
                R("A2", "L2", "Y2", 8, null, "SANT"),
                R("A2", "L2", null, 7.5, 5),
                R("A3", "L3", "Z3", 1, 0, "SANT") }));

            var result = await ApplicationController.ImportPurchasePrices(file, null);

            // A1's tiers at L1 are replaced by the file's; a tier takes nothing from the row before; an unknown supplier gets nothing.
            Assert.False(result.CancelBeforeImport);
            // The unknown L3 is reported as an error keyed "A3, L3", yet the import is not
            // cancelled and the other rows are written.
            Assert.Contains(result.Items, x => x.MessageType == MessageType.ERROR && x.Key == "A3, L3");
            // The base row takes X1B and 6. The file's tier at 10 replaces both old tiers and is
            // stored with an empty supplier article number, not the row above's X1B. A quantity of
            // 0 or none with Grundpris "SANT" makes a base row (grund 1); a row without Grundpris
            // gets grund 0.
            Assert.Equal("A1L1 10.0=5.5  0|A1L1=6.0 X1B 1|A1L2=7.0 Y1 1|A2L2 5.0=7.5  0|A2L2=8.0 Y2 1", company.Rows("inkpris", PurchasePrice));
        }

        /// <summary>
        /// ifnull keeps a missing head value as an empty field. A group row has empty text as its
        /// article number, so AgreementRow reads it as "R1::TRÄ:A:7.0".
        /// </summary>
        const string Agreement = "kod || ':' || ifnull(text, '') || ':' || ifnull(prisl, '') || ':' || ifnull(fktrabatt, '') || ':' || ifnull(radrabatt, '')";
        const string AgreementRow = "kod || ':' || artnr || ':' || artgrp || ':' || prisl || ':' || radrabatt";

        [Fact]
        public async Task ImportDiscountAgreementsAddsUpdatesAndRemovesHeadsAndRows()
        {
            var company = Company();
            // Before the import, R1 has rows for A1, A2 and group TRÄ, and R3 is a head with no
            // rows.
            company.Sql("insert into rabavt (kod, text, prisl, fktrabatt, radrabatt) values ('R1', 'Kund', 'A', 1, 2), ('R3', 'Gammalt', 'A', 0, 1);"
                + "insert into rabrad (kod, artnr, artgrp, prisl, radrabatt) values ('R1', 'A1', '', 'A', 5), ('R1', 'A2', '', 'A', 6), ('R1', '', 'TRÄ', 'A', 7)");
            var file = Workbook(("Rabatter", new[] {
                R("Radtyp", "Åtgärd", "Rabattavtal", "Benämning", "Prislista", "Fakturarabatt", "Radrabatt", "Artikelgrupp", "Artikelnummer"),
                R("H", null, "R1", "Storkund", "A", 2, 3),
                R("R", null, "R1", null, "A", null, 10, null, "A1"),
                R(null, null, "R1", "utan radtyp"),
                R("R", null, "R1", null, "A", null, 15, "JÄRN"),
                R("R", "R", "R1", null, "A", null, 6, null, "A2"),
                R("H", null, "R2", "Ny", "B", 0, 4),
                R("R", null, "R2", null, "B", null, 8, null, "A3"),
                R("H", "R", "R3") }));

            var result = await ApplicationController.ImportDiscountAgreements(file, null);

            // A row without a row type is skipped and the rows after it still count; "R" removes a head or a row.
            Assert.False(result.CancelBeforeImport);
            // There is no error even for the row without a row type, which is passed over.
            Assert.DoesNotContain(result.Items, x => x.MessageType == MessageType.ERROR);
            Assert.Equal("R1:Storkund:A:2.0:3.0|R2:Ny:B:0.0:4.0", company.Rows("rabavt", Agreement));
            // Rows the file doesn't name are kept: R1's TRÄ row stays at 7, and only A2, marked
            // "R", is removed. A1 goes from 5 to 10, JÄRN is added, and R3 is gone with its head.
            Assert.Equal("R1::JÄRN:A:15.0|R1::TRÄ:A:7.0|R1:A1::A:10.0|R2:A3::B:8.0", company.Rows("rabrad", AgreementRow));
        }

        [Fact]
        public async Task ExportPurchasePricesAndDiscountAgreementsWriteWhatTheImportsReadBackUnchanged()
        {
            var company = Company();
            // Only the base row at L1 has a pris_ny; the tier has empty text as its supplier
            // article number.
            company.Sql("insert into inkpris (artnr, levnr, antal, levartnr, pris, grund, pris_ny) values ('A1', 'L1', null, 'X1', 5, 1, 5.5), ('A1', 'L1', 10, '', 4.5, 0, null), ('A2', 'L2', null, 'Y2', 8, 1, null);"
                + "insert into rabavt (kod, text, prisl, fktrabatt, radrabatt) values ('R1', 'Kund', 'A', 1, 2), ('R2', 'Ny', 'B', 0, 4);"
                + "insert into rabrad (kod, artnr, artgrp, prisl, radrabatt) values ('R1', 'A1', '', 'A', 5), ('R1', '', 'TRÄ', 'A', 7), ('R2', 'A3', '', 'B', 8)");
            var folder = TestFolders.NewFolder();
            string purchase = Path.Combine(folder, "inkpris.xlsx"), l1 = Path.Combine(folder, "l1.xlsx"), discounts = Path.Combine(folder, "rabatter.xlsx");

            // A null pattern exports every purchase price, while "L1" keeps only that supplier's.
            await ApplicationController.ExportPurchasePrices(purchase, null, ExcelPadPurchasePricesSearchRegistry.PurveyorNo);
            await ApplicationController.ExportPurchasePrices(l1, "L1", ExcelPadPurchasePricesSearchRegistry.PurveyorNo);
            await ApplicationController.ExportDiscountAgreements(discounts);

            // A register without a pattern exports everything; a supplier number only its prices.
            Assert.Equal(new[] { "A1;L1;X1;5.000;0.000;SANT;5.500", "A1;L1;;4.500;10.000;FALSKT;", "A2;L2;Y2;8.000;0.000;SANT;" }, Columns(Sheet(purchase),
                "Artikelnummer", "Leverantörsnummer", "Leverantörens artikelnummer", "Pris", "Antal", "Grundpris", "Nytt pris"));
            // The header and A1's two rows at L1.
            Assert.Equal(3, Sheet(l1).Length);
            // Cells are picked by position: row type, agreement code, and the two cells that here
            // hold the group and the article. Each head is followed by its own rows.
            Assert.Equal(new[] { "H;R1;;", "R;R1;;A1", "R;R1;TRÄ;", "H;R2;;", "R;R2;;A3" }, Sheet(discounts).Skip(1).Select(r => string.Join(";", r[0], r[2], r[7], r[9])));
            var prices = company.Rows("inkpris", PurchasePrice);
            var agreements = company.Rows("rabavt", Agreement);
            var agreementRows = company.Rows("rabrad", AgreementRow);
            // The snapshots above must come back unchanged after both exports are re-imported,
            // including base flags, empty supplier article numbers and quantities.
            Assert.False((await ApplicationController.ImportPurchasePrices(purchase, null)).CancelBeforeImport);
            Assert.False((await ApplicationController.ImportDiscountAgreements(discounts, null)).CancelBeforeImport);
            Assert.Equal(prices, company.Rows("inkpris", PurchasePrice));
            Assert.Equal(agreements, company.Rows("rabavt", Agreement));
            Assert.Equal(agreementRows, company.Rows("rabrad", AgreementRow));
        }

        [Fact]
        public async Task ExportPricelistsWritesTheCustomersPricesWithItsPriceListAndDiscounts()
        {
            var company = Company();
            // Adds B10 to B20, eleven JÄRN articles, and gives every article a price of 100 in
            // list A but none in list B.
            company.Sql("with recursive n(i) as (select 10 union all select i + 1 from n where i < 20) insert into art (artnr, benaemn, enhkod, artgrp) select 'B' || i, 'Spik ' || i, 'ST', 'JÄRN' from n;"
                + "insert into pris (artnr, prisl, antal, pris) select artnr, 'A', null, 100 from art;"
                + "insert into pris (artnr, prisl, antal, pris) values ('A1', 'B', null, 80), ('A1', 'B', 10, 70), ('A2', 'B', null, 40), ('A3', 'B', null, 60);"
                + "insert into kund (kundnr, namn, prisl, rabavt) values ('K1', 'Bygg AB', 'B', 'R1');"
                + "insert into rabavt (kod, text, prisl, radrabatt) values ('R1', 'Bygg', 'B', 0);"
                + "insert into rabrad (kod, artnr, artgrp, prisl, radrabatt) values ('R1', 'A1', '', 'B', 10), ('R1', '', 'JÄRN', 'B', 5)");
            var file = Path.Combine(TestFolders.NewFolder(), "kundpriser.xlsx");

            // K1 uses list B with agreement R1; list A fills "Pris vald prislista". A1 is 80 less
            // its own 10% = 72, A2 is 40 less JÄRN's 5% = 38, and A3 in TRÄ keeps 60. For A1 the
            // article row wins over the JÄRN group row.
            await ApplicationController.ExportPricelists(false, file, "K1", string.Empty, "A", true, true, true, true);

            // Articles without a customer price are left out; the customer's price is its list's less the agreement's discount.
            Assert.Equal(new[] { "A1;72.000;80.000;100.000;10.000", "A2;38.000;40.000;100.000;5.000", "A3;60.000;60.000;100.000;" },
                Columns(Sheet(file), "Artikelnummer", "Kundpris", "Pris kundens prislista", "Pris vald prislista", "Rabatt enligt rabattavtal"));

            // A test run takes only the first ten articles, here in the columns the mappings give.
            Globals.Instance.Settings.ExportPricelistsMappingsMode = 1;
            // Column 1 gets the article number and column 2 the customer price, headed "Ert pris"
            // instead of the default title.
            Globals.Instance.ExportPricelistsMappings.AddRange(new[] {
                new MappingSettingItem { M1 = (int)MappingRegistrys.Article, M2 = (int)ExcelFields.ARTICLE_NUMBER, ExcelColumn = 1 },
                new MappingSettingItem { M1 = (int)MappingRegistrys.Customer, M2 = (int)ExcelFields.CUSTOMER_SPECIFIC_PRICE, ExcelColumn = 2, Title = "Ert pris" } });
            var mapped = Path.Combine(TestFolders.NewFolder(), "mappad.xlsx");
            try
            {
                // With the first argument true, B10 is listed too, with an empty customer price.
                await ApplicationController.ExportPricelists(true, mapped, "K1", string.Empty, "A", false, true, true);
            }
            finally
            {
                // Reset in finally, so a failing export still leaves Globals' mode and mappings as
                // the other tests expect.
                Globals.Instance.Settings.ExportPricelistsMappingsMode = 0;
                Globals.Instance.ExportPricelistsMappings.Clear();
            }
            var rows = Sheet(mapped);
            Assert.Equal(new[] { "A1;72.000", "A2;38.000", "A3;60.000", "B10;" }, Columns(rows, "Artikelnummer", "Ert pris").Take(4));
            Assert.Equal(new[] { "Artikelnummer", "Ert pris" }, rows[0]);
            // The header and ten articles, though the company has fourteen.
            Assert.Equal(11, rows.Length);
        }

        [Fact]
        public async Task ExportedTiersAreNumberedFromOneWithOrWithoutABasePrice()
        {
            var company = Company();
            // In list B, A1 has a base price of 80 and a tier at 10, A2 has tiers at 10 and 20 but
            // no base price, and A3 has nothing.
            company.Sql("insert into pris (artnr, prisl, antal, pris) values ('A1', 'B', null, 80), ('A1', 'B', 10, 70), ('A2', 'B', 10, 35), ('A2', 'B', 20, 30)");
            var file = Path.Combine(TestFolders.NewFolder(), "artiklar.xlsx");

            // List A is number 1 and B is number 3, so B's columns are headed "Prislista 3".
            Globals.Instance.PricelistSettings.AddRange(new[] { new PricelistSetting(1, "A"), new PricelistSetting(3, "B") });
            PricelistSettings.Instance = null;
            // The standard fields drop the tier columns that are empty in every row.
            var mode = Globals.Instance.Settings.ExportArticlesMappingMode;
            Globals.Instance.Settings.ExportArticlesMappingMode = 2;
            try
            {
                await ApplicationController.ExportArticles(file);
            }
            finally
            {
                // Restored in finally, with the price-list settings cleared, so a failed export
                // doesn't carry them into other tests.
                Globals.Instance.Settings.ExportArticlesMappingMode = mode;
                Globals.Instance.PricelistSettings.Clear();
                PricelistSettings.Instance = null;
            }

            // A2 has no base price in list B: its first tier is still tier 1, in the template's columns.
            Assert.Equal(new[] { "A1;B;80.000;10.000;70.000;;", "A2;B;;10.000;35.000;20.000;30.000", "A3;B;;;;;" }, Columns(Sheet(file), "Artikelnummer",
                "Prislista 3", "Pris Prislista 3", "Prislista 3 Staffling 1", "Pris Prislista 3 Staffling 1", "Prislista 3 Staffling 2", "Pris Prislista 3 Staffling 2"));
            // No article has more than two tiers in list B, so no third tier column is written.
            Assert.DoesNotContain("Prislista 3 Staffling 3", Sheet(file)[0]);
        }
    }
}
