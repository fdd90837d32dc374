using System;


namespace com.cyvotro.twelve.Windows.Common.MessengerModel
{
    /// <summary>
    /// The notification to be raised when a hyperlink has been clicked in a RichTextBox
    /// </summary>
    public class LinkNotification
    {
        #region Properties
        /// <summary>
        /// Gets or Sets the Uniform Resource Locator.
        /// </summary>
        public string Uri { get; set; }
        #endregion
    }
}
