/*
 * Base notification holding an untyped document type that derived notifications inherit.
 */
namespace com.cyvotro.twelve.Windows.Common.MessengerModel
{
    public class BaseNotification
    {
        #region Properties
        public object DocumentType { get; set; }

        #endregion
    }
}
