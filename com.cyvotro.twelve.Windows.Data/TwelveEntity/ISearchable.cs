using System;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    /// <summary>
    /// An item of the search result list: every document kind (through DocumentBase) and Agenda.
    /// The columns of the result list are Title, Information, SearchDate, Type and ViewDate.
    /// </summary>
    public interface ISearchable
    {
        /// <summary>
        /// Title of the item.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Additional text shown next to the title, for example the meeting title.
        /// </summary>
        string Information { get; }

        /// <summary>
        /// Readable kind of the item, for example the document type or "Poll".
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Date the item is listed under, for example the begin date of the meeting; null when the
        /// item has none.
        /// </summary>
        DateTime? SearchDate { get; }

        /// <summary>
        /// When the user last opened the item; null while it is unread.
        /// </summary>
        DateTime? ViewDate { get; }
    }
}
