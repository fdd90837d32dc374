using System;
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
            Logger.Instance.AdditionalLogger = (s, t) => { source = s; text = t; };
            try
            {
                Logger.Instance.Log(Level.Error, "Sync", new InvalidOperationException("boom"), "step {0} failed", 3);
                Assert.Equal("Sync", source);
                Assert.StartsWith("Error: step 3 failed boom", text);

                Logger.Instance.Log(Level.Info, "App", "Started");
                Assert.Equal("Info: Started ", text);
                Assert.Equal(Level.Info, Level.Information);
                Assert.Equal(Level.Fatal, Level.FatalError);
            }
            finally
            {
                Logger.Instance.AdditionalLogger = null;
            }
        }
    }
}
