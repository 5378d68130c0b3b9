/*
 * Holds the FTP connection settings shared by concrete settings types, each of which implements
 * Clone. CloneCopyData copies all seven properties onto the new instance, so a property added here
 * must also be copied there.
 */
using System;

namespace BELNOLIO.Helpers.FTP
{
    public abstract class FtpBaseSettings : ICloneable
    {
        public bool Active { get; set; }
        public string Hostname { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Path { get; set; }
        public bool PassiveMode { get; set; }

        public abstract object Clone();

        protected void CloneCopyData(FtpBaseSettings target)
        {
            target.Active = Active;
            target.Hostname = Hostname;
            target.Port = Port;
            target.Username = Username;
            target.Password = Password;
            target.Path = Path;
            target.PassiveMode = PassiveMode;
        }
    }
}
