namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    /// <summary>
    /// Whether enough members have voted on a poll item (see PollItem.Validity). It is computed,
    /// never stored.
    /// </summary>
    public enum PollItemValidity
    {
        /// <summary>
        /// The poll is still running and the minimum share of votes has not been reached yet.
        /// </summary>
        NotValidYet = 0,

        /// <summary>
        /// The minimum share of votes has been reached.
        /// </summary>
        Valid = 1,

        /// <summary>
        /// The poll has ended without reaching the minimum share of votes, or no minimum is set.
        /// </summary>
        NotValid = 2
    }
}
