using BELNOLIO.Settings;

namespace RegisterVACommon.DataTypes
{
    /// <summary>
    /// Programmets inställningar. Sparas som XML i profilmappen av Globals.
    /// </summary>
    public class StdAppSettings : CommonBelnolioSettings
    {
        public bool FTPActive { get => Get<bool>(); set => Set(value); }
        public string FTPHostname { get => Get<string>(); set => Set(value); }
        public int FTPPort { get => Get(21); set => Set(value); }
        public string FTPUsername { get => Get<string>(); set => Set(value); }
        public string FTPPassword { get => Get<string>(); set => Set(value); }
        public string FTPPath { get => Get<string>(); set => Set(value); }
        public bool FTPPassiveMode { get => Get(true); set => Set(value); }

        public string OrganizationNumber { get => Get<string>(); set => Set(value); }
        public string OrganizationSecret { get => Get<string>(); set => Set(value); }
        public string BackOfficeUrl { get => Get("https://backoffice.example"); set => Set(value); }
    }
}
