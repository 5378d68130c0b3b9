/*
 * Settings that add a delete flag and a file filter to the base settings. The constructor sets
 * defaults: files are not deleted, the filter is ".*xml" and the path is "/".
 */
namespace BELNOLIO.Helpers.FTP
{
    public class FtpGetSettings : FtpBaseSettings
    {
        public FtpGetSettings()
        {
            DeleteFile = false;
            Filter = ".*xml";
            Path = "/";
        }
        public bool DeleteFile { get; set; }
        public string Filter { get; set; }

        public override object Clone()
        {
            var retVals = new FtpGetSettings();
            // Base data is copied first. Path and Active are then assigned again, along with the
            // two local properties.
            CloneCopyData(retVals);
            retVals.DeleteFile = DeleteFile;
            retVals.Filter = Filter;
            retVals.Path = Path;
            retVals.Active = Active;
            return retVals;
        }
    }
}
