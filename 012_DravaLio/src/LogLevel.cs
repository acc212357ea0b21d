namespace DravaLio
{
    // Enumeration für die Loglevel
    public enum LogLevel
    {
        /// <summary>
        /// The order runs from most to least severe, so Fatal is 0 and Debug is 4.
        /// </summary>
        Fatal,
        Error,
        Warn,
        Info,
        Debug
    }
}
