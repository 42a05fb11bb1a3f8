using System.Threading;

namespace BrinoTra.Plugin.Types
{
    /// <summary>
    /// This class creates threads with proper properties to support weather data.
    /// </summary>
    public class ThreadFactory
    {
        /// <summary>
        /// Creates the thread.
        /// </summary>
        /// <param name="start">The start/</param>
        /// <returns>A thread that starts at the specified method.</returns>
        public static Thread CreateThread(ThreadStart start)
        {
            // The new thread inherits the caller's culture so number and text formatting match the
            // starting thread. As a background thread, it does not keep the process alive on exit.
            Thread thread = new Thread(start)
                                {
                                    CurrentCulture = Thread.CurrentThread.CurrentCulture,
                                    CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                                    IsBackground = true
                                };
            return thread;
        }
    }
}
