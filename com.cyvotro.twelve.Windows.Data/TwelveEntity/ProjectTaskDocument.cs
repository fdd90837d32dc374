/*
 * Maps a row of projecttaskdocument, a file uploaded against a project task, and exposes it
 * through the DocumentBase members so code working on any document can read its bookmarks,
 * content, date and description without knowing the concrete type. Stored columns sit behind
 * setters that skip unchanged values and otherwise report the change by name, and setters whose
 * value feeds a derived base member also announce that member. The file body lives in a separate
 * ProjectTaskDocumentContent row reached through IdProjectTaskDocumentContent, and Bookmarks is
 * created empty in the constructor.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;


namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("projecttaskdocument")]
    public class ProjectTaskDocument : DocumentBase
    {
        private int id;
        private int? webServiceId;
        private string documentGuid;
        private int idProjectTask;
        private ProjectTask projectTask;
        private int idUploadByPerson;
        private Person uploadByPerson;
        private string projectTaskGuid;
        private DateTime uploadDate;
        private string fileName;
        private bool changed;
        private bool deleted;
        private ICollection<Bookmark> bookmarks;

        private int idProjectTaskDocumentContent;
        private ProjectTaskDocumentContent projectTaskDocumentContent;

        public ProjectTaskDocument()
        {
            // Starts with an empty set so BaseBookmarks and callers adding bookmarks to a new
            // document do not meet a null collection; Entity Framework can still replace it
            // through the setter when loading.
            Bookmarks = new HashSet<Bookmark>();
        }

        /// <summary>
        /// DatabaseGeneratedOption.None means the database does not assign this key, so Id must be
        /// set before the row is inserted, unlike the content row, which is auto-incremented.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Key]
        [Column("idprojecttaskdocument")]
        public override int Id
        {
            get { return id; }
            set
            {
                if (id == value) return;

                id = value;
                OnPropertyChanged("Id");
            }
        }


        [Column("webserviceid")]
        public int? WebServiceId
        {
            get { return webServiceId; }
            set
            {
                if (webServiceId == value) return;

                webServiceId = value;
                OnPropertyChanged("WebServiceId");
            }
        }

        [Column("documentguid")]
        public string DocumentGuid
        {
            get { return documentGuid; }
            set
            {
                if (documentGuid == value) return;

                documentGuid = value;
                OnPropertyChanged("DocumentGuid");
            }
        }

        [Column("idprojecttask")]
        public int IdProjectTask
        {
            get { return idProjectTask; }
            set
            {
                if (idProjectTask == value) return;

                idProjectTask = value;
                OnPropertyChanged("IdProjectTask");
            }
        }

        /// <summary>
        /// The key name given here matches the column of IdProjectTask. The setter also announces
        /// Information, because that read-only member is taken from this task's Title.
        /// </summary>
        [ForeignKey("idprojecttask")]
        public virtual ProjectTask ProjectTask
        {
            get { return projectTask; }
            set
            {
                if (projectTask == value) return;

                projectTask = value;
                OnPropertyChanged("Information");
                OnPropertyChanged("ProjectTask");
            }
        }

        [Column("iduploadbyperson")]
        public int IdUploadByPerson
        {
            get { return idUploadByPerson; }
            set
            {
                if (idUploadByPerson == value) return;

                idUploadByPerson = value;
                OnPropertyChanged("IdUploadByPerson");
            }
        }


        [ForeignKey("iduploadbyperson")]
        public virtual Person UploadByPerson
        {
            get { return uploadByPerson; }
            set
            {
                if (uploadByPerson == value) return;

                uploadByPerson = value;
                OnPropertyChanged("UploadByPerson");
            }
        }

        [Column("projecttaskguid")]
        public string ProjectTaskGuid
        {
            get { return projectTaskGuid; }
            set
            {
                if (projectTaskGuid == value) return;

                projectTaskGuid = value;
                OnPropertyChanged("ProjectTaskGuid");
            }
        }

        [Column("uploaddate")]
        public DateTime UploadDate
        {
            get { return uploadDate; }
            set
            {
                if (uploadDate == value) return;

                uploadDate = value;
                // SearchDate is UploadDate seen through the base class, so it is announced first;
                // a view sorting or filtering on SearchDate would otherwise miss the new date.
                OnPropertyChanged("SearchDate");
                OnPropertyChanged("UploadDate");
            }
        }

        [Column("filename")]
        public string FileName
        {
            get { return fileName; }
            set
            {
                if (fileName == value) return;

                fileName = value;
                OnPropertyChanged("FileName");
            }
        }

        [Column("changed")]
        public bool Changed
        {
            get { return changed; }
            set
            {
                if (changed == value) return;

                changed = value;
                OnPropertyChanged("Changed");
            }
        }

        [Column("deleted")]
        public bool Deleted
        {
            get { return deleted; }
            set
            {
                if (deleted == value) return;

                deleted = value;
                OnPropertyChanged("Deleted");
            }
        }

        public virtual ICollection<Bookmark> Bookmarks
        {
            get { return bookmarks; }
            set
            {
                if (bookmarks == value) return;

                bookmarks = value;
                // BaseBookmarks returns this same collection, so replacing the collection must
                // also announce it; adding or removing items inside it raises neither name.
                OnPropertyChanged("BaseBookmarks");
                OnPropertyChanged("Bookmarks");
            }
        }


        public override ICollection<Bookmark> BaseBookmarks
        {
            get { return Bookmarks; }
        }


        /// <summary>
        /// Reads through the ProjectTask navigation, so it needs that object loaded or assigned;
        /// with ProjectTask null the access throws a NullReferenceException.
        /// </summary>
        public override string Information
        {
            get { return ProjectTask.Title; }
        }

        /// <summary>
        /// A fixed label identifying this kind of document to code that handles documents through
        /// DocumentBase.
        /// </summary>
        public override string Type
        {
            get { return "Project Task Document"; }
        }


        /// <summary>
        /// Never null here: the non-nullable UploadDate is converted to DateTime?, so an unset
        /// upload date yields DateTime.MinValue rather than null.
        /// </summary>
        public override DateTime? SearchDate
        {
            get { return UploadDate; }
        }


        /// <summary>
        /// Returns the content row as its base type; the ProjectTaskDocumentContent setter
        /// announces this name too.
        /// </summary>
        public override DocumentContentBase BaseDocumentContent
        {
            get { return ProjectTaskDocumentContent; }
        }


        /// <summary>
        /// Holds the key of the separate content row, whose own Id is assigned by the database; the
        /// content row points back through its IdProjectTaskDocument.
        /// </summary>
        [Column("idprojecttaskdocumentcontent")]
        public int IdProjectTaskDocumentContent
        {
            get { return idProjectTaskDocumentContent; }
            set
            {
                if (idProjectTaskDocumentContent == value) return;

                idProjectTaskDocumentContent = value;
                OnPropertyChanged("IdProjectTaskDocumentContent");
            }
        }

        [ForeignKey("idprojecttaskdocumentcontent")]
        public virtual ProjectTaskDocumentContent ProjectTaskDocumentContent
        {
            get { return projectTaskDocumentContent; }
            set
            {
                if (projectTaskDocumentContent == value) return;

                projectTaskDocumentContent = value;
                OnPropertyChanged("BaseDocumentContent");
                OnPropertyChanged("ProjectTaskDocumentContent");
            }
        }
    }
}
