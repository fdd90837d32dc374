using System;

using log4net;

namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// logging interface
    /// </summary>
    public class Logger
    {

        /// <summary>
        /// provides access to singleton instance
        /// </summary>
        public static Logger Instance => _instance ?? (_instance = new Logger());

        /// <summary>
        /// Created on first access to Instance, so log4net configuration runs then rather than at
        /// startup.
        /// </summary>
        static Logger _instance;

        Logger()
        {
            // Reads the log4net settings from the application's configuration file before any
            // entry is written.
            log4net.Config.XmlConfigurator.Configure();
        }

        /// <summary>
        /// optional logger
        /// </summary>
        public Action<string, string> AdditionalLogger { get; set; }

        /// <summary>
        /// logs an exception
        /// </summary>
        /// <param name="source"></param>
        /// <param name="exception"></param>
        public void Log(Level level, string source, Exception exception)
        {
            Write(level, source, exception, null);
        }

        /// <summary>
        /// logs a message
        /// </summary>
        /// <param name="source"></param>
        /// <param name="message"></param>
        public void Log(Level level, string source, string message)
        {
            Write(level, source, null, message);
        }

        /// <summary>
        /// logs a message together with an exception
        /// </summary>
        /// <param name="source"></param>
        /// <param name="exception"></param>
        /// <param name="message"></param>
        public void Log(Level level, string source, Exception exception, string message)
        {
            Write(level, source, exception, message);
        }

        /// <summary>
        /// logs a message with placeholder replacement
        /// </summary>
        /// <param name="source"></param>
        /// <param name="message"></param>
        /// <param name="values"></param>
        public void Log(Level level, string source, string message, params object[] values)
        {
            // string.Format throws when the message names a placeholder index beyond the values
            // given. A call without values binds to the plain string overload, so braces are left
            // as written.
            Write(level, source, null, string.Format(message, values));
        }

        /// <summary>
        /// logs a message together with an exception with placeholder replacement
        /// </summary>
        /// <param name="source"></param>
        /// <param name="exception"></param>
        /// <param name="message"></param>
        /// <param name="values"></param>
        public void Log(Level level, string source, Exception exception, string message, params object[] values)
        {
            Write(level, source, exception, string.Format(message, values));
        }

        /// <summary>
        /// maps internal level to the logger's level
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        private log4net.Core.Level MapLevel(Level level)
        {
            switch(level)
            {
                case Level.Trace:
                    return log4net.Core.Level.Trace;

                case Level.Debug:
                    return log4net.Core.Level.Debug;

                case Level.Info:
                    return log4net.Core.Level.Info;

                case Level.Warn:
                    return log4net.Core.Level.Warn;

                case Level.Error:
                case Level.Exception:
                    return log4net.Core.Level.Error;

                case Level.Fatal:
                    return log4net.Core.Level.Fatal;
            }

            // Verbose is written at Trace.
            return log4net.Core.Level.Trace;
        }

        /// <summary>
        /// writes (forwards) log
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="message"></param>
        private void Write(Level level, string source, Exception exception, string message)
        {
            var logger = LogManager.GetLogger("twelve");
            // Every entry goes to the single "twelve" logger, and source is not passed to log4net.
            logger.Logger.Log(typeof(log4net.Core.ILogger), MapLevel(level), message, exception);

            // Runs only after the log4net write returns. Example: Info, "Started", no exception
            // gives "Info: Started " with a trailing space.
            AdditionalLogger?.Invoke(source, string.Format("{0}: {1} {2}", level, message, (exception != null ? string.Format("{0} {1}", exception.Message, exception.StackTrace) : "")));
        }
    }
}
