/*
 * Sends the program's log calls to one log4net logger named ExcelConnect. Log is used directly,
 * and the lazily created Instance offers message, category and progress methods, each of which
 * writes one line. Init reads the config file and sets up log4net for these calls. Progress is
 * only counted: ProgressEventBegin resets the counters, ProgressEventStep adds to the position,
 * and ProgressEventStop logs the position against the maximum.
 */
using log4net;
using System;

namespace BELNOLIOCommonClasses.Logging
{
    /// <summary>
    /// The program's log over log4net. Categories, messages and progress are written as lines in the
    /// log.
    /// </summary>
    public class LogController
    {
        static LogController instance;

        /// <summary>
        /// The logger is static, so every caller writes to the same log.
        /// </summary>
        public static ILog Log { get; } = LogManager.GetLogger("ExcelConnect");

        public static LogController Instance
        {
            get
            {
                if (instance == null)
                {
                    // The instance is created on first use and kept in the static field.
                    instance = new LogController();
                }
                return instance;
            }
        }

        /// <summary>
        /// Reads the log4net settings in the program's config file.
        /// </summary>
        public static void Init()
        {
            log4net.Config.XmlConfigurator.Configure();
        }

        public void ItemError(string msg, Exception ex = null)
        {
            Log.Error(msg, ex);
        }

        public void ItemWarning(string msg)
        {
            Log.Warn(msg);
        }

        public void ItemInfo(string msg)
        {
            Log.Info(msg);
        }

        public void ItemDebug(string msg, Exception ex = null)
        {
            Log.Debug(msg, ex);
        }

        public void NewMessage(string msg)
        {
            Log.Info(msg);
        }

        public void AddEvent(string msg)
        {
            Log.Info(msg);
        }

        public void AddEventDebug(string msg, string source)
        {
            Log.Debug(source + ": " + msg);
        }

        public void CategoryOpen(string name)
        {
            Log.Info("[" + name + "]");
        }

        /// <summary>
        /// Without a name the line reads "[/]".
        /// </summary>
        public void CategoryClose(string name = null)
        {
            Log.Info("[/" + name + "]");
        }

        public void OpenAdmin()
        {
            Log.Info("Öppnar Visma Administration");
        }

        public void CloseAdmin()
        {
            Log.Info("Stänger Visma Administration");
        }

        /// <summary>
        /// Both counters live on the single Instance, so only one progress run is tracked at a
        /// time.
        /// </summary>
        int progressMax;
        int progressPos;

        public void ProgressEventBegin(string text, int max)
        {
            progressMax = max;
            progressPos = 0;
            Log.Debug(text + " (" + max + ")");
        }

        public void ProgressEventBegin(int max)
        {
            ProgressEventBegin(string.Empty, max);
        }

        public void ProgressEventStep(int step = 1)
        {
            // The steps are not checked against the maximum, so the position can pass it.
            progressPos += step;
        }

        public void ProgressEventStop()
        {
            // For example, a maximum of 10 and three steps of 1 write "Klar 3/10".
            Log.Debug("Klar " + progressPos + "/" + progressMax);
        }

        public void ProgressStatusEvent(string text)
        {
            Log.Debug(text);
        }
    }
}
