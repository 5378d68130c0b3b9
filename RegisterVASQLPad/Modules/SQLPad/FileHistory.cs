/*
 * Broadcasts exported file names: Add raises the static OnNewFile event for any subscribers and
 * then writes the name to the shared log.
 */
using System;

namespace RegisterVASQLPad.Modules.SQLPad
{
    public static class FileHistory
    {
        /// <summary>
        /// New document exported eventhandler 
        /// </summary>
        public static event EventHandler<FileHistoryEventItem> OnNewFile;

        internal static void Add(string filename)
        {
            // Handlers run synchronously with a null sender before the log entry is written, so a
            // handler that throws stops the logging too.
            OnNewFile?.Invoke(null, new FileHistoryEventItem() { Filename = filename });
            BELNOLIOCommonClasses.Logging.LogController.Instance.ItemInfo($"Exporterade: {filename}");
        }
    }

    /// <summary>
    /// Eventhandler, arguments
    /// </summary>
    public class FileHistoryEventItem : EventArgs
    {
        /// <summary>
        /// Filename
        /// </summary>
        public string Filename { get; internal set; }
    }
}
