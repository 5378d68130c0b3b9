/*
 * Event arguments that carry a single file name to event handlers.
 */
using System;

namespace BELNOLIO.Helpers.FTP
{
    public class FtpFileEvent : EventArgs
    {
        public FtpFileEvent() { }
        public string Filename { get; set; }
    }
}
