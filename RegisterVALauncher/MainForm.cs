/*
 * Builds the program's MDI main window: a menu with settings, module and help entries, a
 * notification-area icon, and the registration of three modules with ApplicationController, whose
 * available modules fill the Moduler menu. Instance hands out one shared window and creates a new
 * one once the old one is disposed. Start runs once, either from OnLoad or from SetVisibleCore
 * when the window starts hidden, passes the command line to each module and closes the program
 * afterwards if /shutdown was given. Module settings are loaded at the end of the constructor and
 * saved when the form closes, and module windows are hidden rather than closed so they can be
 * reopened.
 */
using BELNOLIOCommonClasses.Helpers;
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon.Controllers;
using RegisterVACommon.Interfaces;
using RegisterVALauncher.Interfaces;
using RegisterVALauncher.Models;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RegisterVALauncher
{
    /// <summary>
    /// The program's main window. The modules' windows are shown as MDI windows in it.
    /// </summary>
    public class MainForm : Form
    {
        static MainForm instance;

        public static MainForm Instance
        {
            get
            {
                // A disposed form cannot be shown again, so the next access after the main window
                // has been closed gets a new one.
                if (instance == null || instance.IsDisposed)
                {
                    instance = new MainForm();
                }
                return instance;
            }
        }

        public NotifyIcon TrayIcon { get; private set; }

        MenuStrip menu;
        ToolStripMenuItem modulesMenu;

        public MainForm()
        {
            Text = "ExcelConnect";
            Size = new Size(1024, 768);
            IsMdiContainer = true;

            menu = new MenuStrip();
            var fileMenu = new ToolStripMenuItem("Arkiv");
            fileMenu.DropDownItems.Add("Avsluta", null, (s, e) => Close());
            // Insert at index 0 puts Inställningar above Avsluta, which was added first.
            fileMenu.DropDownItems.Insert(0, new ToolStripMenuItem("Inställningar", null, (s, e) => OpenSettings()));
            modulesMenu = new ToolStripMenuItem("Moduler");
            var helpMenu = new ToolStripMenuItem("Hjälp");
            helpMenu.DropDownItems.Add("Felsökning", null, (s, e) => RunDiagnostics());
            helpMenu.DropDownItems.Add("Manual", null, (s, e) =>
            {
                try
                {
                    ApplicationController.DownloadAndOpenManual();
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte öppna manualen", ex);
                    MessageBox.Show(this, "Kunde inte öppna manualen: " + ex.Message, "Manual");
                }
            });
            // The async lambda runs as an async void handler, so the exception is caught inside
            // it; an exception that left the lambda would be rethrown on the UI thread with
            // nothing to catch it.
            helpMenu.DropDownItems.Add("Skicka loggar", null, async (s, e) =>
            {
                try
                {
                    await new Services.LogUploadServices().Handle();
                    MessageBox.Show(this, "Loggarna har skickats.", "Skicka loggar");
                }
                catch (Exception ex)
                {
                    LogController.Instance.ItemError("Kunde inte skicka loggarna", ex);
                    MessageBox.Show(this, "Kunde inte skicka loggarna: " + ex.Message, "Skicka loggar");
                }
            });
            menu.Items.AddRange(new ToolStripItem[] { fileMenu, modulesMenu, helpMenu });
            MainMenuStrip = menu;
            Controls.Add(menu);

            // SetVisibleCore reads TrayIcon.Visible, so the icon has to exist before the form is
            // first shown, which is why it is created here in the constructor.
            TrayIcon = new NotifyIcon { Icon = SystemIcons.Application, Text = Text, Visible = true };
            // Double-clicking the icon brings back a window that was started hidden in the
            // notification area.
            TrayIcon.DoubleClick += (s, e) => { Visible = true; ShowInTaskbar = true; WindowState = FormWindowState.Normal; Activate(); };

            ApplicationController.Instance.AddModule(RegisterVADataRenamer.Modules.DataRenamer.ModuleInfo.Instance);
            ApplicationController.Instance.AddModule(RegisterVASQLPad.Modules.SQLPad.ModuleInfo.Instance);

            ApplicationController.Instance.AddModule(RegisterVAExcelPad.Modules.ModuleInfo.Instance);

            // Each lambda captures its own module, because a foreach variable is a new variable on
            // every pass.
            foreach (IModuleInfo module in ApplicationController.Instance.AvailibleModules)
            {
                modulesMenu.DropDownItems.Add(module.Title, null, (s, e) => OpenModule(module));
            }

            // This call comes after the AddModule calls, so the registered modules are in the list
            // when their settings are read.
            ApplicationController.Instance.LoadModuleSettings();
        }

        public void OpenSettings()
        {
            using (var dialog = new SettingsDialog())
            {
                dialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Runs the diagnostics' checks and shows the message of the first one that does not pass,
        /// with the link to the help.
        /// </summary>
        public void RunDiagnostics()
        {
            // Checks run in array order, and the first failing one ends the method; with one check
            // in the array, that check alone decides the result.
            foreach (IDiagnosticCheck check in new IDiagnosticCheck[] { new AdkConnectionCheck() })
            {
                var result = check.Execute();
                if (!result.PassedValidation)
                {
                    MessageBox.Show(this, result.CustomMessage, "Felsökning");
                    if (result.HelpResourceUrl != null)
                    {
                        try
                        {
                            ShellHelper.ShellExec(result.HelpResourceUrl);
                        }
                        catch (Exception ex)
                        {
                            LogController.Instance.ItemError("Kunde inte öppna hjälpen", ex);
                            MessageBox.Show(this, "Kunde inte öppna hjälpen: " + ex.Message, "Felsökning");
                        }
                    }
                    return;
                }
            }
            // Reached only when every check has passed.
            MessageBox.Show(this, "Anslutningen till Visma Administration fungerar.", "Felsökning");
        }

        public void OpenModule(IModuleInfo module)
        {
            Form gui = module.GUI;
            // ExcelPad's entry "Inställningar" in the routine list opens the settings.
            if (gui is RegisterVAExcelPad.MainGUI excelPad)
            {
                // Removing before adding keeps one subscription however often the module is
                // opened; without it, each opening would add another handler and one click would
                // open the settings dialog several times.
                excelPad.OpenSettings -= ExcelPad_OpenSettings;
                excelPad.OpenSettings += ExcelPad_OpenSettings;
            }
            // A null MdiParent marks the first opening of this form, so the FormClosing handler
            // below is attached only once.
            if (gui.MdiParent == null)
            {
                gui.MdiParent = this;
                // The modules' windows are created once: a closed one is hidden, so that it can be opened again.
                gui.FormClosing += (s, e) =>
                {
                    // Only a close by the user is cancelled; closes caused by the main window or
                    // the application ending go through, so the program can still exit.
                    if (e.CloseReason == CloseReason.UserClosing)
                    {
                        e.Cancel = true;
                        gui.Hide();
                    }
                };
            }
            gui.Show();
            gui.Activate();
        }

        void ExcelPad_OpenSettings(object sender, EventArgs e)
        {
            OpenSettings();
        }

        bool started;

        /// <summary>
        /// With /nogui and the icon in the notification area, Program.Main has hidden the window and
        /// removed it from the taskbar: it then stays hidden when the program starts.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            // True only on the first show of a window without a handle that is minimized and out
            // of the taskbar. CreateHandle gives the window a handle for the BeginInvoke in Start,
            // and Start is called here because OnLoad does not run while the window stays hidden.
            if (value && !IsHandleCreated && TrayIcon.Visible && !ShowInTaskbar && WindowState == FormWindowState.Minimized)
            {
                CreateHandle();
                Start();
                value = false;
            }
            base.SetVisibleCore(value);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The started flag makes this a no-op when SetVisibleCore has already run Start.
            Start();
        }

        void Start()
        {
            if (started)
            {
                return;
            }
            started = true;

            // Skip(1) drops the first entry of GetCommandLineArgs, which is the program's own
            // path.
            var args = Environment.GetCommandLineArgs().Skip(1).ToArray();
            // ExcelPad: the Visma settings (price decimals, house-work deduction, web shop) that its routines read.
            RegisterVAExcelPad.Controllers.ApplicationController.Init();

            // Each module gets its own CommandLineParams built over the same argument array.
            foreach (IModuleInfo module in ApplicationController.Instance.AvailibleModules)
            {
                module.HandleCommandLineParams(new CommandLineParams(args));
            }

            // With /shutdown the program exits once the modules have handled the command line.
            if (args.Contains("/shutdown"))
            {
                // BeginInvoke puts Close in the message queue, so the window is not closed while
                // it is still being loaded or shown.
                BeginInvoke(new Action(Close));
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            try
            {
                // A failure is only logged, so it cannot stop the program from closing.
                ApplicationController.Instance.SaveModuleSettings();
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte spara modulernas inställningar", ex);
            }
            // Hiding the icon removes it from the notification area at once; otherwise it would
            // stay there after the program has exited.
            TrayIcon.Visible = false;
            base.OnFormClosed(e);
        }
    }
}
