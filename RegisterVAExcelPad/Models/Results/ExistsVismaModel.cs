/*
 * Holds existence-check results and filters them by registry and existence type.
 */
using RegisterVACommon.E;
using RegisterVAExcelPad.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace RegisterVAExcelPad.Models.Results
{
    public class ExistsVismaModel
    {
        public List<ExistsVismaModelItem> Items { get; set; }

        public ExistsVismaModel()
        {
            this.Items = new List<ExistsVismaModelItem>();
        }

        /// <summary>
        /// Returns false both when Items is null and when nothing matches.
        /// </summary>
        public bool HasExistence(E.ExistenceType v, ExcelPadRegistrys f)
        {
            if (this.Items == null)
                return false;

            return this.Items.Any(x => x.Registry == f && x.ExistenceType == v);
        }

        /// <summary>
        /// Returns null rather than an empty array when Items is null, while a search with no
        /// matches gives an empty array.
        /// </summary>
        public ExistsVismaModelItem[] GetExistence(E.ExistenceType v, ExcelPadRegistrys f)
        {
            if (this.Items == null)
                return null;

            return this.Items.Where(x => x.Registry == f && x.ExistenceType == v).ToArray();
        }
    }
}
