using System;

namespace com.cyvotro.twelve.Windows.Data {
    /// <summary>
    /// Action "In progress" Event arguments.
    /// </summary>
    public class InProgressEventArgs : EventArgs {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="InProgressEventArgs"/> is running.
        /// </summary>
        /// <value>
        ///   <c>true</c> if running; otherwise, <c>false</c>.
        /// </value>
        public bool IsRunning { get; set; }
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; set; }
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string Message { get; set; }
    }
}
