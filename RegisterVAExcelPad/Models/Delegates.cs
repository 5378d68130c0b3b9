using System;

namespace RegisterVAExcelPad.Models
{
    /// <summary>
    /// after plugins are loaded.
    /// </summary>
    public delegate void PluginsLoaded(object sender, EventArgs args);
  
}
