using RegisterVACommon.Defs;
using System.IO;

namespace RegisterVACommon.Helpers
{
    /// <summary>
    /// The program's folders: the working folder with the export folders, the log folder and the temp folder.
    /// </summary>
    public static class AppFilesHelper
    {
        /// <summary>
        /// Export folders under the working folder. FTP and SKICKA are the same folder as Skickas, the one
        /// sent by FTP.
        /// </summary>
        public enum ExportWorkFolders
        {
            Exports,
            Kunder,
            Skickas,
            Skickat,
            FTP = Skickas,
            SKICKA = Skickas
        }

        static string workFolder;

        public static void SetWorkFolder(string folder)
        {
            workFolder = folder;
        }

        public static string GetExecutingFolder()
        {
            return Controllers.SetupController.GetExecutingFolder();
        }

        public static string GetExportFolder(ExportWorkFolders folder)
        {
            var name = folder == ExportWorkFolders.Skickas ? "Skickas" : folder.ToString();
            return Globals.CreateFolder(Path.Combine(workFolder ?? Globals.GetProfileFolder(), "Export", name));
        }

        public static void MoveToFolder(string file, ExportWorkFolders folder)
        {
            MoveFile(file, Path.Combine(GetExportFolder(folder), Path.GetFileName(file)));
        }

        /// <summary>
        /// Moves a file that the program has converted to the export folder Exports.
        /// </summary>
        public static void MoveToFolder(string file)
        {
            MoveToFolder(file, ExportWorkFolders.Exports);
        }

        /// <summary>
        /// The example files are in the folder Exempelfiler beside the program.
        /// </summary>
        public static string GetExampleFilesFolder()
        {
            return Path.Combine(GetExecutingFolder(), "Exempelfiler");
        }

        public static void MoveFile(string source, string target)
        {
            if (File.Exists(target))
            {
                File.Delete(target);
            }
            File.Move(source, target);
        }

        public static string GetApplicationFolder(ApplicationFolders folder)
        {
            switch (folder)
            {
                case ApplicationFolders.Logs:
                    return Globals.CreateFolder(Path.Combine(Globals.GetProfileFolder(), "Logs"));
                default:
                    return Globals.CreateFolder(Path.Combine(Path.GetTempPath(), "ExcelConnect"));
            }
        }

        public static string GetDefaultLogFolder()
        {
            return GetApplicationFolder(ApplicationFolders.Logs);
        }
    }
}
