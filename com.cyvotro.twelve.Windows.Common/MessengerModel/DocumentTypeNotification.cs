namespace com.cyvotro.twelve.Windows.Common.MessengerModel
{
    /// <summary>
    /// Create a new DocumentTypeNotification class 
    /// </summary>
    public class DocumentTypeNotification : BaseNotification
    {
       
    }
}
