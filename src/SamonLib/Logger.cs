/*
 * Formats each message as a millisecond time-stamped line tagged with its level and appends it to
 * that day's file, creating the Log folder when needed; one static lock serialises writes from all
 * threads.
 */
using System;
using System.IO;

namespace SamonLib
{
    /// <summary>
    /// Appends time-stamped lines to a daily file, Log\yyyy-MM-dd.log, beside the running assembly.
    /// </summary>
    public static class Logger
    {
        private static readonly object _sync = new object();

        private static readonly string LogDirectory = Path.Combine(Path.GetDirectoryName(typeof(Logger).Assembly.Location), "Log");

        public static void Alarm(string message)
        {
            Write("ALARM", message);
        }

        public static void Error(string message, Exception ex)
        {
            Write("ERROR", message + " " + ex);
        }

        private static void Write(string level, string message)
        {
            // Read once, so the line's stamp and the file's date agree even across midnight.
            DateTime now = DateTime.Now;
            string line = now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + message + Environment.NewLine;
            lock (_sync)
            {
                // Runs under the lock on every write and does nothing when the folder exists.
                Directory.CreateDirectory(LogDirectory);
                File.AppendAllText(Path.Combine(LogDirectory, now.ToString("yyyy-MM-dd") + ".log"), line);
            }
        }
    }
}
