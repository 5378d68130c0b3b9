/*
 * Holds the account fields that spreadsheet rows are checked against, filled either from an ADK
 * account object or from a database row. The ADK overload copies each property as given. The row
 * overload turns DBNull into an empty string, trims trailing spaces and upper-cases every value
 * except the year id, so keys built from AccountNo match upper-cased account codes from a sheet.
 */
using BELNOLIOCommonClasses.Logging;
using BelnolioAdkLib.Helpers;
using RegisterVACommon;
using RegisterVAExcelPad.Interfaces;
using RegisterVAExcelPad.Models;
using RegisterVAExcelPad.Models.Excel;
using RegisterVAExcelPad.Models.Excel.ExcelItems;
using RegisterVAExcelPad.Models.Excel.ExcelModels;
using RegisterVAExcelPad.Models.Excel.Templates;
using RegisterVAExcelPad.Models.Results;
using System;
using System.ComponentModel.Composition;
using System.Data;

namespace RegisterVAExcelPad.Mediators
{
    internal class AccountLM : IAccountCacheModel
    {
        public string AccountNo { get; set; }

        public bool Active { get; set; }

        public string AllowProfit { get; private set; }

        public string AllowProj { get; private set; }

        public string YearId { get; private set; }
        public string AllowQty { get; private set; }
        public string AllowSub { get; private set; }
        public string AllowText { get; private set; }

        /// <summary>
        /// Values are stored with their original case and spacing, unlike the DataRow overload.
        /// </summary>
        public void CreateFrom(BELNOLIO.Adk.Models.Account a)
        {
            AccountNo = a.AccountCode;
            Active = a.Active;
            AllowProfit = a.Profit_centre_on_account;
            AllowProj = a.Project_on_account;
            YearId = a.Season_id;
            AllowQty = a.Quantity_unit_on_account;
            AllowText = a.Row_info_on_account;
            AllowSub = a.Sub_account;
        }

        /// <summary>
        /// Reading a column by name throws if the row lacks any of the seven columns. For example,
        /// a KONTO value of "ab12  " is stored as "AB12" and a DBNull RESENH becomes an empty
        /// string.
        /// </summary>
        public void CreateFrom(DataRow item)
        {
            YearId = (item["AAR_ID"] == DBNull.Value ? string.Empty : item["AAR_ID"].ToString()).TrimEnd();
            AccountNo = (item["KONTO"] == DBNull.Value ? string.Empty : item["KONTO"].ToString()).TrimEnd().ToUpper();
            AllowProfit = (item["RESENH"] == DBNull.Value ? string.Empty : item["RESENH"].ToString()).TrimEnd().ToUpper();
            AllowProj = (item["PROJEKT"] == DBNull.Value ? string.Empty : item["PROJEKT"].ToString()).TrimEnd().ToUpper();
            AllowSub = (item["SUBKONTO"] == DBNull.Value ? string.Empty : item["SUBKONTO"].ToString()).TrimEnd().ToUpper();
            AllowQty = (item["KVANTINST"] == DBNull.Value ? string.Empty : item["KVANTINST"].ToString()).TrimEnd().ToUpper();
            AllowText = (item["RADINFO"] == DBNull.Value ? string.Empty : item["RADINFO"].ToString()).TrimEnd().ToUpper();
        }
    }
}
