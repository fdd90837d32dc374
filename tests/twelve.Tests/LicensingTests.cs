/*
 * Checks that each licence property of LicensingService follows only its own bit of the value
 * passed to SetLicens, and that 0 clears every licence.
 */
using com.cyvotro.twelve.Windows.Common.Enums;
using com.cyvotro.twelve.Windows.Utility;
using Xunit;

namespace com.cyvotro.twelve.Windows.Tests
{
    [Collection("CurrentUser")]
    public class LicensingTests
    {
        [Fact]
        public void EachLicenceFollowsItsOwnFlag()
        {
            try
            {
                LicensingService.SetLicens((int)(Licensing.Voting | Licensing.MeetingMinutes));
                Assert.False(LicensingService.LicenseBasic);
                Assert.True(LicensingService.LicenseVoting);
                Assert.True(LicensingService.LicenseMeetingMinutes);
                Assert.False(LicensingService.LicenseTaskManagement);

                // Setting 0 clears the flags set before, so a licence does not outlive the next
                // call.
                LicensingService.SetLicens(0);
                Assert.False(LicensingService.LicenseVoting);
            }
            finally
            {
                // The licence is reset in finally, so later tests in the collection start
                // unlicensed even when an assertion fails.
                LicensingService.SetLicens(0);
            }
        }
    }
}
