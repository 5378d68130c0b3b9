using System;
using System.IO;

namespace BELNOLIOCommonClasses.Utils
{
    /// <summary>
    /// A temporary file that is deleted when the object is disposed.
    /// </summary>
    public class FileResource : IDisposable
    {
        public FileResource()
        {
            Filename = Path.GetTempFileName();
        }

        public string Filename { get; set; }

        /// <summary>Changes the file extension, for example to ".xlsx" (the file is moved if it exists).</summary>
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
