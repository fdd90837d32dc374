namespace com.cyvotro.twelve.Windows.Data {   
    /// <summary>
    /// Holds one count per Id; no check is made that Count is non-negative.
    /// </summary>
    public class DocCount {
        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        public int Id {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        public int Count {
            get;
            set;
        }
    }
}
