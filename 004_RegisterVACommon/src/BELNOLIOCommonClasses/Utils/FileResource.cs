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

        public string Filename { get; set; }

        /// <summary>Byter filändelse, till exempel till ".xlsx" (filen flyttas om den finns).</summary>
        public void ChangeExtension(string extension)
        {
            var name = Path.ChangeExtension(Filename, extension);
            if (File.Exists(Filename))
            {
                File.Move(Filename, name);
            }
            Filename = name;
        }

        public void Delete()
        {
            File.Delete(Filename);
        }

        public void Dispose()
        {
            if (File.Exists(Filename))
            {
                File.Delete(Filename);
            }
        }
    }
}
