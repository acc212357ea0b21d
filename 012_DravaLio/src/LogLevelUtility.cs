using System;
using log4net;
using log4net.Core;

namespace DravaLio
{
    /// <summary>
    /// Every query gets its logger through DravaLio.GetLogger. As a side effect, asking about a
    /// level creates the repository and, if a configuration file is found, configures it.
    /// </summary>
    public static class LogLevelUtility
    {
        #region IsLogLevelEnabled()
        /// <summary>
        /// Befragt, ob das übergebene LogLevel in der Konfiguration des DefaultRepositories als unterstützt markiert ist.
        /// </summary>
        /// <param name="logLevel">Das abzufragende LogLevel</param>
        /// <returns></returns>
        public static bool IsLogLevelEnabled(LogLevel logLevel)
        {
            // The logger is named after LoggingUtility, so this answers for the same logger that
            // the LoggingUtility.WriteMessage overloads without a type or name write to.
            ILog logger = DravaLio.GetLogger(typeof(LoggingUtility));
            return IsLogLevelEnabled(logger, logLevel);
        }

        /// <summary>
        /// Befragt, ob das übergebene LogLevel in der Konfiguration des übergebenen Repositories als unterstützt markiert ist.
        /// </summary>
        /// <param name="logLevel">Das abzufragende LogLevel</param>
        /// <param name="loggerName">Name of the logger</param>
        /// <returns></returns>
        public static bool IsLogLevelEnabled(LogLevel logLevel, string loggerName)
        {
            // Here the string names a logger in the default repository. The overload below takes a
            // string before the LogLevel, and that string names a repository instead, so argument
            // order alone selects the meaning.
            ILog logger = DravaLio.GetLogger(loggerName);
            return IsLogLevelEnabled(logger, logLevel);
        }

        /// <summary>
        /// Befragt, ob das übergebene LogLevel in der Konfiguration des übergebenen Repositories als unterstützt markiert ist.
        /// </summary>
        /// <param name="repositoryName">Name des zu nutzenden Repositories</param>
        /// <param name="logLevel">Das abzufragende LogLevel</param>
        /// <returns></returns>
        public static bool IsLogLevelEnabled(string repositoryName, LogLevel logLevel)
        {
            // The repository is given but the logger is fixed to LoggingUtility, matching
            // WriteMessage(Message, logLevel, repositoryName).
            ILog logger = DravaLio.GetLogger(repositoryName, typeof(LoggingUtility));
            return IsLogLevelEnabled(logger, logLevel);
        }

        /// <summary>
        /// Befragt, ob das übergebene LogLevel in der Konfiguration des übergebenen Repositories als unterstützt markiert ist.
        /// </summary>
        ///<param name="logLevel">Das abzufragende LogLevel</param>
        /// <param name="loggerName">Name of the logger</param>
        /// <param name="repositoryName">Name des zu nutzenden Repositories</param>
        /// <returns></returns>
        public static bool IsLogLevelEnabled(LogLevel logLevel, string loggerName, string repositoryName)
        {
            ILog logger = DravaLio.GetLogger(repositoryName, loggerName);
            return IsLogLevelEnabled(logger, logLevel);
        }

        /// <summary>
        /// Befragt, ob das übergebene LogLevel in der Konfiguration des DefaultRepositories als unterstützt markiert ist.
        /// </summary>
        /// <param name="logLevel">Das abzufragende LogLevel</param>
        /// <param name="delegatingType">Aufrufender Type der Methode - i.d.R. GetType()</param>
        /// <returns></returns>
        public static bool IsLogLevelEnabled(LogLevel logLevel, Type delegatingType)
        {
            ILog logger = DravaLio.GetLogger(delegatingType);
            return IsLogLevelEnabled(logger, logLevel);
        }

        /// <summary>
        /// Befragt, ob das übergebene LogLevel in der Konfiguration des übergebenen Repositories als unterstützt markiert ist.
        /// </summary>
        /// <param name="logLevel">Das abzufragende LogLevel</param>
        /// <param name="delegatingType">Aufrufender Type der Methode - i.d.R. GetType()</param>
        /// <param name="repositoryName">Name des zu nutzenden Repositories</param>
        /// <returns></returns>
        public static bool IsLogLevelEnabled(LogLevel logLevel, Type delegatingType, string repositoryName)
        {
            ILog logger = DravaLio.GetLogger(repositoryName, delegatingType);
            return IsLogLevelEnabled(logger, logLevel);
        }
        #endregion

        #region Private methods
        private static bool IsLogLevelEnabled(ILog logger, LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Fatal:
                    return logger.IsFatalEnabled;
                case LogLevel.Error:
                    return logger.IsErrorEnabled;
                case LogLevel.Warn:
                    return logger.IsWarnEnabled;
                case LogLevel.Info:
                    return logger.IsInfoEnabled;
                case LogLevel.Debug:
                    return logger.IsDebugEnabled;
                default:
                    // Any LogLevel value outside the five handled cases is reported as disabled
                    // rather than throwing.
                    return false;
            }
        }
        #endregion
    }
}
