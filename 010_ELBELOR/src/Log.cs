/*
 * Writes timestamped log lines to the console, a file or both, each level and output switched by
 * static flags. Info and Error check their level flag, then Write formats the text and emits it
 * under one lock.
 */
using System;
using System.Globalization;
using System.IO;

namespace ELBELOR
{
    /// <summary>
    /// Component log. The constructor of MELRADEXSecurity sets the switches from the
    /// MELRADEXLog entry of the configuration; LogPath is the log file.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Private lock object, so lines from concurrent callers are written one at a time.
        /// </summary>
        private static readonly object sync = new object();

        public static string LogPath { get; set; }
        public static bool ConsoleOutputEnabled { get; set; }
        public static bool FileOutputEnabled { get; set; }
        public static bool InfoLogEnabled { get; set; }
        public static bool ErrorLogEnabled { get; set; }
        public static bool TraceLogEnabled { get; set; }

        public static void Info(string format, params object[] args)
        {
            if (InfoLogEnabled)
            {
                Write("INFO", format, args);
            }
        }

        public static void Error(string format, params object[] args)
        {
            if (ErrorLogEnabled)
            {
                Write("ERROR", format, args);
            }
        }

        private static void Write(string level, string format, object[] args)
        {
            // With no args the format is used as is, so Info("a {b}") logs "a {b}" unchanged
            // instead of throwing a FormatException.
            string text = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
            // The timestamp is local time with milliseconds, formatted with the invariant culture.
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + level + " " + text;
            lock (sync)
            {
                if (ConsoleOutputEnabled)
                {
                    Console.WriteLine(line);
                }
                // File output needs both the flag and a non-empty LogPath; each line reopens the
                // file and appends.
                if (FileOutputEnabled && !string.IsNullOrEmpty(LogPath))
                {
                    File.AppendAllText(LogPath, line + Environment.NewLine);
                }
            }
        }
    }
}
