using System;
using System.Diagnostics;
using log4net;

namespace DravaLio
{
    /// <summary>
    /// Eine statische Klasse, die verschiedene Methoden zur Verfügung stellt, die sich für das Schreiben in
    /// ein Logfile empfehlen - mit dem Zusatz, eine Mehrfachkonfiguration einer Logging-Implementierung zu
    /// ermöglichen.
    /// </summary>
    public static class LoggingUtility
    {
        #region WriteMessage()
        /// <summary>
        /// Schreibt in die mit dem aktuellen LogLevel korrespondierende Ausgabe des allgemeinen Loggers
        /// </summary>
        /// <param name="Message">Die auszugebende Nachricht</param>
        /// <param name="logLevel">Das zu nutzenden LogLevel</param>
        public static void WriteMessage(string Message, LogLevel logLevel)
        {
            ILog logger = DravaLio.GetLogger(typeof(LoggingUtility));
            WriteMessage(logger, Message, logLevel);
        }

        /// <summary>
        /// Schreibt in die mit dem aktuellen LogLevel korrespondierende Ausgabe des gewünschten Loggers
        /// </summary>
        /// <param name="type">Der aufrufende Typ - in der Regel GetType()</param>
        /// <param name="Message">Die auszugebende Nachricht</param>
        /// <param name="logLevel">Das zu nutzenden LogLevel</param>
        public static void WriteMessage(Type type, string Message, LogLevel logLevel)
        {
            ILog logger = DravaLio.GetLogger(type);
            WriteMessage(logger, Message, logLevel);
        }

        /// <summary>
        /// Schreibt in die mit dem aktuellen LogLevel korrespondierende Ausgabe des gewünschten Loggers
        /// </summary>
        /// <param name="Message">Die auszugebende Nachricht</param>
        /// <param name="logLevel">Das zu nutzenden LogLevel</param>
        /// <param name="loggerName">Der aufrufende Typ - in der Regel 'Object.GetType().Name'</param>
        public static void WriteMessage(string loggerName, string Message, LogLevel logLevel)
        {
            // In this overload the first string is the logger name and the second is the message.
            // Swapping them still compiles, and then the message text is used as the logger name.
            ILog logger = DravaLio.GetLogger(loggerName);
            WriteMessage(logger, Message, logLevel);
        }

        /// <summary>
        /// Schreibt in die mit dem aktuellen LogLevel korrespondierende Ausgabe des gewünschten Loggers
        /// </summary>
        /// <param name="Message">Die auszugebende Nachricht</param>
        /// <param name="logLevel">Das zu nutzenden LogLevel</param>
        /// <param name="repositoryName">Name of the logging repository to use</param>
        public static void WriteMessage(string Message, LogLevel logLevel, string repositoryName)
        {
            // The repository name comes last in the WriteMessage overloads with a LogLevel. The
            // exception overloads below take the repository name first.
            ILog logger = DravaLio.GetLogger(repositoryName, typeof(LoggingUtility));
            WriteMessage(logger, Message, logLevel);
        }

        /// <summary>
        /// Schreibt in die mit dem aktuellen LogLevel korrespondierende Ausgabe des gewünschten Loggers
        /// </summary>
        /// <param name="type">Der aufrufende Typ - in der Regel GetType()</param>
        /// <param name="Message">Die auszugebende Nachricht</param>
        /// <param name="logLevel">Das zu nutzenden LogLevel</param>
        /// <param name="repositoryName">Name of the logging repository to use</param>
        public static void WriteMessage(Type type, string Message, LogLevel logLevel, string repositoryName)
        {
            ILog logger = DravaLio.GetLogger(repositoryName, type);
            WriteMessage(logger, Message, logLevel);
        }

