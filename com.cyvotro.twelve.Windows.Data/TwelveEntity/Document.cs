using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    /// <summary>
    /// Model class for document table.
    /// </summary>
    [Table("document")]
    public class Document : SortableDocumentBase, IFlagged
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        public Document()
        {
            Bookmarks = new HashSet<Bookmark>();
        }

        #region Properties

        private int _id;

        /// <summary>
        /// Gets or sets the Id value.
        /// </summary>
        [Key, Column("iddocument"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public override int Id
        {
            get { return _id; }
            set
            {
                if (_id == value)
                {
                    return;
                }

                _id = value;
                OnPropertyChanged("Id");
            }
        }

        private int _idDocumentType;

        /// <summary>
        /// Gets or sets the IdDocumentType value.
        /// </summary>
        [Column("iddocumenttype")]
        public int IdDocumentType
        {
            get { return _idDocumentType; }
            set
            {
                if (_idDocumentType == value)
                {
                    return;
                }

                _idDocumentType = value;
                OnPropertyChanged("IdDocumentType");
            }
        }

        /// <summary>
        /// This field backs IdMeeting; _meeting holds the Meeting navigation object.
        /// </summary>
        private int _idMeeting;

        /// <summary>
        /// Gets or sets the IdMeeting value.
        /// </summary>
        [Column("idmeeting")]
        public int IdMeeting
        {
            get { return _idMeeting; }
            set
            {
                if (_idMeeting == value)
                {
                    return;
                }

                _idMeeting = value;
                OnPropertyChanged("IdMeeting");
            }
        }

        private Meeting _meeting;

        /// <summary>
        /// Gets or sets the Meeting value.
        /// </summary>
        [ForeignKey("idmeeting")]
        public virtual Meeting Meeting
        {
            get { return _meeting; }
            set
            {
                if (Equals(_meeting, value))
                {
                    return;
                }

                _meeting = value;

                // Information and SearchDate are read through Meeting, so they are announced again
                // whenever the meeting object is replaced.
                OnPropertyChanged("Information");
                OnPropertyChanged("SearchDate");

                OnPropertyChanged("Meeting");
            }
        }

        private int? _idAgenda;

        /// <summary>
        /// Gets or sets the IdAgenda value.
        /// </summary>
        [Column("idagenda")]
        public int? IdAgenda
        {
            get { return _idAgenda; }
            set
            {
                if (Nullable.Equals(_idAgenda, value))
                {
                    return;
                }

                _idAgenda = value;
                OnPropertyChanged("IdAgenda");
            }
        }

        private Agenda _agenda;
        /// <summary>
        /// Gets or sets the Agenda value.
        /// </summary>
        [ForeignKey("idagenda")]
        public virtual Agenda Agenda
        {
            get { return _agenda; }
            set
            {
                if (Equals(_agenda, value))
                {
                    return;
                }

                _agenda = value;
                OnPropertyChanged("Agenda");
            }
        }

        private DocumentType _documentType;

        /// <summary>
        /// Gets or sets the DocumentType value.
        /// </summary>
        [ForeignKey("iddocumenttype")]
        public virtual DocumentType DocumentType
        {
            get { return _documentType; }
            set
            {
                if (Equals(_documentType, value))
                {
                    return;
                }

                _documentType = value;
                // Type is derived from DocumentType.DisplayText, so it is announced along with
                // DocumentType.
                OnPropertyChanged("Type");
                OnPropertyChanged("DocumentType");
            }
        }
        #endregion

        private int? _idCollaborationDocument;

        /// <summary>
        /// Gets or sets the IdCollaborationDocument value.
        /// </summary>
        [Column("idcollaborationdocument")]
        public int? IdCollaborationDocument
        {
            get { return _idCollaborationDocument; }
            set
            {
                if (Nullable.Equals(_idCollaborationDocument, value))
                {
                    return;
                }

                _idCollaborationDocument = value;
                OnPropertyChanged("IdCollaborationDocument");
            }
        }

        private CollaborationDocument _collaborationDocument;

        /// <summary>
        /// Gets or sets the CollaborationDocument value.
        /// </summary>
        [ForeignKey("idcollaborationdocument")]
        public virtual CollaborationDocument CollaborationDocument
        {
            get { return _collaborationDocument; }
            set
            {
                if (Equals(_collaborationDocument, value))
                {
                    return;
                }

                _collaborationDocument = value;
                // IsCollaboration depends only on this navigation object, not on
                // IdCollaborationDocument. Setting only the id leaves IsCollaboration unchanged
                // until the object is loaded.
                OnPropertyChanged("IsCollaboration");
                OnPropertyChanged("CollaborationDocument");
            }
        }

        /// <summary>
        /// Indicates if the document is a collaboration document.
        /// </summary>
        public bool IsCollaboration
        {
            get { return CollaborationDocument != null; }
        }

        private ICollection<Bookmark> _bookmarks;

        /// <summary>
        /// All Bookmarks of this Document
        /// </summary>
        public virtual ICollection<Bookmark> Bookmarks
        {
            get { return _bookmarks; }
            set
            {
                if (Equals(_bookmarks, value))
                {
                    return;
                }

                _bookmarks = value;
                // BaseBookmarks returns this same collection, so both property names are
                // announced.
                OnPropertyChanged("BaseBookmarks");
                OnPropertyChanged("Bookmarks");
            }
        }

        /// <summary>
        /// Returns the Collection of Bookmarks.
        /// </summary>
        public override ICollection<Bookmark> BaseBookmarks
        {
            // This exposes Bookmarks to the base class, which has no direct access to the
            // Bookmarks navigation property.
            get { return Bookmarks; }
        }

        /// <summary>
        /// Gets the Information property. (see base class)
        /// </summary>
        public override string Information
        {
            // This throws if Meeting is not loaded. The same applies to SearchDate with Meeting
            // and to Type with DocumentType.
            get { return Meeting.Title; }
        }

        /// <summary>
        /// Gets the DocumentType text.
        /// </summary>
        public override string Type
        {
            get { return DocumentType.DisplayText; }
        }


        /// <summary>
        /// Gets the BeginDate of attached Meeting.
        /// </summary>
        public override DateTime? SearchDate
        {
            get { return Meeting.BeginDate; }
        }

        /// <summary>
        /// Gets the Content property. (see base class)
        /// </summary>
        public override DocumentContentBase BaseDocumentContent
        {
            // This returns null until DocumentContent is loaded, even when IdDocumentContent is
            // set.
            get { return DocumentContent; }
        }


        private int _idDocumentContent;

        /// <summary>
        /// Gets or sets the IdDocumentContent value.
        /// </summary>
        [Column("iddocumentcontent")]
        public int IdDocumentContent
        {
            get { return _idDocumentContent; }
            set
            {
                if (_idDocumentContent == value)
                {
                    return;
                }

                _idDocumentContent = value;
                OnPropertyChanged("IdDocumentContent");
            }
        }

        private DocumentContent _documentContent;

        /// <summary>
        /// Gets or sets the DocumentContent value.
        /// </summary>
        [ForeignKey("iddocumentcontent")]
        public virtual DocumentContent DocumentContent
        {
            get { return _documentContent; }
            set
            {
                if (Equals(_documentContent, value))
                {
                    return;
                }

                _documentContent = value;
                // BaseDocumentContent forwards to this property, so both names are announced.
                OnPropertyChanged("BaseDocumentContent");
                OnPropertyChanged("DocumentContent");
            }
        }

        private bool? _isFlag;
        /// <summary>
        /// Gets or sets the IsFlag value.
        /// </summary>
        [Column("isFlag")]
        public bool? IsFlag
        {
            get { return _isFlag; }
            set
            {
                if (Nullable.Equals(_isFlag, value))
                {
                    return;
                }

                _isFlag = value;
                OnPropertyChanged("IsFlag");
            }
        }

        public override void Refresh()
        {
            // IsFlag is announced first, and base.Refresh runs afterwards.
            this.OnPropertyChanged("IsFlag");
            base.Refresh();
        }
    }
}
