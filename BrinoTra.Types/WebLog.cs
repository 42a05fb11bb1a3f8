/*
 * Queues timestamped UTC log lines under a lock and, on each Write, starts a thread that hands
 * every queued line to the logger.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using BrinoTra.Plugin.Types;
using BrinoTra.Types.WebLogger;

namespace BrinoTra.Types
{
    [Localizable(false)]
    public static class WebLog
    {
        private static readonly LoggerLogicMain _loggerLogicMain = new LoggerLogicMain();
        private static readonly List<string> messages = new List<string>();


        public static void Write(string message)
        {
            lock (messages)
            {
                string dateText = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
                string toWrite = dateText + " UTC " + message;
                messages.Add(toWrite);

                Thread thread = ThreadFactory.CreateThread(WriteMessagesThread);
                thread.Start();
            }
        }

        private static void WriteMessagesThread()
        {
            // Draining holds the same lock as Write, so lines are written in queue order and any
            // Write made meanwhile waits. A later thread may find the queue already empty.
            lock (messages)
            {
                while (messages.Count > 0)
                {
                    string line = messages[0];
                    messages.RemoveAt(0);

                    _loggerLogicMain.WriteLogEntry(line);
                }
            }
        }
    }
}
