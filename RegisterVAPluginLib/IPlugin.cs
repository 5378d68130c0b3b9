using System.Collections.Generic;
using System.Windows.Forms;

namespace RegisterVAPluginLib
{
    /// <summary>
    /// A plugin, loaded with MEF from the folder Plugins.
    /// </summary>
    public interface IPlugin
    {
        string Title { get; }

        /// <summary>The routine the plugin belongs to, a value of E.Modules.</summary>
        int Module { get; }

        string SettingsFilename { get; }

        void LoadSettings(string path);

        void SaveSettings(string path);

        void Init(object settings);

        /// <summary>The plugin's control (a UserControl) with the button that starts the routine.</summary>
        IPluginControl GetUserControl();
    }

    public interface IPluginControl
    {
        IButtonControl AcceptButton { get; }

        object DataSource { get; }

        /// <summary>The file chosen in the control, empty if none is chosen.</summary>
        string SelectedFile { get; }
    }

    /// <summary>
    /// Converts between the plugin's file format and ExcelPad's workbook.
    /// </summary>
    public interface ITransformer
    {
        void ConvertFile(string source, string destination, string[] args);

        IEnumerable<TransformError> GetErrors();

        /// <summary>The sheet of the workbook that the conversion writes.</summary>
        string DestinationSheet { get; }
    }

    public class TransformError
    {
        public string Key { get; set; }

        public string Message { get; set; }
    }
}
