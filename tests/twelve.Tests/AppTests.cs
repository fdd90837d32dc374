using System;
using com.cyvotro.twelve.Windows.App.Handler;
using com.cyvotro.twelve.Windows.App.Pages;
using Xunit;

namespace com.cyvotro.twelve.Windows.Tests
{
    /// <summary>
    /// The App's classes that need no WPF: provisioning rules and link parsing.
    /// </summary>
    /// <remarks>
    /// LoginData is not tested here: its validation shows ModernDialog, and Mono has no WPF to
    /// load it.
    /// </remarks>
    [Collection("CurrentUser")]
    public class AppTests
    {
        [Fact]
        public void ProvisioningEntriesMustNotBeEmpty()
        {
            var data = new ProvisioningData { ProvisioningUrl = "http://127.0.0.1:8080", CustomerName = " " };
            Assert.Null(data["ProvisioningUrl"]);
            Assert.NotNull(data["CustomerName"]);
            Assert.NotNull(data["AdminUser"]);
            Assert.Null(data["ProvisioningDescription"]);
        }

        [Fact]
        public void LinksAreReadOnlyForTheCurrentTenantAndTheirKinds()
        {
            Assert.Equal(Tuple.Create("meeting", 2, 0), LinkHandler.Parse("twelve://Board/meeting/2", "board"));
            Assert.Equal(Tuple.Create("information", 201, 3), LinkHandler.Parse("twelve://board/Information/201/3", "board"));
            Assert.Null(LinkHandler.Parse("twelve://other/meeting/2", "board"));
            Assert.Null(LinkHandler.Parse("twelve://board/poll/2", "board"));
            Assert.Null(LinkHandler.Parse("twelve://board/meeting/two", "board"));
            Assert.Null(LinkHandler.Parse("https://board/meeting/2", "board"));
        }
    }
}
