namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;
    using com.cyvotro.twelve.Windows.Data.Service;
    /// <summary>
    /// Category record for the documenttype table, with viewing rights, an optional parent and
    /// unread counts for its documents and information documents.
    /// </summary>
    [Table("documenttype")]
    public class DocumentType : TwelveEntityBase
    {
        #region Primitive Properties
        /// <summary>
        /// The key is supplied by the caller, never by the database, so records from elsewhere keep
        /// their ids.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Key]
        [Column("iddocumenttype")]
        public override int Id
        {
            get { return this._id; }
            set
            {
                if (this._id == value) return;
            
                this._id = value;
                OnPropertyChanged("Id");
            }
        }

        private int _id;

        [Column("displaytext")]
        public string DisplayText
        {
            get { return this._displayText; }
            set
            {
                if (String.Equals(this._displayText, value, StringComparison.Ordinal))
                    return;
            
                this._displayText = value;
                OnPropertyChanged("DisplayText");
            }
        }

        private string _displayText;

        [Column("sortorder")]
        [Index]
        public int? SortOrder
        {
            get { return this._sortOrder; }
            set
            {
                if (this._sortOrder == value) return;
            
                this._sortOrder = value;
                OnPropertyChanged("SortOrder");
            }
        }

        private int? _sortOrder;

        [Column("displaysortorder")]
        public int? DisplaySortOrder
        {
            get { return this._displaySortOrder; }
            set
            {
                if (this._displaySortOrder == value) return;
            
                this._displaySortOrder = value;
                OnPropertyChanged("DisplaySortOrder");
            }
        }

        private int? _displaySortOrder;

        [Column("allowannotations")]
        public bool? AllowAnnotations
        {
            get { return this._allowAnnotations; }
            set
            {
                if (this._allowAnnotations == value) return;
            
                this._allowAnnotations = value;
                OnPropertyChanged("AllowAnnotations");
            }
        }

        private bool? _allowAnnotations;

        [Column("allowprinting")]
        public bool? AllowPrinting
        {
            get { return this._allowPrinting; }
            set
            {
                if (this._allowPrinting == value) return;
            
                this._allowPrinting = value;
                OnPropertyChanged("AllowPrinting");
            }
        }

        private bool? _allowPrinting;

        [Column("allowsharing")]
        public bool? AllowSharing
        {
            get { return this._allowSharing; }
            set
            {
                if (this._allowSharing == value) return;
            
                this._allowSharing = value;
                OnPropertyChanged("AllowSharing");
            }
        }

        private bool? _allowSharing;

        [Column("documenttypeicon")]
        public byte[] DocumentTypeIcon
        {
            get { return this._documentTypeIcon; }
            set
            {
                // Arrays compare by reference here, so assigning a new array with the same bytes
                // still raises a change notification.
                if (Object.Equals(this._documentTypeIcon, value)) return;
            
                this._documentTypeIcon = value;
                OnPropertyChanged("DocumentTypeIcon");
            }
        }

        private byte[] _documentTypeIcon;

        [Column("parentDocumentType")]
        public int? ParentDocumentType
        {
            get { return this._parentDocumentType; }
            set
            {
                if (this._parentDocumentType == value) return;
            
                this._parentDocumentType = value;
                OnPropertyChanged("ParentDocumentType");
            }
        }

        private int? _parentDocumentType;

        [Column("isItemTree")]
        public bool IsItemTree
        {
            get { return this._isItemTree; }
            set
            {
                if (this._isItemTree == value) return;
            
                this._isItemTree = value;
                OnPropertyChanged("IsItemTree");
            }
        }

        private bool _isItemTree;

        #endregion
        #region Navigation Properties

        /// <summary>
        /// Both collections start empty rather than null, so the unread counts below can enumerate
        /// Documents without a null check.
        /// </summary>
        public DocumentType()
        {
            this.Documents = new HashSet<Document>();
            this.InformationDocuments = new HashSet<InformationDocument>();
        }
        
        public virtual ICollection<Document> Documents
        {
            get { return this._documents; }
            set
            {
                if (Object.Equals(this._documents, value)) return;
            
                this._documents = value;
                // The unread values are derived from this collection, so listeners are told to
                // re-read them along with the collection itself.
                OnPropertyChanged("UnreadDocuments");
                OnPropertyChanged("HasUnreadDocuments");
                OnPropertyChanged("Documents");
            }
        }

        private ICollection<Document> _documents;

        public virtual ICollection<InformationDocument> InformationDocuments
        {
            get { return this._informationDocuments; }
            set
            {
                if (Object.Equals(this._informationDocuments, value)) return;
            
                this._informationDocuments = value;
                OnPropertyChanged("InformationDocuments");
            }
        }

        private ICollection<InformationDocument> _informationDocuments;

        /// <summary>
        /// A document counts as unread while it has no ViewDate; for example, five documents with
        /// two viewed gives 3.
        /// </summary>
        public int UnreadDocuments
        {
            get
            {
                return Documents.Count(d => !d.ViewDate.HasValue);
            }
        }

        public bool HasUnreadDocuments
        {
            get { return UnreadDocuments > 0; }
        }

        /// <summary>
        /// This is not computed from InformationDocuments but asked of InformationDocumentService
        /// for this Id on each read.
        /// </summary>
        public int UnreadInformationDocuments
        {
            get
            {
                return InformationDocumentService.GetCount(this.Id);
            }
        }

        public bool HasUnreadInformationDocuments
        {
            get { return UnreadInformationDocuments > 0; }
        }

        #endregion

        /// <summary>
        /// The service is initialised before the notifications so that listeners re-reading the
        /// counts get values from the refreshed service.
        /// </summary>
        public override void Refresh()
        {
            InformationDocumentService.Init();
            // The derived counts raise no notice when individual documents change, so Refresh is
            // how listeners learn of new totals.
            this.OnPropertyChanged("UnreadDocuments");
            this.OnPropertyChanged("HasUnreadDocuments");
            this.OnPropertyChanged("UnreadInformationDocuments");
            this.OnPropertyChanged("HasUnreadInformationDocuments");
        }
    }
}
