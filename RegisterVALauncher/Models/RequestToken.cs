/*
 * Holds an organization number paired with a GUID secret.
 */
using System;

namespace RegisterVALauncher.Models
{
    public class RequestToken
    {
        public string OrganizationNumber { get; set; }
        public Guid Secret { get; set; }
    }
}
