namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    /// <summary>
    /// State of a poll for the signed-in member (see Poll.UpdateStatus). Poll.Status stores the
    /// number, so the values are explicit and must not be changed; a null Status reads as
    /// NotStarted.
    /// </summary>
    public enum PollStatus
    {
        /// <summary>
        /// The voting phase has not begun (or the dates are missing).
        /// </summary>
        NotStarted = 0,

        /// <summary>
        /// Voting is open and the member has not voted yet.
        /// </summary>
        Open = 1,

        /// <summary>
        /// Voting is open; the member has voted on some items, but not on all of them.
        /// </summary>
        Incomplete = 2,

        /// <summary>
        /// Voting is open; the member has voted, but not every vote has been transferred to the
        /// server yet.
        /// </summary>
        NotSubmitted = 3,

        /// <summary>
        /// Voting is open; every item is voted on and every vote has been transferred.
        /// </summary>
        Complete = 4,

        /// <summary>
        /// The voting phase is over.
        /// </summary>
        Ended = 5,

        /// <summary>
        /// The poll has been closed; no more votes are taken.
        /// </summary>
        Closed = 6,

        /// <summary>
        /// The member's access to the poll has been withdrawn; no more votes are taken.
        /// </summary>
        AccessRemoved = 7
    }
}
