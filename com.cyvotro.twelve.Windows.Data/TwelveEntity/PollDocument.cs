/*
 * Maps a poll document to the polldocument table as a DocumentBase entity whose setters report
 * changes. Each persisted property stores its value in a private field and calls OnPropertyChanged
 * only when the value really differs, so assigning the same value again raises nothing. The
 * navigation setters also announce the read-only overrides built on them (SearchDate,
 * BaseBookmarks and BaseDocumentContent), because those getters only forward to Poll, Bookmarks
 * and PollDocumentContent.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using com.cyvotro.twelve.Windows.Data.Helper;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("polldocument")]
    public class PollDocument : DocumentBase
    {
        #region Attributes
        /// <summary>
        /// Starts with an empty HashSet so Bookmarks is not null on a new instance. The assignment
        /// goes through the setter, which sees null and a new set as different and so raises both
        /// notifications.
        /// </summary>
        public PollDocument()
        {
            Bookmarks = new HashSet<Bookmark>();
        }

        int _Id;

        private int _IdPoll;

        private int? _SortOrder;

        private Poll _Poll;

        private ICollection<Bookmark> _Bookmarks;

        private int _IdPollDocumentContent;

        private PollDocumentContent _PollDocumentContent;
        #endregion

        #region Properties
        #region Database

        /// <summary>
        /// DatabaseGeneratedOption.None means the database does not generate this key, so the code
        /// must assign Id before the row is inserted.
        /// </summary>
        [Column("idpolldocument")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Key]
        public override int Id
        {
            get { return _Id; }
            set
            {
                if (_Id == value)
                {
                    return;
                }
                _Id = value;
                OnPropertyChanged("Id");
            }
        }

        [Column("idpoll")]
        public int IdPoll
        {
            get { return _IdPoll; }
            set
            {
                if (_IdPoll == value)
                {
                    return;
                }
                _IdPoll = value;
                OnPropertyChanged("IdPoll");
            }
        }

        [Column("sortorder")]
        [Index]
        public int? SortOrder
        {
            get { return _SortOrder; }
            set
            {
                // Uses lifted equality on int?, so null against null counts as equal and returns
                // early, while null against 0 counts as a change and notifies.
                if (_SortOrder == value)
                {
                    return;
                }
                _SortOrder = value;
                OnPropertyChanged("SortOrder");
            }
        }
        #endregion

        #region ForeignKeys

        [ForeignKey("idpoll")]
        public virtual Poll Poll
        {
            get { return _Poll; }
            set
            {
                // Static object.Equals treats two nulls as equal and otherwise defers to the
                // Equals of the current Poll.
                if (Equals(_Poll, value))
                {
                    return;
                }
                _Poll = value;
                // SearchDate is read through Poll, so a new poll reference also changes
                // SearchDate.
                OnPropertyChanged("SearchDate");
                OnPropertyChanged("Poll");

            }
        }

        public virtual ICollection<Bookmark> Bookmarks
        {
            get { return _Bookmarks; }
            set
            {
                if (Equals(_Bookmarks, value))
                {
                    return;
                }
                _Bookmarks = value;
                OnPropertyChanged("BaseBookmarks");
                OnPropertyChanged("Bookmarks");
            }
        }
        #endregion

        #region normal properties
        public override ICollection<Bookmark> BaseBookmarks
        {
            get { return Bookmarks; }
        }
        public override string Information { get { return Title; } }
        public override string Type { get { return Translations.Instance.LabelPoll; } }

        /// <summary>
        /// Dereferences Poll without a check, so Poll must be set before this is read.
        /// </summary>
        public override System.DateTime? SearchDate { get { return Poll.CalendarDate; } }

        [Column("idpolldocumentcontent")]
        public int IdPollDocumentContent
        {
            get { return _IdPollDocumentContent; }
            set
            {
                if (_IdPollDocumentContent == value)
                    return;

                _IdPollDocumentContent = value;
                OnPropertyChanged("IdPollDocumentContent");
            }
        }

        [ForeignKey("idpolldocumentcontent")]
        public virtual PollDocumentContent PollDocumentContent
        {
            get { return _PollDocumentContent; }
            set
            {
                if (Equals(_PollDocumentContent, value))
                    return;

                _PollDocumentContent = value;
                // Announced together with the navigation because BaseDocumentContent returns
                // PollDocumentContent.
                OnPropertyChanged("BaseDocumentContent");
                OnPropertyChanged("PollDocumentContent");
            }
        }

        public override DocumentContentBase BaseDocumentContent
        {
            get { return PollDocumentContent;  }
        }
        #endregion
        #endregion
    }
}
