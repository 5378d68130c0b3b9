/*
 * Carries customers parsed from Excel rows through validation and saving.
 */
using System.Collections.Generic;
using RegisterVAExcelPad.Models.Visma;

namespace RegisterVAExcelPad.Mediators
{
    public class CustomersModel
    {
        public List<CustomerModel> Customers { get; set; } = new List<CustomerModel>();
    }
}
