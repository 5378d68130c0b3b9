using BELNOLIOCommonClasses.Helpers;
using RegisterVACommon.E;
using RegisterVAExcelPad.Models.Results;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RegisterVAExcelPad.Dialogs
{
    /// <summary>
    /// Asks what the import is to do with the records in the list. Action is the choice; if the window
    /// is closed without a choice, the import is cancelled.
    /// </summary>
    public class SelectActionForm : Form
    {
        public ExcelPadAddUpdateAction Action { get; private set; } = ExcelPadAddUpdateAction.CANCEL;

        protected SelectActionForm(string question, ExistsVismaModelItem[] items, ExcelPadRegistrys registry, params ExcelPadAddUpdateAction[] actions)
        {
            Text = EnumHelper.GetDescription(registry);
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(560, 400);
            var list = new ListBox { Dock = DockStyle.Fill };
            list.Items.AddRange(items.Select(x => (object)x.Message).ToArray());
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            foreach (var action in actions.Reverse())
            {
                var button = new Button { Text = EnumHelper.GetDescription(action), AutoSize = true, DialogResult = DialogResult.OK };
                button.Click += (s, e) => Action = action;
                buttons.Controls.Add(button);
            }
            Controls.Add(list);
            Controls.Add(buttons);
            Controls.Add(new Label { Text = question, Dock = DockStyle.Top, Height = 30 });
        }
    }

    /// <summary>Records in the file that already exist in Visma.</summary>
    public class SelectExistsActionForm : SelectActionForm
    {
        public SelectExistsActionForm(ExistsVismaModelItem[] items, ExcelPadRegistrys registry)
            : base("Följande finns redan i Visma. Vad ska göras med dem?", items, registry,
                  ExcelPadAddUpdateAction.UPDATE, ExcelPadAddUpdateAction.DONOTHING, ExcelPadAddUpdateAction.CANCEL)
        {
        }
    }

    /// <summary>Records in the file that are missing in Visma.</summary>
    public class SelectNotExistsActionForm : SelectActionForm
    {
        public SelectNotExistsActionForm(ExistsVismaModelItem[] items, ExcelPadRegistrys registry)
            : base("Följande saknas i Visma. Vad ska göras med dem?", items, registry,
                  ExcelPadAddUpdateAction.ADD, ExcelPadAddUpdateAction.DONOTHING, ExcelPadAddUpdateAction.CANCEL)
        {
        }
    }
}
