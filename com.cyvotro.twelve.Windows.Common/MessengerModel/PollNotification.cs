namespace com.cyvotro.twelve.Windows.Common.MessengerModel
{
    /// <summary>
    /// Create a new PollNotification class 
    /// </summary>
    public class PollNotification : BaseNotification
    {
        
    }
}
