using System;
using System.IO;

namespace BELNOLIOCommonClasses.Utils
{
    /// <summary>
    /// En temporär fil som tas bort när objektet tas bort.
    /// </summary>
    public class FileResource : IDisposable
    {
        public FileResource()
        {
            Filename = Path.GetTempFileName();
        }

        public string Filename { get; private set; }

        public void Dispose()
        {
            if (File.Exists(Filename))
            {
                File.Delete(Filename);
            }
        }
    }
}
