/*
 * Loads company settings once into a lazily created shared instance: the webshop flag from Ftg.ini
 * in the company folder, then the program variant and two price and tax flags through the ADK.
 * Nothing is filled in until Load is called. A failure stops the remaining steps and is logged,
 * but it never reaches the caller, so fields read before the failure keep their values and the
 * rest stay null.
 */
using BELNOLIO.Adk;
using BELNOLIO.Adk.Models;
using BELNOLIO.Helpers;
using BELNOLIOCommonClasses.Logging;
using BelnolioAdkLib.Adk.Models;
using RegisterVACommon;
using RegisterVACommon.Controllers;
using System;
using System.IO;

namespace RegisterVAExcelPad.Models.Visma
{
    public class VismaSettings
    {
        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static VismaSettings instance;

        /// <summary>
        /// Null means the value has not been loaded, or loading stopped before reaching it.
        /// </summary>
        private bool? price4Decimals;
        private bool? taxReductionActivated;
        private bool? webshopActive;
        private VariantModel variant = null;

        public bool? WebshopActive { get { return webshopActive; } }

        public VariantModel Variant { get { return variant; } }

        public static VismaSettings Instance
        {
            get
            {
                if (instance == null)
                    instance = new VismaSettings();
                return instance;
            }
        }

        /// <summary>
        /// These checks give false, never null, when Variant is not loaded, because the comparison
        /// yields a plain bool that is then wrapped in bool?.
        /// </summary>
        public bool? IsAdmin200 => Variant?.Variant == VariantModel.Variants.ADMINISTRATION_200;

        public bool? IsAdmin500 => Variant?.Variant == VariantModel.Variants.ADMINISTRATION_500;

        public bool? IsAdmin1000 => Variant?.Variant == VariantModel.Variants.ADMINISTRATION_1000;

        public bool? IsAdmin2000 => Variant?.Variant == VariantModel.Variants.ADMINISTRATION_2000;

        public bool? IsForening => Variant?.Variant == VariantModel.Variants.FORENING;

        public bool? Price4Decimals { get { return price4Decimals; } }
        public bool? TaxReductionActivated { get { return taxReductionActivated; } }

        public void Load()
        {
            try
            {
                // Hämtar information om huruvida Webshopen är aktiv eller inte.
                IniParser parser = new IniParser(Path.Combine(Globals.Instance.Settings.CompanyPath, "Ftg.ini"));
                try
                {
                    var webshopValue = parser.GetSetting("webshop", "aktiv");
                    // Any value other than the exact string "1" counts as inactive.
                    webshopActive = webshopValue == "1";
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte hämta inställningar från FTG.INI", ex);
                    // Rethrowing skips the variant and price steps, and the outer catch logs the
                    // same failure again.
                    throw;
                }


                try
                {
                    //Hämtar information om variant
                    using (ECAdminController controller = new ECAdminController())
                    {
                        controller.ConnectToAdk();

                        using (AdkUtils adkUtils = new AdkUtils())
                        {
                            this.variant = adkUtils.GetVariant();
                        }
                    }

                    // A fresh connection is opened here, so Prm is read under its own ADK session
                    // separate from the variant lookup.
                    using (ECAdminController controller = new ECAdminController())
                    {
                        controller.ConnectToAdk();

                        using (Prm prm = new Prm())
                        {
                            // Moves to the first parameter record, and the two flags are taken
                            // from it.
                            prm.AdkNavFirst();
                            this.price4Decimals = prm.Price_4_decimals_activated;
                            this.taxReductionActivated = prm.Tax_reduction_activated;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte hämta inställningar", ex);
                    throw;
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed here. For example, if reading Prm fails,
                // webshopActive and variant stay set while both price flags stay null.
                LogController.Instance.ItemError("Misslyckades med att ladda visma-inställningar", ex);
            }
        }
    }
}
