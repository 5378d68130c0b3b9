/*
 * Adds only a Clone override, which returns a new FtpPutSettings filled through CloneCopyData.
 */
using System;

namespace BELNOLIO.Helpers.FTP
{
    public class FtpPutSettings : FtpBaseSettings, ICloneable
    {
        public override object Clone()
        {
            var retVals = new FtpPutSettings();
            CloneCopyData(retVals);
            return retVals;
        }
    }
}
