using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BrinoTra.Plugin.Attributes;
using BrinoTra.Plugin.Interfaces;
using BrinoTra.Types.ChallengeResponse;

namespace BrinoTra.Types
{
    /// <summary>
    /// Usage:
    /// MELRIREXPlugInProvider.Tools[0].BuildDisplay(report, form.pnlResults);
    /// </summary>
    public static class MELRIREXPluginProvider
    {
        /// <summary>
        /// Tools that pass the licence check. Reload clears and refills both lists.
        /// </summary>
        private static readonly List<MELRIREXPluginBase> m_tools = new List<MELRIREXPluginBase>();
        private static readonly List<MELRIREXPluginBase> unlicensed = new List<MELRIREXPluginBase>();
        /// <summary>
        /// Public and mutable; a change takes effect on the next Reload.
        /// </summary>
        public static List<string> RequiresLicense = new List<string>(new[] { "PV", "Thermal" });

        public static List<MELRIREXPluginBase> Tools
        {
            get
            {
                // An empty list reloads on every access, so when no plugins are found the
                // directory is rescanned each time.
                if (m_tools.Count == 0)
                {
                    Reload();
                }
                return m_tools;
            }
        }

        /// <summary>
        /// Iterates through each left navigation tool in the 
        /// PlugInProvider.Tools collection and calls the given action 
        /// with that item.
        /// </summary>
        /// <param name="action"></param>
        public static void ForEachPlugin(GeneralHelpers.DoForEachDelegate<MELRIREXPlugin> action)
        {
            GeneralHelpers.DoForEach<MELRIREXPlugin, MELRIREXPluginBase>(Tools, action);
        }

        public static void ForEachLocationPlugin(GeneralHelpers.DoForEachDelegate<MELRIREXLocationPlugin> action)
        {
            GeneralHelpers.DoForEach<MELRIREXLocationPlugin, MELRIREXPluginBase>(Tools, action);
        }

        public static List<MELRIREXPluginBase> UnlicensedPlugins
        {
            get
            {
                // Returns null rather than an empty list, so callers must check for null.
                if (unlicensed.Count == 0)
                {
                    return null;
                }
                return unlicensed;
            }
        }

        public static void Reload()
        {
            // Both lists are cleared first so no stale entries survive. A missing plugin directory
            // leaves them both empty.
            m_tools.Clear();
            unlicensed.Clear();
            List<Assembly> assemblies = LoadPlugInAssemblies();
            if (assemblies == null) return;

            List<IPluginBase> plugins = GetPlugIns(assemblies);

            foreach (var plugin in plugins)
            {
                var wrapper = CreatePluginWrapper(plugin);
                var pluginName = wrapper.GetPluginName;
                if (isLicensed(pluginName))
                    m_tools.Add(wrapper);
                else
                    unlicensed.Add(wrapper);
            }
        }

        private static MELRIREXPluginBase CreatePluginWrapper(IPluginBase plugin)
        {
            // IPlugin is checked first, so a type implementing both interfaces is wrapped as a
            // MELRIREXPlugin.
            var asIPlugin = plugin as IPlugin;
            if (asIPlugin != null) return new MELRIREXPlugin(asIPlugin);
            var asILocationPlugin = plugin as ILocationPlugin;
            if (asILocationPlugin != null) return new MELRIREXLocationPlugin(asILocationPlugin);
            Logger.LogError("Plugin {0} implements neither ILocationPlugin nor IPlugin.  Ignoring", plugin.GetPluginName);
            return null;
        }