        /// <summary>
        /// Schreibt in die mit dem aktuellen LogLevel korrespondierende Ausgabe des gewünschten Loggers
        /// </summary>
        /// <param name="Message">Die auszugebende Nachricht</param>
        /// <param name="logLevel">Das zu nutzenden LogLevel</param>
        /// <param name="loggerName">Der aufrufende Typ - in der Regel 'Object.GetType().Name'</param>
        /// <param name="repositoryName">Name of the logging repository to use</param>
        public static void WriteMessage(string loggerName, string Message, LogLevel logLevel, string repositoryName)
        {
            // This resolves to a named logger inside the given repository. The repository is
            // created, and its configuration is loaded, on first use.
            ILog logger = DravaLio.GetLogger(repositoryName, loggerName);
            WriteMessage(logger, Message, logLevel);
        }
        #endregion

        #region WriteException()
        /// <summary>
        /// Schreibt die übergebenen Informationen in den Error-Level des Loggers
        /// </summary>
        /// <param name="loggerName">Der aufrufende Typ - in der Regel 'Object.GetType().Name'</param>
        /// <param name="Message">Eine zusätzliche Fehlermeldung</param>
        /// <param name="exception">Die aufgetretene Exception</param>
        public static void WriteMessage(string loggerName, string Message, Exception exception)
        {
            // get logger
            ILog log = DravaLio.GetLogger(loggerName);
            // write logging message
            log.Error(Message, exception);
        }

        /// <summary>
        /// Schreibt die übergebenen Informationen in den Error-Level des Loggers
        /// </summary>
        /// <param name="repositoryName">Name des Logging Repositories</param>
        /// <param name="loggerName">Der aufrufende Typ - in der Regel 'Object.GetType().Name'</param>
        /// <param name="Message">Eine zusätzliche Fehlermeldung</param>
        /// <param name="exception">Die aufgetretene Exception</param>
        public static void WriteMessage(string repositoryName, string loggerName, string Message, Exception exception)
        {
            // get logger
            ILog log = DravaLio.GetLogger(repositoryName, loggerName);
            // write logging message
            log.Error(Message, exception);
        }
        #endregion

        #region WriteProcessMemory()
        /// <summary>
        /// Schreibt Informationen über den zurzeit von der Anwendungsinstanz verbrauchten Arbeitsspeicher
        /// in den Info-Level des Loggers
        /// </summary>
        /// <param name="delegatingType">Der aufrufende Typ ist i.d.R. 'this'</param>
        public static void LogProcessMemory(Type delegatingType)
        {
            Process currentProcess = Process.GetCurrentProcess();
            // All figures are byte counts read once, at the moment of the call. They go to the
            // default repository at Info level, so nothing is written when Info is off for that
            // logger.
            DravaLio.GetLogger(delegatingType).InfoFormat(
                "NonpagedSystemMemorySize64 = {0}, PagedSystemMemorySize64 = {1}, PagedMemorySize64 = {2}, PrivateMemorySize64 = {3}, VirtualMemorySize64 = {4}, WorkingSet64 = {5}",
                currentProcess.NonpagedSystemMemorySize64,
                currentProcess.PagedSystemMemorySize64,
                currentProcess.PagedMemorySize64,
                currentProcess.PrivateMemorySize64,
                currentProcess.VirtualMemorySize64,
                currentProcess.WorkingSet64);
        }
        #endregion

        #region Private methods
        private static void WriteMessage(ILog logger, string Message, LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Fatal:
                    logger.Fatal(Message);
                    break;
                case LogLevel.Error:
                    logger.Error(Message);
                    break;
                case LogLevel.Warn:
                    logger.Warn(Message);
                    break;
                case LogLevel.Info:
                    logger.Info(Message);
                    break;
                case LogLevel.Debug:
                    logger.Debug(Message);
                    break;
                default:
                    // An unknown level is first reported as an error on the same logger. The
                    // message itself still goes out at Warn, so it is not dropped.
                    logger.ErrorFormat("WriteMessage(): Unknown log level {0}, will write Message as warning", logLevel);
                    logger.Warn(Message);
                    break;
            }
        }
        #endregion
    }
}
