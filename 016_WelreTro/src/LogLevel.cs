/*
 * Five severities, from Fatal down to Debug, mapped onto log4net calls.
 */
namespace WelreTro
{
    public enum LogLevel
    {
        Fatal,
        Error,
        Warn,
        Info,
        Debug
    }
}