        /// <summary>
        /// If the ValidatedPluginList has a length, then there is a valid challenge order
        /// and those plugins in the list are those that have licenses.  If it doesn't
        /// have a length, there needs to be an order made before the plugins can be
        /// used.  In the interm, plugin names listed in the static list RequiresLicense
        /// that are found in the Tools list are those that are not licensed and should not be
        /// used at this time.
        /// </summary>
        /// <param name="pluginName"></param>
        /// <returns></returns>
        private static bool isLicensed(string pluginName)
        {
            var pluginList = ValidatedPluginList.PluginList;
            // Without a validated install every plugin counts as licensed, and the checks below
            // are skipped.
            if (!ValidInstallBase.CachedValidInstall) return true;
            foreach (var plugin in pluginList)
            {
                // Case-insensitive prefix match. Example: plugin "PV" matches a validated entry
                // "pv_x64".
                if (plugin.StartsWith(pluginName, StringComparison.OrdinalIgnoreCase)) // cheap way to test for 32 or 64 bit version
                {
                    return true;
                }
                else if (pluginName.Contains("CSI"))  // b.c. in case someone has pirated a copy of CSI, user should have the option not to use it
                {
                    return UserConfiguration.GetSingleton().EnableCSI;
                }
            }
            // Also reached with an empty validated list; then only the names in RequiresLicense
            // are held back.
            if (RequiresLicense.Contains(pluginName)) return false;
            return true;
        }

        /// <summary>
        /// Takes the path for .DLLs containing plug-ins and loads the
        /// list of types into a ArrayList
        /// </summary>
        /// <returns></returns>
        private static List<Assembly> LoadPlugInAssemblies()
        {
            #region Find files

            var dir = new DirectoryInfo(GeneralHelpers.GetPluginDirectory());
            if (!Directory.Exists(dir.FullName)) return null;
            var plugInFiles = dir.GetFiles("*.dll");

            #endregion

            List<Assembly> assemblies = new List<Assembly>();

            #region Load assemblies

            foreach (FileInfo f in plugInFiles)
            {
                try
                {
                    // A DLL that fails to load is logged and skipped, so one bad file doesn't stop
                    // the rest.
                    Assembly asm = Assembly.LoadFile(f.FullName);
                    assemblies.Add(asm);
                }
                catch (Exception ex)
                {
                    Logger.LogException("[MELRIREXPluginProvider::LoadPluginAssemblies]", ex);
                }
            }

            #endregion

            return assemblies;
        }

        /// <summary>
        /// Uses a reflection object to determine the array of types used
        /// in the loaded assemblies.  The array is then searched for
        /// plug-in classes.
        /// </summary>
        /// <param name="assemblies"></param>
        /// <returns></returns>
        private static List<IPluginBase> GetPlugIns(List<Assembly> assemblies)
        {
            List<Type> allTypes = new List<Type>();

            #region Load all types from assemblies

            foreach (Assembly assembly in assemblies)
            {
                try
                {
                    allTypes.AddRange(assembly.GetTypes());
                }
                catch (ReflectionTypeLoadException e)
                {
                    // Only the first loader exception is logged, and none of this assembly's types
                    // are kept.
                    var message = e.LoaderExceptions[0].Message;
                    Logger.LogError(message);
                }
            }

            #endregion

            #region Trim out non-useful assemblies

            List<Type> plugInTypes = allTypes.FindAll(t =>
                                                          {
                                                              var interfaces = new List<Type>(t.GetInterfaces());
                                                              object[] attributes = null;
                                                              try
                                                              {
                                                                  attributes =
                                                                      t.GetCustomAttributes(
                                                                          typeof (MELRIREXToolPlugInAttribute), true);
                                                              }
                                                              catch (FileNotFoundException)
                                                              {
                                                                  // happens when a dependent dll is not present. Just ignore it. (uses .NET 3.5's Managemant.dll as an example)
                                                              }
                                                              // GetInterfaces includes inherited interfaces, so a
                                                              // base class can supply IPlugin or ILocationPlugin.
                                                              // The tool attribute is still required.
                                                              return
                                                                  (attributes != null && attributes.Length > 0
                                                                   && (interfaces.Contains(typeof (IPlugin))
                                                                       || interfaces.Contains(typeof (ILocationPlugin))));
                                                          });

            #endregion

            #region Create instances of all plugin types

            // Each plugin type needs a public parameterless constructor. Activator throws
            // otherwise, and nothing here catches it.
            return plugInTypes.ConvertAll(t => Activator.CreateInstance(t) as IPluginBase);

            #endregion
        }
    }
}
