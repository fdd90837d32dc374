using System;
using com.cyvotro.twelve.Windows.App.Handler;
using com.cyvotro.twelve.Windows.App.Pages;
using com.cyvotro.twelve.Windows.App.Services;
using com.cyvotro.twelve.Windows.Common.Enums;
using Xunit;

namespace com.cyvotro.twelve.Windows.Tests
{
    /// <summary>
    /// The App's classes that need no WPF: provisioning rules, agenda file checks and link parsing.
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
            // The indexer takes a property name and returns its error text, or null when the value
            // is valid. A customer name of a single space counts as empty, an unset admin user
            // fails, and the description may stay empty.
            var data = new ProvisioningData { ProvisioningUrl = "http://127.0.0.1:8080", CustomerName = " " };
            Assert.Null(data["ProvisioningUrl"]);
            Assert.NotNull(data["CustomerName"]);
            Assert.NotNull(data["AdminUser"]);
            Assert.Null(data["ProvisioningDescription"]);
        }

        [Fact]
        public void AgendaFilesAreCheckedByExtensionAndByContent()
        {
            // The extension check ignores case, so ".JPG" is read as JPEG, and an extension
            // outside the allowed types gives Unknown.
            Assert.Equal(AllowedFiles.Jpeg, FileUploadService.GetImageFormatByExtension("scan.JPG"));
            Assert.Equal(AllowedFiles.Unknown, FileUploadService.GetImageFormatByExtension("minutes.docx"));
            // The content check looks at the leading bytes. The "%PDF" header alone is enough to
            // recognise a PDF, and a single unrelated byte gives Unknown.
            Assert.Equal(AllowedFiles.Pdf, FileUploadService.GetImageFormatByContent(System.Text.Encoding.ASCII.GetBytes("%PDF-1.4")));
            Assert.Equal(AllowedFiles.Unknown, FileUploadService.GetImageFormatByContent(new byte[] { 0x42 }));
        }

        [Fact]
        public void LinksAreReadOnlyForTheCurrentTenantAndTheirKinds()
        {
            // The tenant segment is compared without regard to case and the kind is returned in
            // lower case. The tuple holds the kind, the id and an optional third number, which is
            // 0 when the link has no third segment.
            Assert.Equal(Tuple.Create("meeting", 2, 0), LinkHandler.Parse("twelve://Board/meeting/2", "board"));
            Assert.Equal(Tuple.Create("information", 201, 3), LinkHandler.Parse("twelve://board/Information/201/3", "board"));
            // Null is returned for each rejected case: a different tenant, an unknown kind
            // ("poll"), a non-numeric id and a scheme other than twelve.
            Assert.Null(LinkHandler.Parse("twelve://other/meeting/2", "board"));
            Assert.Null(LinkHandler.Parse("twelve://board/poll/2", "board"));
            Assert.Null(LinkHandler.Parse("twelve://board/meeting/two", "board"));
            Assert.Null(LinkHandler.Parse("https://board/meeting/2", "board"));
        }
    }
}
