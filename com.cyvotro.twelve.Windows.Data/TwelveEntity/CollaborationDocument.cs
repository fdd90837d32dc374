/*
 * Maps a collaboration document: a SynchronizableDocumentBase row with an optional sender Person,
 * an origin table and id, an indexed GUID and an answer flag. It also has a non-nullable link to
 * its CollaborationDocumentContent. It owns a Collaborations collection, from which it derives its
 * answer list and its read and unread counts. It owns a Bookmarks collection too, which it exposes
 * to the base class as BaseBookmarks. Derived values are recomputed on every read but are only
 * re-announced when a whole collection or the content object is replaced.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Linq;


using com.cyvotro.twelve.Windows.Data.Helper;
using SQLite.CodeFirst;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("collaborationdocument")]
    public class CollaborationDocument : SynchronizableDocumentBase
    {
        /// <summary>
        /// Starting with empty HashSets lets the count and answer properties work on a new, unsaved
        /// document. Entity Framework may substitute its own collections when it loads the row.
        /// </summary>
        public CollaborationDocument()
        {
            Collaborations = new HashSet<Collaboration>();
            Bookmarks = new HashSet<Bookmark>();
        }
        
        [Column("idcollaborationdocument")]
        [Key]
        [Autoincrement]
        public override int Id
        {
            get { return _idcollaborationdocument; }
            set
            {
                if (_idcollaborationdocument == value) return;
                _idcollaborationdocument = value;
                OnPropertyChanged("Id");
            }
        }

        
        [Column("idsenderperson")]
        public int? IdSenderPerson
        {
            get { return _idsenderperson; }
            set
            {
                if (Equals(_idsenderperson, value)) return;
                _idsenderperson = value;
                OnPropertyChanged("IdSenderPerson");
            }
        }

        /// <summary>
        /// This is a plain nullable int with no navigation property or foreign key attribute, so no
        /// relationship is declared for it here.
        /// </summary>
        [Column("originalcollaborationid")]
        public int? OriginalCollaborationId
        {
            get { return _originalcollaborationid; }
            set
            {
                if (_originalcollaborationid == value) return;
                _originalcollaborationid = value;
                OnPropertyChanged("OriginalCollaborationId");
            }
        }

        
        [Column("origintable")]
        public string OriginTable
        {
            get { return _origintable; }
            set
            {
                if (String.Equals(_origintable, value, StringComparison.Ordinal)) return;
                _origintable = value;
                OnPropertyChanged("OriginTable");
            }
        }

        [Column("idorigintable")]
        public int? IdOriginTable
        {
            get { return _idorigintable; }
            set
            {
                if (Equals(_idorigintable, value)) return;
                _idorigintable = value;
                OnPropertyChanged("IdOriginTable");
            }
        }

        

        [Column("collaborationguid"), Index()]
        public string CollaborationGuid
        {
            get { return _collaborationGuid; }
            set
            {
                if (_collaborationGuid == value) return;
                _collaborationGuid = value;
                OnPropertyChanged("CollaborationGuid");
            }
        }

        [ForeignKey("idsenderperson")]
        public virtual Person SenderPerson
        {
            get { return _senderperson; }
            set
            {
                if (Equals(_senderperson, value)) return;
                _senderperson = value;
                OnPropertyChanged("SenderPerson");
            }
        }
        
        /// <summary>
        /// The property is named IsAnswers and maps to the isanswer column. IsAnswers is also the
        /// name passed to OnPropertyChanged, so bindings must use it.
        /// </summary>
        [Column("isanswer")]
        public bool? IsAnswers
        {
            get { return _isanswer; }
            set
            {
                if (Equals(_isanswer, value)) return;
                _isanswer = value;
                OnPropertyChanged("IsAnswers");
            }
        }

        

        public virtual ICollection<Collaboration> Collaborations
        {
            get { return _collaborations; }
            set
            {
                // Replacing the collection re-announces every property derived from it, then
                // Collaborations itself. Adding or removing items in the existing collection calls
                // none of these, so bound counts are not refreshed by this class.
                if (Equals(_collaborations, value)) return;
                _collaborations = value;
                OnPropertyChanged("CollaborationsCount");
                OnPropertyChanged("Answers");
                OnPropertyChanged("UnreadAnswersCount");
                OnPropertyChanged("HasUnreadAnswers");
                OnPropertyChanged("UnreadAnswers");
                OnPropertyChanged("AnswersCount");
                OnPropertyChanged("Collaborations");
            }
        }

        

        public virtual ICollection<Bookmark> Bookmarks
        {
            get { return _bookmarks; }
            set
            {
                // BaseBookmarks simply returns Bookmarks, so its change is announced together with
                // the Bookmarks change.
                if (Equals(_bookmarks, value)) return;
                _bookmarks = value;
                OnPropertyChanged("BaseBookmarks");
                OnPropertyChanged("Bookmarks");
            }
        }


        /// <summary>
        /// Overrides the base class's bookmark accessor with this entity's own mapped collection.
        /// It has no setter.
        /// </summary>
        public override ICollection<Bookmark> BaseBookmarks
        {
            get { return Bookmarks; }
        }

        public int CollaborationsCount
        {
            // Counts every linked collaboration, including those without an answer. It throws
            // NullReferenceException if Collaborations was set to null.
            get { return Collaborations.Count; }
        }

        public IEnumerable<CollaborationDocument> Answers
        {
            // This is a deferred query, so each enumeration walks Collaborations again and skips
            // entries whose Answer is null. With lazy loading, reading Answer may load each answer
            // document from the database.
            get { return Collaborations.Where(c => c.Answer != null).Select(c => c.Answer); }
        }

        public int UnreadAnswersCount
        {
            get
            {
                if (Answers == null)
                {
                    return 0;
                }
                // An answer counts as unread while its ViewDate is null. For example, three
                // collaborations, two of them with answers and one of those answers with a null
                // ViewDate, give AnswersCount 2, UnreadAnswersCount 1 and HasUnreadAnswers true.
                return Answers.Count(c => c.ViewDate == null);
            }
        }

        public bool HasUnreadAnswers
        {
            get { return UnreadAnswersCount > 0; }
        }

        public IEnumerable<CollaborationDocument> UnreadAnswers
        {
            // This uses the same filter as UnreadAnswersCount but returns a deferred sequence. The
            // result reflects the collection when it is enumerated, not when the property was
            // read.
            get { return Answers.Where(c => c.ViewDate == null); }
        }

        public int AnswersCount
        {
            get
            {
                if (Answers == null)
                {
                    return 0;
                }
                return Answers.Count();
            }
        }

        /// <summary>
        /// Collaboration documents supply no extra information text and no search date, so
        /// base-class code reading these gets an empty string and null respectively.
        /// </summary>
        public override string Information
        {
            get { return string.Empty; }
        }

        public override string Type
        {
            // The label is read from Translations.Instance on each access, so it follows whatever
            // that singleton holds at that moment.
            get { return Translations.Instance.LabelCollaborationDocument; }
        }

        public override DateTime? SearchDate
        {
            get { return null; }
        }

        /// <summary>
        /// Exposes the typed content through the base class's content accessor. It returns null
        /// until the content is set or loaded.
        /// </summary>
        public override DocumentContentBase BaseDocumentContent
        {
            get { return CollaborationDocumentContent; }
        }

        /// <summary>
        /// This is non-nullable, so each document references a content row.
        /// CollaborationDocumentContent stores IdCollaborationDocument pointing back, and the two
        /// ids are set independently.
        /// </summary>
        [Column("idcollaborationdocumentcontent")]
        public int IdCollaborationDocumentContent
        {
            get { return _idCollaborationDocumentContent; }
            set
            {
                if (_idCollaborationDocumentContent == value) return;
                _idCollaborationDocumentContent = value;
                OnPropertyChanged("IdCollaborationDocumentContent");
            }
        }

        
        [ForeignKey("idcollaborationdocumentcontent")]
        public virtual CollaborationDocumentContent CollaborationDocumentContent
        {
            get { return _collaborationDocumentContent; }
            set
            {
                if (Equals(_collaborationDocumentContent, value)) return;
                _collaborationDocumentContent = value;
                // BaseDocumentContent reads this property, so it is announced as changed too.
                OnPropertyChanged("BaseDocumentContent");
                OnPropertyChanged("CollaborationDocumentContent");
            }
        }

        private int _idcollaborationdocument;

        private int? _idsenderperson;

        private int? _originalcollaborationid;

        private string _origintable;

        private int? _idorigintable;

        private string _collaborationGuid;

        private Person _senderperson;

        private bool? _isanswer;

        private ICollection<Collaboration> _collaborations;

        private ICollection<Bookmark> _bookmarks;

        private int _idCollaborationDocumentContent;

        private CollaborationDocumentContent _collaborationDocumentContent;
    }
}
