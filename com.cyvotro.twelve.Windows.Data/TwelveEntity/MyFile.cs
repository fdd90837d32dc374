/*
 * Maps a personal file attached to a meeting, with its bookmarks, an optional collaboration
 * document and a content row held in a separate table. It overrides base members of
 * SortableDocumentBase, such as the bookmark list, content, type label and search date, so code
 * working on the base type can handle it like other documents. Each setter returns on an unchanged
 * value and announces the base members that depend on it. Information and SearchDate read through
 * Meeting, so it must be loaded before they are read.
 */
using com.cyvotro.twelve.Windows.Data.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.SQLite;
using SQLite.CodeFirst;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("myfile")]
    public class MyFile : SortableDocumentBase
    {
        /// <summary>
        /// Bookmarks start as an empty set so BaseBookmarks and the meeting's bookmark filter can
        /// call Any on it.
        /// </summary>
        public MyFile()
        {
            Bookmarks = new HashSet<Bookmark>();
        }

        private int _id;
        /// <summary>
        /// The key is assigned by the caller, not generated by the database.
        /// </summary>
        [Column("idmyfile")]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Key]
        public override int Id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// The Meeting navigation names this column in its ForeignKey attribute.
        /// </summary>
        private int _idMeeting;
        [Column("idmeeting")]
        public int IdMeeting
        {
            get { return _idMeeting; }
            set
            {
                if (_idMeeting == value) return;
                _idMeeting = value;
                OnPropertyChanged("IdMeeting");
            }
        }

        private Meeting _Meeting;
        [ForeignKey("idmeeting")]
        public virtual Meeting Meeting
        {
            get { return _Meeting; }
            set
            {
                // Information and SearchDate read through the meeting, so replacing it announces
                // them.
                if (Equals(_Meeting, value)) return;
                _Meeting = value;
                OnPropertyChanged("Information");
                OnPropertyChanged("SearchDate");
                OnPropertyChanged("Meeting");
            }
        }

        private int? _idCollaborationDocument;
        [Column("idcollaborationdocument")]
        public int? IdCollaborationDocument
        {
            get { return _idCollaborationDocument; }
            set
            {
                if (Equals(_idCollaborationDocument, value)) return;
                _idCollaborationDocument = value;
                OnPropertyChanged("IdCollaborationDocument");
            }
        }

        private CollaborationDocument _CollaborationDocument;
        [ForeignKey("idcollaborationdocument")]
        public virtual CollaborationDocument CollaborationDocument
        {
            get
            {
                return _CollaborationDocument;
            }
            set
            {
                if (Equals(_CollaborationDocument, value)) return;
                _CollaborationDocument = value;
                OnPropertyChanged("IsCollaboration");
                OnPropertyChanged("CollaborationDocument");
            }
        }

        public bool IsCollaboration
        {
            get
            {
                // Depends on the loaded navigation object, not on IdCollaborationDocument, so an
                // id whose document is not loaded still gives false.
                return CollaborationDocument != null;
            }
        }

        private ICollection<Bookmark> _bookmarks;
        public virtual ICollection<Bookmark> Bookmarks
        {
            get { return _bookmarks; }
            set
            {
                if (Equals(_bookmarks, value)) return;
                _bookmarks = value;
                OnPropertyChanged("BaseBookmarks");
                OnPropertyChanged("Bookmarks");
            }
        }

        /// <summary>
        /// Base code reaches the bookmarks through this alias, which the Bookmarks setter announces
        /// as well.
        /// </summary>
        public override ICollection<Bookmark> BaseBookmarks => Bookmarks;

        public override string Information => Meeting.Title;

        public override string Type => Translations.Instance.LabelMyFile;

        /// <summary>
        /// Searching uses the meeting's begin date with its time, since the file carries no date of
        /// its own here.
        /// </summary>
        public override DateTime? SearchDate => Meeting.BeginDate;

        /// <summary>
        /// The MyFileContent setter announces this alias.
        /// </summary>
        public override DocumentContentBase BaseDocumentContent => MyFileContent;

        /// <summary>
        /// The MyFileContent navigation names this column in its ForeignKey attribute.
        /// </summary>
        private int _idMyFileContent;
        [Column("idmyfilecontent")]
        public int IdMyFileContent
        {
            get { return _idMyFileContent; }
            set
            {
                if (_idMyFileContent == value) return;
                _idMyFileContent = value;
                OnPropertyChanged("IdMyFileContent");
            }
        }

        private MyFileContent _myFileContent;
        [ForeignKey("idmyfilecontent")]
        public virtual MyFileContent MyFileContent
        {
            get { return _myFileContent; }
            set
            {
                if (Equals(_myFileContent, value)) return;
                _myFileContent = value;
                OnPropertyChanged("BaseDocumentContent");
                OnPropertyChanged("MyFileContent");
            }
        }
    }
}
