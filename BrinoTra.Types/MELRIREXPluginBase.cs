using System;
using System.Globalization;
using BrinoTra.Plugin.Interfaces;

namespace BrinoTra.Types
{
    /// <summary>
    /// Base class plugin for safely wrapping a plugin
    /// with exception handling.  Plugins extend from this
    /// so plugin specific development can be handled directly
    /// </summary>
    public class MELRIREXPluginBase : IPluginBase
    {
        /// <summary>
        /// Every call is forwarded to this wrapped plugin.
        /// </summary>
        private readonly IPluginBase m_tool;

        public MELRIREXPluginBase(IPluginBase tool)
        {
            m_tool = tool;
        }

        public IPluginBase BasePlugin => m_tool;

        public delegate void ProtectedExecuteDelegate();

        /// <summary>
        /// Exception-protecting wrapper (client can use it via subclassed derivations even easier)
        /// </summary>
        public void ProtectedExecute(string methodName, ProtectedExecuteDelegate action)
        {
            try
            {
                action();
            }
            catch (Exception anyException)
            {
                // The exception is swallowed after logging, so callers cannot tell a failure from
                // a success.
                DoDebugAndLogging(
                    string.Format(CultureInfo.InvariantCulture,
                                  "MELRIREXPlugin::{0}] Exception encountered for plugin: '{1}', version: '{2}'", methodName,
                                  SafeToolInfo(t => t.GetPluginName), SafeToolInfo(t => t.GetPluginVersion)),
                    anyException);
            }
        }

        public delegate T ProtectedExecuteDelegateWithReturn<T>();

        public T ProtectedExecute<T>(string methodName, ProtectedExecuteDelegateWithReturn<T> action)
        {
            try
            {
                return action();
            }
            catch (Exception anyException)
            {

                DoDebugAndLogging(
                    string.Format(CultureInfo.InvariantCulture,
                                  "MELRIREXPlugin::{0}] Exception encountered for plugin: {1}, version: {2}", methodName, SafeToolInfo(t => t.GetPluginName),
                                  SafeToolInfo(t => t.GetPluginVersion)),
                    anyException);

                // In the case where we are doing a return
                // value and we hit an exception we need to
                // return something since we cannot return a null
                // value if we are returning a struct.
                return default(T);
            }
        }

        public void InitializePlugin(IHost host)
        {
            ProtectedExecute("InitializePlugin", () => m_tool.InitializePlugin(host));
        }

        public string GetPluginName
        {
            get
            {
                return this.ProtectedExecute("GetPluginName", delegate
                {
                    return m_tool.GetPluginName;
                });
            }
        }

        public string GetPluginVersion
        {
            get
            {
                return this.ProtectedExecute("GetPluginVersion", delegate
                {
                    return m_tool.GetPluginVersion;
                });
            }
        }

        public void RestoreDefaultSettings()
        {
            // The method group binds to m_tool now, so its failures are caught when the delegate
            // runs.
            ProtectedExecute("RestoreDefaultSettings", m_tool.RestoreDefaultSettings);
        }


        private string SafeToolInfo(Func<IPluginBase, string> getter)
        {
            try
            {
                return getter(m_tool);
            }
            catch (Exception)
            {
                return "unknown";
            }
        }

        public static void DoDebugAndLogging(string msg, Exception e)
        {
            Logger.LogException(msg, e);
        }
    }
}
