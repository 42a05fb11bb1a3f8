/*
 * Resolves plug-in assemblies from a Tools folder beside the test binaries. It then creates an
 * instance of the one attributed plug-in type that is assignable to the requested interface.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BrinoTra.Plugin.Attributes;
using BrinoTra.Plugin.Interfaces;

namespace BrinoTra.Tests
{
    /// <summary>Test helper: loads a plug-in from the plug-in folder the way the host's plug-in provider does.</summary>
    public static class PluginLoader
    {
        public static string PluginDirectory
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tools"); }
        }

        public static T Load<T>(string assemblyFile) where T : class, IPluginBase
        {
            Assembly assembly = Assembly.LoadFile(Path.Combine(PluginDirectory, assemblyFile));
            // Single throws when no type or more than one type matches. Passing inherit false
            // means the attribute must be declared on the class itself.
            Type type = assembly.GetTypes().Single(t => t.IsDefined(typeof(MELRIREXToolPlugInAttribute), false) && typeof(T).IsAssignableFrom(t));
            return (T)Activator.CreateInstance(type);
        }
    }
}
