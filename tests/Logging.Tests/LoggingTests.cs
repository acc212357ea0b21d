/*
 * Exercises two logging facades, DravaLio and WelreTro, against configurations written by
 * LogConfig. Each test configures a repository from the config folder, writes through
 * LoggingUtility and reads back the log file text. It checks level filtering, logger naming,
 * exception output, unknown levels, and what happens when a repository is used before it is
 * configured. Parallel runs are off for the whole assembly.
 */
using System;
using Xunit;
using DravaLio;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Logging.Tests
{
    // The logging facades keep their repositories in static fields, so each test uses its own
    // repository name.
    public class DravaLioTests
    {
        [Fact]
        public void ConfiguredRepositoryWritesMessagesAtOrAboveItsLevel()
        {
            var config = new LogConfig("DravaLio.config", "INFO");
            // Configure takes the config file name, the folder it lies in and the repository name.
            DravaLio.DravaLio.Configure("DravaLio.config", config.Folder, "RepoLevels");
            Assert.True(DravaLio.DravaLio.IsConfigured("RepoLevels"));

            LoggingUtility.WriteMessage(typeof(DravaLioTests), "info-line", LogLevel.Info, "RepoLevels");
            LoggingUtility.WriteMessage(typeof(DravaLioTests), "debug-line", LogLevel.Debug, "RepoLevels");
            // This overload names the logger directly and takes an exception, whose message the
            // assertions then find in the file.
            LoggingUtility.WriteMessage("RepoLevels", "named", "error-line", new InvalidOperationException("boom"));

            // The logger column holds the full name of the type passed to WriteMessage.
            Assert.Contains("INFO|Logging.Tests.DravaLioTests|info-line", config.Text);
            Assert.DoesNotContain("debug-line", config.Text);
            Assert.Contains("ERROR|named|error-line", config.Text);
            Assert.Contains("boom", config.Text);
            Assert.True(LogLevelUtility.IsLogLevelEnabled(LogLevel.Warn, typeof(DravaLioTests), "RepoLevels"));
            Assert.False(LogLevelUtility.IsLogLevelEnabled(LogLevel.Debug, typeof(DravaLioTests), "RepoLevels"));
        }

        [Fact]
        public void UnknownLevelIsReportedAndWrittenAsWarning()
        {
            var config = new LogConfig("DravaLio.config", "ALL");
            DravaLio.DravaLio.Configure("DravaLio.config", config.Folder, "RepoUnknown");

            // 99 is no LogLevel member; the file then holds an ERROR entry about it under the same
            // logger, and the message itself at WARN.
            LoggingUtility.WriteMessage("x", "odd-line", (LogLevel)99, "RepoUnknown");

            Assert.Contains("ERROR|x|WriteMessage(): Unknown log level 99", config.Text);
            Assert.Contains("WARN|x|odd-line", config.Text);
        }

        [Fact]
        public void ConfigureAfterTheRepositoryExistsLoadsNothing()
        {
            // Logging before Configure creates the repository, so the later Configure loads
            // nothing and neither message reaches the file.
            DravaLio.DravaLio.GetLogger("RepoEarly", "early").Info("before");
            var config = new LogConfig("DravaLio.config", "ALL");

            DravaLio.DravaLio.Configure("DravaLio.config", config.Folder, "RepoEarly");
            DravaLio.DravaLio.GetLogger("RepoEarly", "early").Info("after");

            Assert.Equal("", config.Text);
        }
    }

    public class WelreTroTests
    {
        [Fact]
        public void ConfiguredRepositoryWritesMessagesAtOrAboveItsLevel()
        {
            // The root level is WARN, so the Info message must not appear and IsLogLevelEnabled
            // reports Info as off.
            var config = new LogConfig("WelreTro.config", "WARN");
            WelreTro.WelreTro.Configure("WelreTro.config", config.Folder, "WelreRepo");

            WelreTro.LoggingUtility.WriteMessage(typeof(WelreTroTests), "warn-line", WelreTro.LogLevel.Warn, "WelreRepo");
            WelreTro.LoggingUtility.WriteMessage(typeof(WelreTroTests), "info-line", WelreTro.LogLevel.Info, "WelreRepo");

            Assert.Contains("WARN|Logging.Tests.WelreTroTests|warn-line", config.Text);
            Assert.DoesNotContain("info-line", config.Text);
            Assert.False(WelreTro.LogLevelUtility.IsLogLevelEnabled(WelreTro.LogLevel.Info, typeof(WelreTroTests), "WelreRepo"));
        }
    }
}
