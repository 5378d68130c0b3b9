namespace RegisterVAPluginLib
{
    /// <summary>
    /// En insticksmodul som laddas med MEF från mappen Plugins.
    /// </summary>
    public interface IPlugin
    {
    }
}
