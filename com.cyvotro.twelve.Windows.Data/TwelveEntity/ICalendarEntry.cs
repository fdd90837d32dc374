using System;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    /// <summary>
    /// An entry of the calendar views: a Meeting or a Poll. The views group the entries by Date and
    /// tell the two kinds apart by IsMeeting and IsPoll.
    /// </summary>
    public interface ICalendarEntry
    {
        /// <summary>
        /// Key of the meeting or poll; used to find the selected entry again after a reload.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Title shown on the calendar tile and as the dialog caption.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Calendar day of the entry; the views group by it.
        /// </summary>
        DateTime? Date { get; }

        /// <summary>
        /// True for a meeting.
        /// </summary>
        bool IsMeeting { get; }

        /// <summary>
        /// True for a poll.
        /// </summary>
        bool IsPoll { get; }

        /// <summary>
        /// Committee of the meeting or poll; the meetings page filters by it.
        /// </summary>
        int IdCommittee { get; }
    }
}
