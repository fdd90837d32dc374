namespace com.cyvotro.twelve.Windows.Common.MessengerModel
{
    /// <summary>
    /// The notification to be raised when a hyperlink has been clicked in a RichTextBox and Error has Occured
    /// </summary>
    public class LinkErrorNotification
    {
        /// <summary>
        ///Added for error screen
        /// </summary>
        public LinkErrorNotification()
        {

        }
    }
}
