using System.Collections.Generic;
using System.Windows.Forms;

namespace RegisterVAPluginLib
{
    /// <summary>
    /// En insticksmodul som laddas med MEF från mappen Plugins.
    /// </summary>
    public interface IPlugin
    {
        string Title { get; }

        /// <summary>Rutinen modulen hör till, värdet av E.Modules.</summary>
        int Module { get; }

        string SettingsFilename { get; }

        void LoadSettings(string path);

        void SaveSettings(string path);

        void Init(object settings);

        /// <summary>Modulens kontroll (en UserControl) med knappen som startar rutinen.</summary>
        IPluginControl GetUserControl();
    }

    public interface IPluginControl
    {
        IButtonControl AcceptButton { get; }

        object DataSource { get; }

        /// <summary>Filen som valts i kontrollen, tom om ingen är vald.</summary>
        string SelectedFile { get; }
    }

    /// <summary>
    /// Omvandlar mellan insticksmodulens filformat och ExcelPads arbetsbok.
    /// </summary>
    public interface ITransformer
    {
        void ConvertFile(string source, string destination, string[] args);

        IEnumerable<TransformError> GetErrors();

        /// <summary>Bladet i arbetsboken som omvandlingen skriver.</summary>
        string DestinationSheet { get; }
    }

    public class TransformError
    {
        public string Key { get; set; }

        public string Message { get; set; }
    }
}
