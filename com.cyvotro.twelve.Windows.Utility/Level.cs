namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// log levels taken by Logger; names that mean the same level share its value
    /// </summary>
    public enum Level
    {
        Trace,
        Verbose,
        Debug,
        Info,
        Information = Info,
        Warn,
        Warning = Warn,
        Error,
        Exception,
        Fatal,
        FatalError = Fatal
    }
}
