using com.cyvotro.twelve.Windows.Common.Enums;

namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// holds the licensed features of the running session
    /// </summary>
    /// <remarks>
    /// Starts with no licence. Only <see cref="SetLicens"/> grants features: no default, key,
    /// setting or file does.
    /// </remarks>
    public static class LicensingService
    {
        /// <summary>
        /// the licence flags (see <see cref="Licensing"/>); 0 until SetLicens is called
        /// </summary>
        static volatile int _license;

        /// <summary>
        /// sets the licence flags, replacing those set before
        /// </summary>
        /// <param name="license">bitwise OR of <see cref="Licensing"/> values</param>
        public static void SetLicens(int license)
        {
            _license = license;
        }

        /// <summary>
        /// basic features (meetings, documents)
        /// </summary>
        public static bool LicenseBasic => Has(Licensing.Basic);

        /// <summary>
        /// voting (polls)
        /// </summary>
        public static bool LicenseVoting => Has(Licensing.Voting);

        /// <summary>
        /// electronic signature documents
        /// </summary>
        public static bool LicenseElectronicSignature => Has(Licensing.ElectronicSignature);

        /// <summary>
        /// feedback and collaboration documents
        /// </summary>
        public static bool LicenseFeedbackCollaboration => Has(Licensing.FeedbackAndCollaboration);

        /// <summary>
        /// task management (project tasks)
        /// </summary>
        public static bool LicenseTaskManagement => Has(Licensing.TaskManagement);

        /// <summary>
        /// meeting minutes and vote results of agenda items
        /// </summary>
        public static bool LicenseMeetingMinutes => Has(Licensing.MeetingMinutes);

        /// <summary>
        /// tells whether a feature flag is set
        /// </summary>
        /// <param name="feature"></param>
        /// <returns></returns>
        static bool Has(Licensing feature)
        {
            return ((Licensing)_license & feature) == feature;
        }
    }
}
