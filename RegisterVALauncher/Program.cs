/*
 * Starts the Windows Forms application by setting up assembly lookup, encryption and logging, then
 * takes one of two paths. With /setup it runs setup and exits. Otherwise it loads settings,
 * records environment details, prepares the single main form, loads plugins and runs the message
 * loop on that form. The /nogui switch starts the form minimized, and hides it fully when the tray
 * icon is visible.
 */
using BELNOLIO.Adk;
using BELNOLIO.Settings;
using BELNOLIOCommonClasses.Helpers;
using BELNOLIOCommonClasses.Logging;
using BELNOLIOCommonClasses.Utils;
using RegisterVACommon;
using RegisterVACommon.Controllers;
using RegisterVACommon.Helpers;
using RegisterVAExcelPad.Models;
using RegisterVAPluginLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace RegisterVALauncher
{
    public class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, because Windows Forms throws if it is called
            // afterwards.
            Application.SetCompatibleTextRenderingDefault(false);

            // The second path is null when Globals.Instance.Settings is null, because of the ?.
            // operator.
            AssemblyLocator.Init(
                Globals.GetHardWiredSetting("AdkDll", true),
                ((CommonBelnolioSettings)Globals.Instance.Settings)?.ProgramPath,
                AdkRegInfo.GetProgramPath());

            Encryption.Init("ENCRYPTION_KEY_PLACEHOLDER");

            // Logging is initialised before the /setup check so that setup can write its log
            // entry.
            LogController.Init();

            if (Environment.GetCommandLineArgs().Contains("/setup"))
            {
                try
                {
                    LogController.Instance.ItemInfo("Setup running");
                    SetupController.Setup();
                }
                catch (Exception)
                {
                }

                return;
            }

            LogController.Log.Debug("Start");

            // Settings are loaded only on the normal path, and they must load before the profile
            // folder is read on the next lines.
            Globals.Instance.Load();

            AppFilesHelper.SetWorkFolder(Globals.GetProfileFolder());
            EnvInfo.Add("App Exe File Folder", AppFilesHelper.GetExecutingFolder());
            EnvInfo.Add("App Exe File Name", Assembly.GetEntryAssembly().GetName().Name);

            MainForm main = MainForm.Instance;
            main.Load += MainForm_Load;

            // With /nogui and no visible tray icon, the form stays in the taskbar minimized,
            // unless /shutdown is also given. In that case only the minimized state is set.
            if (Environment.GetCommandLineArgs().Contains("/nogui"))
            {
                main.WindowState = FormWindowState.Minimized;

                if (main.TrayIcon.Visible)
                {
                    main.Visible = false;
                    main.ShowInTaskbar = false;
                }
                else if (!Environment.GetCommandLineArgs().Contains("/shutdown"))
                {
                    main.ShowInTaskbar = true;
                    main.WindowState = FormWindowState.Minimized;
                    main.Visible = true;
                }
            }

            // Plugins are loaded before Application.Run, so they are present when the form's Load
            // event fires.
            PluginContainer.Load();

            if (PluginContainer.Instance.Plugins != null)
            {
                foreach (IPlugin p in PluginContainer.Instance.Plugins)
                {
                }
            }

            // Blocks until the main form closes.
            Application.Run(main);
        }

        private static Dictionary<string, Assembly> items = new Dictionary<string, Assembly>();

        public static void MainForm_Load(object sender, EventArgs e)
        {
        }

        static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            if (items.ContainsKey(args.LoadedAssembly.FullName))
            {
                return;
            }

            items.Add(args.LoadedAssembly.FullName, args.LoadedAssembly);
        }
    }
}
