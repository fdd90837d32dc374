/*
 * Maps a task document to the taskdocument table and adapts it to SynchronizableDocumentBase. The
 * base bookmark and content members point at this class's own typed navigations. Replacing either
 * navigation therefore raises both the base name and the typed name. The type label is read from
 * the translations singleton, Information is always empty and SearchDate is always null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using System;
using System.Collections.Generic;
using com.cyvotro.twelve.Windows.Data.Helper;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("taskdocument")]
    public class TaskDocument : SynchronizableDocumentBase
    {
        #region Private Members

        private Int32 _id;

        #endregion // Private Members

        #region Ctor

        public TaskDocument()
        {
            // A new task document starts with an empty bookmark set, which BaseBookmarks then
            // returns.
            Bookmarks = new HashSet<Bookmark>();
        }

        #endregion // Ctor

        #region Interface

        /// <summary>
        /// The caller must supply a unique key, because DatabaseGeneratedOption.None stops the
        /// database from generating one.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Column("idtaskdocument")]
        public override Int32 Id
        {
            get { return _id; }
            set
            {
                if (_id == value)
                    return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        public virtual ICollection<Bookmark> Bookmarks
        {
            get { return _bookmarks; }
            set
            {
                if (Equals(_bookmarks, value))
                    return;
                _bookmarks = value;
                // BaseBookmarks is just a view of this property, so it is notified as well.
                OnPropertyChanged("BaseBookmarks");
                OnPropertyChanged("Bookmarks");
            }
        }
        private ICollection<Bookmark> _bookmarks;

        public override ICollection<Bookmark> BaseBookmarks
        {
            get { return Bookmarks; }
        }

        public override string Information
        {
            get { return string.Empty; }
        }

        public override String Type
        {
            // The text is fetched again on each read, so it reflects the current state of the
            // translations.
            get { return Translations.Instance.LabelTaskDocument; }
        }

        public override Nullable<DateTime> SearchDate
        {
            get { return null; }
        }

        public override DocumentContentBase BaseDocumentContent
        {
            // Returns null until TaskDocumentContent is loaded or assigned.
            get { return TaskDocumentContent; }
        }

        /// <summary>
        /// Kept separately from the navigation. Assigning one does not update the other.
        /// </summary>
        [Column("idtaskdocumentcontent")]
        public Int32 IdTaskDocumentContent
        {
            get { return _idTaskDocumentContent; }
            set
            {
                if (_idTaskDocumentContent == value)
                    return;
                _idTaskDocumentContent = value;
                OnPropertyChanged("IdTaskDocumentContent");
            }
        }
        private Int32 _idTaskDocumentContent;

        [ForeignKey("idtaskdocumentcontent")]
        public virtual TaskDocumentContent TaskDocumentContent
        {
            get { return _taskDocumentContent; }
            set
            {
                if (Equals(_taskDocumentContent, value))
                    return;
                _taskDocumentContent = value;
                // Raised first because the base content member reads this navigation.
                OnPropertyChanged("BaseDocumentContent");
                OnPropertyChanged("TaskDocumentContent");
            }
        }
        private TaskDocumentContent _taskDocumentContent;

        #endregion // Interface
    }
}
