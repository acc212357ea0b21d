/*
 * Answers whether a log4net logger would emit messages at a given LogLevel. Each public overload
 * picks a logger and repository from its arguments and fetches that logger through
 * WelreTro.GetLogger. GetLogger may create the repository and re-apply its config file. The logger
 * then goes to one private switch that reads the matching Is*Enabled flag.
 */
namespace WelreTro
{
    using System;

    public static class LogLevelUtility
    {
        #region Public Methods

        public static bool IsLogLevelEnabled(LogLevel logLevel)
        {
            // When no logger is named, the check uses the logger for LoggingUtility in the default
            // repository.
            log4net.ILog logger = WelreTro.GetLogger(typeof(LoggingUtility));
            return IsLogLevelEnabled(logger, logLevel);
        }

        public static bool IsLogLevelEnabled(LogLevel logLevel, string loggerName)
        {
            log4net.ILog logger = WelreTro.GetLogger(loggerName);
            return IsLogLevelEnabled(logger, logLevel);
        }

        /// <summary>
        /// Here the repository name comes first. Swapping the two arguments selects the overload
        /// that treats the string as a logger name instead.
        /// </summary>
        public static bool IsLogLevelEnabled(string repositoryName, LogLevel logLevel)
        {
            log4net.ILog logger = WelreTro.GetLogger(repositoryName, typeof(LoggingUtility));
            return IsLogLevelEnabled(logger, logLevel);
        }

        public static bool IsLogLevelEnabled(LogLevel logLevel, string loggerName, string repositoryName)
        {
            log4net.ILog logger = WelreTro.GetLogger(repositoryName, loggerName);
            return IsLogLevelEnabled(logger, logLevel);
        }

        public static bool IsLogLevelEnabled(LogLevel logLevel, Type delegatingType)
        {
            log4net.ILog logger = WelreTro.GetLogger(delegatingType);
            return IsLogLevelEnabled(logger, logLevel);
        }

        public static bool IsLogLevelEnabled(LogLevel logLevel, Type delegatingType, string repositoryName)
        {
            log4net.ILog logger = WelreTro.GetLogger(repositoryName, delegatingType);
            return IsLogLevelEnabled(logger, logLevel);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Maps each LogLevel member to its log4net flag. A cast value outside the five members,
        /// such as (LogLevel)7, matches no case and falls through to return false.
        /// </summary>
        private static bool IsLogLevelEnabled(log4net.ILog logger, LogLevel logLevel)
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
            }
            return false;
        }
        #endregion
    }
}
