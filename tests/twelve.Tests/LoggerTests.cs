/*
 * Checks the Logger singleton in two ways: through its AdditionalLogger callback, which gets the
 * source and the formatted text, and through a log4net memory appender, which records the log4net
 * level each of the App's levels is written at. Both tests restore what they changed in finally.
 */
using System;
using System.Linq;
using com.cyvotro.twelve.Windows.Utility;
using Xunit;

namespace com.cyvotro.twelve.Windows.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void AdditionalLoggerReceivesSourceLevelMessageAndException()
        {
            string source = null, text = null;
            // The callback stores the last source and text it receives, so each assertion reads
            // the entry just logged.
            Logger.Instance.AdditionalLogger = (s, t) => { source = s; text = t; };
            try
            {
                Logger.Instance.Log(Level.Error, "Sync", new InvalidOperationException("boom"), "step {0} failed", 3);
                Assert.Equal("Sync", source);
                // The text starts with the level name, then the message with its format arguments
                // filled in ("{0}" becomes 3), then the exception's message.
                Assert.StartsWith("Error: step 3 failed boom", text);

                Logger.Instance.Log(Level.Info, "App", "Started");
                // Without an exception the text still ends with the separating space.
                Assert.Equal("Info: Started ", text);
                // Info and Information, and Fatal and FatalError, are equal values, so either name
                // logs at the same level.
                Assert.Equal(Level.Info, Level.Information);
                Assert.Equal(Level.Fatal, Level.FatalError);
            }
            finally
            {
                Logger.Instance.AdditionalLogger = null;
            }
        }

        [Fact]
        public void WarningsFatalErrorsAndExceptionsReachLog4netAtTheirLevel()
        {
            var instance = Logger.Instance;
            // The logger named "twelve" is taken from the repository of the Logger's assembly and
            // cast to the hierarchy logger, the type that allows an appender to be added.
            var logger = (log4net.Repository.Hierarchy.Logger)log4net.LogManager.GetLogger(typeof(Logger).Assembly, "twelve").Logger;
            var memory = new log4net.Appender.MemoryAppender();
            logger.AddAppender(memory);
            // Marking the repository as configured makes log4net pass the events to the appender
            // even when no configuration was loaded.
            logger.Repository.Configured = true;
            try
            {
                instance.Log(Level.Warning, "Test", "warning");
                instance.Log(Level.Fatal, "Test", "fatal");
                instance.Log(Level.Exception, "Test", "exception");
                // Warning goes to Warn, Fatal to Fatal, and the App's Exception level to log4net's
                // Error.
                Assert.Equal(new[] { log4net.Core.Level.Warn, log4net.Core.Level.Fatal, log4net.Core.Level.Error },
                    memory.PopAllEvents().Select(e => e.Level));
            }
            finally
            {
                logger.RemoveAppender(memory);
            }
        }
    }
}
