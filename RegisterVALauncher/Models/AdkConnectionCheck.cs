/*
 * Tries to connect through ECAdminController and reports the result as a DiagnosticsResult. A
 * connection with no exception passes. A connection exception whose full text contains error code
 * 676, 137 or 116 fails with a fixed user message and a help page link. Any other exception fails
 * with just its message.
 */
using System;
using BELNOLIO.Adk;
using RegisterVACommon.Controllers;
using RegisterVALauncher.Interfaces;

namespace RegisterVALauncher.Models
{
    public class AdkConnectionCheck : IDiagnosticCheck
    {
        public DiagnosticsResult Execute()
        {
            try
            {
                // The using declaration disposes the controller when the try block ends, also when
                // ConnectToAdk throws.
                using var ecAdminController = new ECAdminController();

                ecAdminController.ConnectToAdk();
            }
            catch (AdkConnectionException e)
            {
                // The search runs on e.ToString(), which includes inner exceptions and the stack
                // trace, so a code carried by an inner exception is found too. If several codes
                // appear, the first check wins, in the order 676, 137, 116.
                if (e.ToString().Contains("Visma Integration felkod 676"))
                {
                    return new DiagnosticsResult
                    {
                        HelpResourceUrl = "https://support.example/hjalp/anslutning#676",
                        PassedValidation = false,
                        CustomMessage = "Inloggning misslyckades för användare, förslag på hur detta kan åtgärdas finns i guiden som kommer öppnas"
                    };
                }

                if (e.ToString().Contains("Visma Integration felkod 137"))
                {
                    return new DiagnosticsResult
                    {
                        HelpResourceUrl = "https://support.example/hjalp/anslutning#sokvag-till-visma-administration",
                        PassedValidation = false,
                        CustomMessage = "Felaktig sökväg till mappen med gemensamma filer, förslag på hur detta kan åtgärdas finns i guiden som kommer öppnas"
                    };
                }

                // An AdkConnectionException matching none of these codes is reported as failed
                // with its message and no help link.
                if (e.ToString().Contains("Visma Integration felkod 116"))
                {
                    return new DiagnosticsResult
                    {
                        HelpResourceUrl = "https://support.example/hjalp/anslutning#sokvagen-till-foretaget-saknas",
                        PassedValidation = false,
                        CustomMessage = "Felaktig sökväg till företaget, förslag på hur detta kan åtgärdas finns i guiden som kommer öppnas"
                    };
                }

                return new DiagnosticsResult
                {
                    HelpResourceUrl = null,
                    PassedValidation = false,
                    CustomMessage = e.Message
                };
            }
            catch (Exception e)
            {
                // Exceptions of any other type also fail, with no help link.
                return new DiagnosticsResult
                {
                    HelpResourceUrl = null,
                    PassedValidation = false,
                    CustomMessage = e.Message
                };
            }
            
            // Reached only when connecting threw nothing. HelpResourceUrl and CustomMessage stay
            // null.
            return new DiagnosticsResult
            {
                PassedValidation = true
            };
        }
    }
}
