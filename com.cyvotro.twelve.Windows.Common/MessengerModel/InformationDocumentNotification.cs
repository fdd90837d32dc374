/*
 * Licensed features as combinable bit flags, e.g. Voting | TaskManagement = 18; None (0) means no
 * feature.
 */
namespace com.cyvotro.twelve.Windows.Common.MessengerModel
{
    public class InformationDocumentNotification:BaseNotification
    {
        #region Properties

        public int Page { get; set; }

        #endregion
    }
}
