/*
 * Reads company parameters through the Prm and Prm2 record helpers; each is opened, moved to its
 * first record and disposed within a single call. VatCodes stays null until Init runs.
 */
using BELNOLIO.Adk.Models;
using BELNOLIOCommonClasses.Utils;
using System;

namespace RegisterVACommon.Controllers
{
    public class PrmController
    {
        public int[] VatCodes { get; set; }

        public PrmController()
        {
            VatCodes = null;
        }

        public void Init()
        {
            using (Prm2 Prm2Helper = new Prm2())
            {
                Prm2Helper.AdkNavFirst();
                SetVatCodes(Prm2Helper);
            }
        }

        public string GetCompanyName()
        {
            using (var prm = new Prm())
            {
                prm.AdkNavFirst();
                // Returns field 0 of the first record as a string.
                return prm.AsString(0);
            }
        }

        private void SetVatCodes(BELNOLIO.Adk.Models.Prm2 prm2helper)
        {
            // Index 0 is fixed at 0, so indexes 1 to 4 line up with Vat1 to Vat4.
            VatCodes = new int[5];
            VatCodes[0] = 0;
            VatCodes[1] = Convert.ToInt32(prm2helper.Vat1);
            VatCodes[2] = Convert.ToInt32(prm2helper.Vat2);
            VatCodes[3] = Convert.ToInt32(prm2helper.Vat3);
            VatCodes[4] = Convert.ToInt32(prm2helper.Vat4);
        }
    }
}
