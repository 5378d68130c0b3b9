/*
 * Builds a tabbed dialog over the shared settings: a Visma page bound to
 * Globals.Instance.Settings, the ExcelConnect routines page, and one tab per module that has a
 * settings control. Edits go straight into the live settings objects. OK validates the ExcelPad
 * page, then saves the global settings, both export mapping files and the module settings, and
 * sets DialogResult to OK only after all of them succeed. Any other close reloads Globals.Instance
 * from its saved state.
 */
using BELNOLIOCommonClasses.Logging;
using RegisterVACommon;
using RegisterVACommon.Controllers;
using RegisterVACommon.Interfaces;
using RegisterVALauncher.UserControls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RegisterVALauncher
{
    /// <summary>
    /// Settings: the Visma page and the modules' pages. Changes are written straight into the
    /// settings; OK saves them, Avbryt reads the saved ones back in.
    /// </summary>
    public class SettingsDialog : Form
    {
        public SettingsDialog()
        {
            Text = "Inställningar";
            Size = new Size(900, 700);
            StartPosition = FormStartPosition.CenterParent;

            Tabs = new TabControl { Dock = DockStyle.Fill };
            VismaSettings = new VismaSettingsControl { Dock = DockStyle.Fill };
            // Binding to the live settings object applies edits at once, which is why a cancelled
            // dialog has to reload them in OnFormClosed.
            VismaSettings.bindingsource.DataSource = Globals.Instance.Settings;
            AddPage("Visma", VismaSettings);
            ExcelPad = new ExcelPadSettings();
            AddPage("ExcelConnect-rutiner", ExcelPad);
            foreach (IModuleInfo module in ApplicationController.Instance.AvailibleModules)
            {
                AddPage(module.Title, module.SettingsGUI);
            }

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Avbryt", DialogResult = DialogResult.Cancel };
            // OK has no DialogResult of its own, so a click does not close the dialog before
            // Ok_Click has validated and saved.
            var ok = new Button { Text = "OK" };
            ok.Click += Ok_Click;
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            AcceptButton = ok;
            CancelButton = cancel;

            // A control added later docks first, so the button bar takes the bottom edge and the
            // tabs fill the rest.
            Controls.Add(Tabs);
            Controls.Add(buttons);
        }

        public TabControl Tabs { get; private set; }

        public VismaSettingsControl VismaSettings { get; private set; }

        public ExcelPadSettings ExcelPad { get; private set; }

        void AddPage(string title, Control page)
        {
            // A module whose SettingsGUI is null gets no tab.
            if (page == null)
            {
                return;
            }
            page.Dock = DockStyle.Fill;
            var tab = new TabPage(title);
            tab.Controls.Add(page);
            Tabs.TabPages.Add(tab);
        }

        void Ok_Click(object sender, EventArgs e)
        {
            try
            {
                // Errors in the export mappings or the price lists are shown on the ExcelConnect page and
                // the dialog stays open.
                if (!ExcelPad.ValidateSettings())
                {
                    // ExcelPad's parent is the TabPage that AddPage created for it, so this cast
                    // holds.
                    Tabs.SelectedTab = (TabPage)ExcelPad.Parent;
                    return;
                }
                Globals.Instance.Save();
                ApplicationController.SaveMappings(Globals.Instance.ExportArticlesMappings, Globals.GetExportMappingsFile(nameof(Globals.ExportArticlesMappings)));
                ApplicationController.SaveMappings(Globals.Instance.ExportPricelistsMappings, Globals.GetExportMappingsFile(nameof(Globals.ExportPricelistsMappings)));
                ApplicationController.Instance.SaveModuleSettings();
                // Setting DialogResult closes the modal dialog. If any save above throws, this
                // line is skipped and the dialog stays open with the error shown.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Kunde inte spara inställningarna", ex);
                MessageBox.Show(this, "Kunde inte spara inställningarna: " + ex.Message);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Avbryt, Esc and the window's close box all leave DialogResult other than OK, so
            // edits already written into Globals are discarded by reading them back.
            if (DialogResult != DialogResult.OK)
            {
                Globals.Instance.Load();
            }
            base.OnFormClosed(e);
        }
    }
}
