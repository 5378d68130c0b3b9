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
    /// Programmets huvudfönster. Modulernas fönster visas som MDI-fönster i det.
    /// </summary>
    public class MainForm : Form
    {
        static MainForm instance;

        public static MainForm Instance
        {
            get
            {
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

            TrayIcon = new NotifyIcon { Icon = SystemIcons.Application, Text = Text, Visible = true };
            TrayIcon.DoubleClick += (s, e) => { Visible = true; ShowInTaskbar = true; WindowState = FormWindowState.Normal; Activate(); };

            ApplicationController.Instance.AddModule(RegisterVADataRenamer.Modules.DataRenamer.ModuleInfo.Instance);
            ApplicationController.Instance.AddModule(RegisterVASQLPad.Modules.SQLPad.ModuleInfo.Instance);

            ApplicationController.Instance.AddModule(RegisterVAExcelPad.Modules.ModuleInfo.Instance);

            foreach (IModuleInfo module in ApplicationController.Instance.AvailibleModules)
            {
                modulesMenu.DropDownItems.Add(module.Title, null, (s, e) => OpenModule(module));
            }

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
        /// Kör felsökningens kontroller och visar meddelandet från den första som inte går igenom,
        /// med länken till hjälpen.
        /// </summary>
        public void RunDiagnostics()
        {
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
            MessageBox.Show(this, "Anslutningen till Visma Administration fungerar.", "Felsökning");
        }

        public void OpenModule(IModuleInfo module)
        {
            Form gui = module.GUI;
            // ExcelPads val "Inställningar" i rutinlistan öppnar inställningarna.
            if (gui is RegisterVAExcelPad.MainGUI excelPad)
            {
                excelPad.OpenSettings -= ExcelPad_OpenSettings;
                excelPad.OpenSettings += ExcelPad_OpenSettings;
            }
            if (gui.MdiParent == null)
            {
                gui.MdiParent = this;
                // Modulernas fönster skapas en gång: stängs det döljs det, så att det kan öppnas igen.
                gui.FormClosing += (s, e) =>
                {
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
        /// Med /nogui och ikonen i meddelandefältet har Program.Main dolt fönstret och tagit bort
        /// det från aktivitetsfältet: då förblir det dolt när programmet startar.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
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
            Start();
        }

        void Start()
        {
            if (started)
            {
                return;
            }
            started = true;

            var args = Environment.GetCommandLineArgs().Skip(1).ToArray();
            // ExcelPad: Visma-inställningarna (prisdecimaler, husavdrag, webbshop) som dess jobb läser.
            RegisterVAExcelPad.Controllers.ApplicationController.Init();

            foreach (IModuleInfo module in ApplicationController.Instance.AvailibleModules)
            {
                module.HandleCommandLineParams(new CommandLineParams(args));
            }

            // Med /shutdown avslutas programmet när modulerna har tagit hand om kommandoraden.
            if (args.Contains("/shutdown"))
            {
                BeginInvoke(new Action(Close));
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            try
            {
                ApplicationController.Instance.SaveModuleSettings();
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte spara modulernas inställningar", ex);
            }
            TrayIcon.Visible = false;
            base.OnFormClosed(e);
        }
    }
}
