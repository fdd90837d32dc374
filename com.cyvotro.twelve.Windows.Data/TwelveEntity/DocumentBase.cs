using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    /// <summary>
    /// Base of every document kind: Document, InformationDocument and MyFile (through
    /// SortableDocumentBase), SignatureDocument, TaskDocument and CollaborationDocument (through
    /// SynchronizableDocumentBase), Poll, PollDocument and ProjectTaskDocument. The columns declared
    /// here are repeated in the table of each kind. Bookmarks and content are reached through the
    /// abstract BaseBookmarks and BaseDocumentContent, which each kind maps onto its own navigation
    /// properties.
    /// </summary>
    public abstract class DocumentBase : TwelveEntityBase, ISearchable
    {
        #region Attributes

        private string _title;

        private string _physicalType;

        private DateTime? _viewDate;

        private DateTime? _syncDate;

        private bool? _showInOverview;

        #endregion

        #region Properties

        /// <summary>
        /// Title of the document.
        /// </summary>
        [Column("title")]
        public string Title
        {
            get { return _title; }
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// File extension of the document including the dot, for example ".pdf".
        /// </summary>
        [Column("physicaltype")]
        public string PhysicalType
        {
            get { return _physicalType; }
            set
            {
                if (string.Equals(_physicalType, value, StringComparison.Ordinal))
                {
                    return;
                }
                _physicalType = value;
                OnPropertyChanged("PhysicalType");
            }
        }

        /// <summary>
        /// When the user last opened the document; null while it is unread.
        /// </summary>
        [Column("viewdate")]
        public DateTime? ViewDate
        {
            get { return _viewDate; }
            set
            {
                if (Nullable.Equals(_viewDate, value))
                {
                    return;
                }
                _viewDate = value;
                OnPropertyChanged("ViewDate");
            }
        }

        /// <summary>
        /// When the document content was last received from the server.
        /// </summary>
        [Column("syncdate")]
        public DateTime? SyncDate
        {
            get { return _syncDate; }
            set
            {
                if (Nullable.Equals(_syncDate, value))
                {
                    return;
                }
                _syncDate = value;
                OnPropertyChanged("SyncDate");
            }
        }

        /// <summary>
        /// Whether the document is listed in the annotations overview. Saving annotations sets it;
        /// removing the document from the overview clears it. Null counts as not shown.
        /// </summary>
        [Column("showinoverview")]
        public bool? ShowInOverview
        {
            get { return _showInOverview; }
            set
            {
                if (Nullable.Equals(_showInOverview, value))
                {
                    return;
                }
                _showInOverview = value;
                OnPropertyChanged("ShowInOverview");
            }
        }

        #endregion

        #region Abstract members

        /// <summary>
        /// The bookmarks of the document: each kind returns its own Bookmarks navigation
        /// collection. Not mapped: the relationship is mapped through that collection, and without
        /// the attribute EF would take this read-only collection for a second relationship.
        /// </summary>
        [NotMapped]
        public abstract ICollection<Bookmark> BaseBookmarks { get; }

        /// <summary>
        /// The bookmarks as a tree for the home page's list: the top-level bookmarks by page, each
        /// with the bookmarks below it.
        /// </summary>
        [NotMapped]
        public IEnumerable<Utility.Extensions.HierarchyNode<Bookmark>> BookmarkHierarchy =>
            BaseBookmarks.Where(b => b.IdParent == null).OrderBy(b => b.Page)
                .Select(b => new Utility.Extensions.HierarchyNode<Bookmark>(b, c => c.Children.OrderBy(x => x.Page)))
                .ToList();

        /// <summary>
        /// Additional text shown in lists and search results, for example the meeting title.
        /// </summary>
        [NotMapped]
        public abstract string Information { get; }

        /// <summary>
        /// Readable kind of the document, for example the document type or "Poll".
        /// </summary>
        [NotMapped]
        public abstract string Type { get; }

        /// <summary>
        /// Date the document is listed under in the search results; null when the kind has none.
        /// </summary>
        [NotMapped]
        public abstract DateTime? SearchDate { get; }

        /// <summary>
        /// The content row of the document: each kind returns its own content navigation property.
        /// It is null until that navigation property is loaded.
        /// </summary>
        [NotMapped]
        public abstract DocumentContentBase BaseDocumentContent { get; }

        #endregion

        #region Computed properties

        /// <summary>
        /// True when the content holds annotations of the user (non-empty AnnotationData). The
        /// annotations the document arrived with (InitialAnnotationData) do not count.
        /// </summary>
        [NotMapped]
        public virtual bool HasAnnotations
        {
            get
            {
                var content = BaseDocumentContent;
                return content != null && content.AnnotationData != null && content.AnnotationData.Length > 0;
            }
        }

        /// <summary>
        /// True when the document has at least one bookmark.
        /// </summary>
        [NotMapped]
        public virtual bool HasBookmarks
        {
            get
            {
                var bookmarks = BaseBookmarks;
                return bookmarks != null && bookmarks.Any();
            }
        }

        #endregion
    }
}
