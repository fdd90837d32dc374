namespace com.cyvotro.twelve.Windows.Common.Enums
{
    /// <summary>
    /// Create a new enum class 
    /// </summary>
    public enum PollItemDecision
    {
        /// <summary>
        /// Explicit values; zero means no outcome yet, the enum default.
        /// </summary>
        OnGoing = 0,
        NotValid = 1,
        Yes = 2,
        No = 3,
        Undecided = 4
    }
}
