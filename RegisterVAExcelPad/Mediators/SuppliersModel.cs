/*
 * Holds the supplier rows parsed from one Excel sheet for import.
 */
using System.Collections.Generic;
using RegisterVAExcelPad.Models.Visma;

namespace RegisterVAExcelPad.Mediators
{
    public class SuppliersModel
    {
        public List<SupplierModel> Suppliers { get; set; } = new List<SupplierModel>();
    }
}
