/*
 * Finds IPlugin implementations in the plugins folder with MEF and exposes them through one static
 * instance. Load creates that instance and composes it, which fills Plugins through the ImportMany
 * import. Reload recomposes the same instance and then raises OnPluginsLoaded, so Load must run
 * first. A missing folder is logged and leaves Plugins unset, while a ReflectionTypeLoadException
 * during composition sets Plugins to an empty array.
 */
using BELNOLIOCommonClasses.Logging;
using RegisterVAPluginLib;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;

namespace RegisterVAExcelPad.Models
{
    public class PluginContainer
    {
        private static PluginContainer cnt;
        private static DirectoryCatalog catalog;

        /// <summary>
        /// Each call replaces the instance, so handlers attached to an earlier instance are no
        /// longer raised by Reload; Load itself raises no event.
        /// </summary>
        public static void Load()
        {
            cnt = new PluginContainer();

            try
            {
                if (!Directory.Exists(Defs.PlUGINS_FOLDER))
                {
                    LogController.Instance.ItemError("No plugins folder " + Path.GetFullPath(Defs.PlUGINS_FOLDER) + " ");
                    return;
                }

                catalog = new DirectoryCatalog(Defs.PlUGINS_FOLDER);

                // The container is disposed right after composition; only the imported Plugins
                // values are kept on the instance.
                using (var container = new CompositionContainer(catalog))
                {
                    try
                    {
                        container.ComposeParts(cnt);
                    }
                    catch (System.Reflection.ReflectionTypeLoadException typeLoadException)
                    {
                        LogController.Instance.ItemError("Misslyckades att ladda in plugin: " + typeLoadException.Message);
                        LogController.Log.Error("PLUGIN LOADING ERROR", typeLoadException);
                        // With an empty array, callers can enumerate Plugins after a type-load
                        // failure without a null check.
                        cnt.Plugins = new IPlugin[] { };
                    }
                }
            }
            catch (DirectoryNotFoundException e)
            {
                LogController.Instance.ItemError("Unable to locate plugins folder", e);
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Failed to load plugins", e);
            }
        }

        public static void Reload()
        {
            try
            {
                if (!Directory.Exists(Defs.PlUGINS_FOLDER))
                {
                    LogController.Instance.ItemError("No plugins folder " + Path.GetFullPath(Defs.PlUGINS_FOLDER) + " ");
                    return;
                }
                catalog = new DirectoryCatalog(Defs.PlUGINS_FOLDER);

                using (var container = new CompositionContainer(catalog))
                {
                    try
                    {
                        container.ComposeParts(cnt);
                    }
                    catch (System.Reflection.ReflectionTypeLoadException typeLoadException)
                    {
                        LogController.Instance.ItemError("Misslyckades att ladda in plugin: " + typeLoadException.Message);
                        LogController.Log.Error("PLUGIN LOADING ERROR", typeLoadException);
                        cnt.Plugins = new IPlugin[] { };
                    }
                }

                // This is also raised after a type-load failure, and subscribers then see an empty
                // Plugins; any other exception skips it and is logged below.
                if (cnt?.OnPluginsLoaded != null)
                    cnt.OnPluginsLoaded(cnt, new EventArgs());
            }
            catch (Exception e)
            {
                LogController.Instance.ItemError("Misslyckades med att ladda om plugins", e);
            }
        }

        public static PluginContainer Instance
        {
            get { return cnt; }
        }

        public event PluginsLoaded OnPluginsLoaded;

        /// <summary>
        /// This property will be filled when we call container.ComposeParts()
        /// </summary>
        [ImportMany]
        public System.Collections.Generic.IEnumerable<IPlugin> Plugins { get; set; }
    }
}
