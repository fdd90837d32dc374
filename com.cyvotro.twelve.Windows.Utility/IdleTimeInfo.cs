using System;

namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// how long the user has not used keyboard or mouse, as read by <see cref="IdleTimeDetector"/>
    /// </summary>
    public class IdleTimeInfo
    {
        /// <summary>
        /// creates the information
        /// </summary>
        /// <param name="idleTime"></param>
        internal IdleTimeInfo(TimeSpan idleTime)
        {
            IdleTime = idleTime;
        }

        /// <summary>
        /// time since the last keyboard or mouse input of the session
        /// </summary>
        public TimeSpan IdleTime { get; }
    }
}
