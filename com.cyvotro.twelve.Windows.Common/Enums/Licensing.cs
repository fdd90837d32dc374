using System;

namespace com.cyvotro.twelve.Windows.Common.Enums
{
    /// <summary>
    /// Values are powers of two so features combine with bitwise OR.
    /// </summary>
    [Flags]
    public enum Licensing
    {
        None = 0,
        Basic = 1,
        Voting = 2,
        ElectronicSignature = 4,
        FeedbackAndCollaboration = 8,
        TaskManagement = 16,
        MeetingMinutes = 32

    }
}
