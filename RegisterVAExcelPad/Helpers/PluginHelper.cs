/*
 * Installs a plug-in file into the plugins folder under the executing folder, then reloads the
 * plug-in container. Files already there with the same base name are first moved into a "backup"
 * subfolder under a timestamped name, which clears the way for the copy. Both folders are created
 * when missing. If the reload fails, the error is logged and rethrown, and the new file stays in
 * place.
 */
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon.Helpers;
using RegisterVAExcelPad.Models;
using System;
using System.IO;

namespace RegisterVAExcelPad.Helpers
{
    public class PluginHelper
    {
        public static void ImportPlugin(String frompath)
        {
            if (String.IsNullOrEmpty(frompath))
                throw new ArgumentException("Sökväg tom");
            if (!File.Exists(frompath))
                throw new FileNotFoundException("Filen finns inte");

            var folder = Path.Combine(AppFilesHelper.GetExecutingFolder(), Defs.PlUGINS_FOLDER);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
                LogController.Instance.ItemInfo($"Skapade mapp {folder}");
            }

            var folderbackup = Path.Combine(folder, "backup");
            if (!Directory.Exists(folderbackup))
                Directory.CreateDirectory(folderbackup);

            var origname = Path.GetFileName(frompath);

            var ex = Path.GetFileNameWithoutExtension(frompath);

            // Only files whose bare name equals the plug-in's are moved, so "Foo.dll" also moves
            // "Foo.pdb" to backup but leaves "FooBar.dll".
            foreach (var filetomove in Directory.GetFiles(folder, $"{ex}*"))
            {
                if (!String.Equals(Path.GetFileNameWithoutExtension(filetomove), ex, StringComparison.OrdinalIgnoreCase))
                    continue;
                // The backup name is "bkp_" plus the local time to the second, followed by the
                // original file name. File.Move throws if that name already exists in the backup
                // folder.
                File.Move(filetomove, Path.Combine(folderbackup, DateTime.Now.ToString("bkp_yyyyMMddHHmmss_") + Path.GetFileName(filetomove)));
                LogController.Instance.ItemInfo($"Tog backup på plugin");
            }

            // The source file is copied, not moved, so it stays where it was. File.Copy without
            // overwrite would throw on an existing file, and the backup loop above has moved any
            // file with that name.
            File.Copy(frompath, Path.Combine(folder, origname));
            LogController.Instance.ItemInfo($"Kopierade plugin");

            try
            {
                // The reload runs only after the copy, so it picks up the newly copied file.
                PluginContainer.Reload();
            }
            catch (Exception ex2)
            {

                LogController.Instance.ItemError($"Misslyckades med att ladda om plugin", ex2);
                throw;
            }

        }
    }
}
