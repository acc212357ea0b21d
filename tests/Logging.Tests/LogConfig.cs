/*
 * Creates a uniquely named temp folder for each instance and writes a log4net XML configuration
 * into it. The configuration has one file appender, which writes events at or above the given root
 * level to out.log in the same folder, as level|logger|message lines.
 */
using System;
using System.IO;

namespace Logging.Tests
{
    /// <summary>Writes a log4net configuration with one file appender into a fresh folder.</summary>
    internal sealed class LogConfig
    {
        public string Folder { get; }
        public string LogFile { get; }

        public LogConfig(string configFileName, string level)
        {
            Folder = Path.Combine(Path.GetTempPath(), "logtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            LogFile = Path.Combine(Folder, "out.log");
            File.WriteAllText(Path.Combine(Folder, configFileName),
                "<log4net><appender name=\"f\" type=\"log4net.Appender.FileAppender\">" +
                "<file value=\"" + LogFile + "\"/><appendToFile value=\"true\"/>" +
                "<lockingModel type=\"log4net.Appender.FileAppender+MinimalLock\"/>" +
                "<layout type=\"log4net.Layout.PatternLayout\"><conversionPattern value=\"%level|%logger|%message%newline\"/></layout>" +
                "</appender><root><level value=\"" + level + "\"/><appender-ref ref=\"f\"/></root></log4net>");
        }

        /// <summary>
        /// Returns an empty string when no file exists, so a test can compare against "" without
        /// handling an exception.
        /// </summary>
        public string Text => File.Exists(LogFile) ? File.ReadAllText(LogFile) : "";
    }
}
