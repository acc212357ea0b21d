/*
 * Writes text messages, exceptions and process memory figures to log4net loggers. The public
 * overloads differ only in how the logger is found. It may come from the LoggingUtility type, from
 * a caller's type or from a name, each optionally in a named repository rather than the default
 * one. Messages with a LogLevel then pass through one private switch that calls the matching
 * log4net method.
 */
namespace WelreTro
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Each call gets its logger through WelreTro.GetLogger, which also re-reads the repository's
    /// config file when that file exists.
    /// </summary>
    public static class LoggingUtility
    {
        #region Public Methods

        public static void WriteMessage(string message, LogLevel logLevel)
        {
            log4net.ILog logger = WelreTro.GetLogger(typeof(LoggingUtility));
            WriteMessage(logger, message, logLevel);
        }

        public static void WriteMessage(Type type, string message, LogLevel logLevel)
        {
            log4net.ILog logger = WelreTro.GetLogger(type);
            WriteMessage(logger, message, logLevel);
        }

        /// <summary>
        /// This overload and the one taking a repository name both start with a string. The
        /// position of the LogLevel argument decides whether that first string is a logger name or
        /// the message.
        /// </summary>
        public static void WriteMessage(string loggerName, string message, LogLevel logLevel)
        {
            log4net.ILog logger = WelreTro.GetLogger(loggerName);
            WriteMessage(logger, message, logLevel);
        }

        public static void WriteMessage(string message, LogLevel logLevel, string repositoryName)
        {
            log4net.ILog logger = WelreTro.GetLogger(repositoryName, typeof(LoggingUtility));
            WriteMessage(logger, message, logLevel);
        }

        public static void WriteMessage(Type type, string message, LogLevel logLevel, string repositoryName)
        {
            log4net.ILog logger = WelreTro.GetLogger(repositoryName, type);
            WriteMessage(logger, message, logLevel);
        }

        public static void WriteMessage(string loggerName, string message, LogLevel logLevel, string repositoryName)
        {
            log4net.ILog logger = WelreTro.GetLogger(repositoryName, loggerName);
            WriteMessage(logger, message, logLevel);
        }

        /// <summary>
        /// Exceptions are always logged at Error level together with the message, since no LogLevel
        /// is taken.
        /// </summary>
        public static void WriteMessage(string loggerName, string message, Exception exception)
        {
            WelreTro.GetLogger(loggerName).Error(message, exception);
        }

        /// <summary>
        /// Here the repository name is the first argument, unlike the text overloads, where it
        /// comes last.
        /// </summary>
        public static void WriteMessage(string repositoryName, string loggerName, string message, Exception exception)
        {
            WelreTro.GetLogger(repositoryName, loggerName).Error(message, exception);
        }

        /// <summary>
        /// Writes one Info line with six memory counters of the current process, each a byte count
        /// read from the Process object. The line goes to the logger of the given type in the
        /// default repository.
        /// </summary>
        public static void LogProcessMemory(Type delegatingType)
        {
            Process currentProcess = Process.GetCurrentProcess();
            WelreTro.GetLogger(delegatingType).InfoFormat("NonpagedSystemMemorySize64 = {0}, PagedSystemMemorySize64 = {1}, PagedMemorySize64 = {2}, PrivateMemorySize64 = {3}, VirtualMemorySize64 = {4}, WorkingSet64 = {5}",
                                                            currentProcess.NonpagedSystemMemorySize64,
                                                            currentProcess.PagedSystemMemorySize64,
                                                            currentProcess.PagedMemorySize64,
                                                            currentProcess.PrivateMemorySize64,
                                                            currentProcess.VirtualMemorySize64,
                                                            currentProcess.WorkingSet64);
        }
        #endregion

        #region Private Methods

        private static void WriteMessage(log4net.ILog logger, string message, LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Fatal:
                    logger.Fatal(message);
                    break;
                case LogLevel.Error:
                    logger.Error(message);
                    break;
                case LogLevel.Warn:
                    logger.Warn(message);
                    break;
                case LogLevel.Info:
                    logger.Info(message);
                    break;
                case LogLevel.Debug:
                    logger.Debug(message);
                    break;
                // Handles a value outside the five LogLevel members, for example (LogLevel)9. It
                // first logs an error naming that value and then writes the message itself as a
                // warning, so the text still reaches the log.
                default:
                    logger.ErrorFormat("WriteMessage(): Unknown log level {0}, will write message as warning", logLevel);
                    logger.Warn(message);
                    break;
            }
        }
        #endregion
    }
}
