using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    /// <summary>
    /// Row of the projecttask table: a task of a meeting, owned by a committee, with documents and
    /// one status row per assigned person. Tasks created locally get negative ids until the server
    /// answers with its own id (WebServiceId); Changed marks rows still to be sent and Deleted is a
    /// soft delete that the synchronisation sends as "delete".
    /// The New* properties are not mapped: they hold the values being edited in the task editor,
    /// which copies them back only when the user saves (IDataErrorInfo validates them).
    /// </summary>
    [Table("projecttask")]
    public class ProjectTask : TwelveEntityBase, IDataErrorInfo
    {
        #region Attributes

        private int _id;

        private int? _webServiceId;

        private string _projectTaskGuid;

        private string _title;

        private string _description;

        private string _priority;

        private string _status;

        private DateTime? _startDate;

        private DateTime? _dueDate;

        private DateTime? _viewDate;

        private DateTime? _syncDate;

        private bool _changed;

        private bool _deleted;

        private int _idProjectTaskCategory;

        private ProjectTaskCategory _projectTaskCategory;

        private int _idProjectTaskCommitteeOwner;

        private Committee _projectTaskCommitteeOwner;

        private int _idProjectTaskCommitteeRelated;

        private Committee _projectTaskCommitteeRelated;

        private int _idProjectTaskInitiator;

        private Person _projectTaskInitiator;

        private int _idMeeting;

        private Meeting _meeting;

        private ICollection<ProjectTaskDocument> _projectTaskDocuments;

        private ICollection<ProjectTaskPersonStatus> _projectTaskPersonStatus;

        private string _newTitle;

        private string _newDescription;

        private string _newStatus;

        private DateTime? _newStartDate;

        private DateTime? _newDueDate;

        private int _newIdProjectTaskCategory;

        private Dictionary<int?, string> _newProjectTaskPersonStatus;

        #endregion

        #region Ctor

        /// <summary>
        /// Both collections start empty: the task editor adds documents and status rows to a task it
        /// has just created.
        /// </summary>
        public ProjectTask()
        {
            ProjectTaskDocuments = new HashSet<ProjectTaskDocument>();
            ProjectTaskPersonStatus = new HashSet<ProjectTaskPersonStatus>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The key is assigned by the caller, not by the database: the server's id for downloaded
        /// tasks, a negative id for tasks created locally.
        /// </summary>
        [Key, Column("idprojecttask"), DatabaseGenerated(DatabaseGeneratedOption.None)]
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

        /// <summary>
        /// Id of the task on the server; null until a locally created task has been sent.
        /// </summary>
        [Column("webserviceid")]
        public int? WebServiceId
        {
            get { return _webServiceId; }
            set
            {
                if (Nullable.Equals(_webServiceId, value))
                {
                    return;
                }
                _webServiceId = value;
                OnPropertyChanged("WebServiceId");
            }
        }

        [Column("projecttaskguid")]
        public string ProjectTaskGuid
        {
            get { return _projectTaskGuid; }
            set
            {
                if (string.Equals(_projectTaskGuid, value, StringComparison.Ordinal))
                {
                    return;
                }
                _projectTaskGuid = value;
                OnPropertyChanged("ProjectTaskGuid");
            }
        }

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

        [Column("description")]
        public string Description
        {
            get { return _description; }
            set
            {
                if (string.Equals(_description, value, StringComparison.Ordinal))
                {
                    return;
                }
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        [Column("priority")]
        public string Priority
        {
            get { return _priority; }
            set
            {
                if (string.Equals(_priority, value, StringComparison.Ordinal))
                {
                    return;
                }
                _priority = value;
                OnPropertyChanged("Priority");
            }
        }

        [Column("status")]
        public string Status
        {
            get { return _status; }
            set
            {
                if (string.Equals(_status, value, StringComparison.Ordinal))
                {
                    return;
                }
                _status = value;
                OnPropertyChanged("Status");
            }
        }

        [Column("startdate")]
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                if (Nullable.Equals(_startDate, value))
                {
                    return;
                }
                _startDate = value;
                OnPropertyChanged("StartDate");
            }
        }

        /// <summary>
        /// Due date; also the default sort key of the task lists, which sort by property name.
        /// </summary>
        [Column("duedate")]
        public DateTime? DueDate
        {
            get { return _dueDate; }
            set
            {
                if (Nullable.Equals(_dueDate, value))
                {
                    return;
                }
                _dueDate = value;
                OnPropertyChanged("DueDate");
            }
        }

        /// <summary>
        /// When the user last opened the task; null while it is unread.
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
        /// When the task was last received from the server; null for a task that has never been
        /// synchronised.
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
        /// Set when the task has local changes still to be sent; the synchronisation filters on it
        /// in a query.
        /// </summary>
        [Column("changed")]
        public bool Changed
        {
            get { return _changed; }
            set
            {
                if (_changed == value)
                {
                    return;
                }
                _changed = value;
                OnPropertyChanged("Changed");
            }
        }

        /// <summary>
        /// Soft delete: the row stays until the server has confirmed the deletion.
        /// </summary>
        [Column("deleted")]
        public bool Deleted
        {
            get { return _deleted; }
            set
            {
                if (_deleted == value)
                {
                    return;
                }
                _deleted = value;
                OnPropertyChanged("Deleted");
            }
        }

        #endregion

        #region Foreign keys

        [Column("idprojecttaskcategory")]
        public int IdProjectTaskCategory
        {
            get { return _idProjectTaskCategory; }
            set
            {
                if (_idProjectTaskCategory == value)
                {
                    return;
                }
                _idProjectTaskCategory = value;
                OnPropertyChanged("IdProjectTaskCategory");
            }
        }

        [ForeignKey("IdProjectTaskCategory")]
        public virtual ProjectTaskCategory ProjectTaskCategory
        {
            get { return _projectTaskCategory; }
            set
            {
                if (Equals(_projectTaskCategory, value))
                {
                    return;
                }
                _projectTaskCategory = value;
                // CategoryTitle reads through this navigation property.
                OnPropertyChanged("CategoryTitle");
                OnPropertyChanged("ProjectTaskCategory");
            }
        }

        [Column("idprojecttaskcommitteeowner")]
        public int IdProjectTaskCommitteeOwner
        {
            get { return _idProjectTaskCommitteeOwner; }
            set
            {
                if (_idProjectTaskCommitteeOwner == value)
                {
                    return;
                }
                _idProjectTaskCommitteeOwner = value;
                OnPropertyChanged("IdProjectTaskCommitteeOwner");
            }
        }

        /// <summary>
        /// The committee owning the task (its Committee.ProjectTasks).
        /// </summary>
        [ForeignKey("IdProjectTaskCommitteeOwner")]
        public virtual Committee ProjectTaskCommitteeOwner
        {
            get { return _projectTaskCommitteeOwner; }
            set
            {
                if (Equals(_projectTaskCommitteeOwner, value))
                {
                    return;
                }
                _projectTaskCommitteeOwner = value;
                OnPropertyChanged("ProjectTaskCommitteeOwner");
            }
        }

        [Column("idprojecttaskcommitteerelated")]
        public int IdProjectTaskCommitteeRelated
        {
            get { return _idProjectTaskCommitteeRelated; }
            set
            {
                if (_idProjectTaskCommitteeRelated == value)
                {
                    return;
                }
                _idProjectTaskCommitteeRelated = value;
                OnPropertyChanged("IdProjectTaskCommitteeRelated");
            }
        }

        [ForeignKey("IdProjectTaskCommitteeRelated")]
        public virtual Committee ProjectTaskCommitteeRelated
        {
            get { return _projectTaskCommitteeRelated; }
            set
            {
                if (Equals(_projectTaskCommitteeRelated, value))
                {
                    return;
                }
                _projectTaskCommitteeRelated = value;
                OnPropertyChanged("ProjectTaskCommitteeRelated");
            }
        }

        [Column("idprojecttaskinitiator")]
        public int IdProjectTaskInitiator
        {
            get { return _idProjectTaskInitiator; }
            set
            {
                if (_idProjectTaskInitiator == value)
                {
                    return;
                }
                _idProjectTaskInitiator = value;
                OnPropertyChanged("IdProjectTaskInitiator");
            }
        }

        [ForeignKey("IdProjectTaskInitiator")]
        public virtual Person ProjectTaskInitiator
        {
            get { return _projectTaskInitiator; }
            set
            {
                if (Equals(_projectTaskInitiator, value))
                {
                    return;
                }
                _projectTaskInitiator = value;
                OnPropertyChanged("ProjectTaskInitiator");
            }
        }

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

        [ForeignKey("IdMeeting")]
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
                OnPropertyChanged("Meeting");
            }
        }

        /// <summary>
        /// Documents of the task, including soft-deleted ones (Deleted set).
        /// </summary>
        public virtual ICollection<ProjectTaskDocument> ProjectTaskDocuments
        {
            get { return _projectTaskDocuments; }
            set
            {
                if (Equals(_projectTaskDocuments, value))
                {
                    return;
                }
                _projectTaskDocuments = value;
                OnPropertyChanged("ProjectTaskDocuments");
            }
        }

        /// <summary>
        /// One status row per assigned person, including soft-deleted ones (Deleted set).
        /// </summary>
        public virtual ICollection<ProjectTaskPersonStatus> ProjectTaskPersonStatus
        {
            get { return _projectTaskPersonStatus; }
            set
            {
                if (Equals(_projectTaskPersonStatus, value))
                {
                    return;
                }
                _projectTaskPersonStatus = value;
                OnPropertyChanged("ProjectTaskPersonStatus");
            }
        }

        #endregion

        #region Computed properties

        /// <summary>
        /// Title of the category; a sort key of the task list. Null while the category is not
        /// loaded.
        /// </summary>
        [NotMapped]
        public string CategoryTitle
        {
            get { return ProjectTaskCategory == null ? null : ProjectTaskCategory.Title; }
        }

        #endregion

        #region Edit values (not mapped)

        [NotMapped]
        public string NewTitle
        {
            get { return _newTitle; }
            set
            {
                if (string.Equals(_newTitle, value, StringComparison.Ordinal))
                {
                    return;
                }
                _newTitle = value;
                OnPropertyChanged("NewTitle");
            }
        }

        [NotMapped]
        public string NewDescription
        {
            get { return _newDescription; }
            set
            {
                if (string.Equals(_newDescription, value, StringComparison.Ordinal))
                {
                    return;
                }
                _newDescription = value;
                OnPropertyChanged("NewDescription");
            }
        }

        [NotMapped]
        public string NewStatus
        {
            get { return _newStatus; }
            set
            {
                if (string.Equals(_newStatus, value, StringComparison.Ordinal))
                {
                    return;
                }
                _newStatus = value;
                OnPropertyChanged("NewStatus");
            }
        }

        /// <summary>
        /// Changing a date also re-announces the other one, because their validation compares
        /// the two.
        /// </summary>
        [NotMapped]
        public DateTime? NewStartDate
        {
            get { return _newStartDate; }
            set
            {
                if (Nullable.Equals(_newStartDate, value))
                {
                    return;
                }
                _newStartDate = value;
                OnPropertyChanged("NewStartDate");
                OnPropertyChanged("NewDueDate");
            }
        }

        [NotMapped]
        public DateTime? NewDueDate
        {
            get { return _newDueDate; }
            set
            {
                if (Nullable.Equals(_newDueDate, value))
                {
                    return;
                }
                _newDueDate = value;
                OnPropertyChanged("NewDueDate");
                OnPropertyChanged("NewStartDate");
            }
        }

        [NotMapped]
        public int NewIdProjectTaskCategory
        {
            get { return _newIdProjectTaskCategory; }
            set
            {
                if (_newIdProjectTaskCategory == value)
                {
                    return;
                }
                _newIdProjectTaskCategory = value;
                OnPropertyChanged("NewIdProjectTaskCategory");
            }
        }

        /// <summary>
        /// Persons assigned in the editor: person id to full name. The editor compares the keys
        /// with the non-deleted status rows when saving.
        /// </summary>
        [NotMapped]
        public Dictionary<int?, string> NewProjectTaskPersonStatus
        {
            get { return _newProjectTaskPersonStatus; }
            set
            {
                if (Equals(_newProjectTaskPersonStatus, value))
                {
                    return;
                }
                _newProjectTaskPersonStatus = value;
                OnPropertyChanged("NewProjectTaskPersonStatus");
            }
        }

        #endregion

        #region IDataErrorInfo

        /// <summary>
        /// No error for the object as a whole; the editor checks the single fields.
        /// </summary>
        [NotMapped]
        public string Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Validation of the edit values bound with ValidatesOnDataErrors: a title and a status are
        /// required, and the due date may not lie before the start date. Null means valid.
        /// </summary>
        [NotMapped]
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "NewTitle":
                        return string.IsNullOrWhiteSpace(NewTitle) ? "A title is required." : null;
                    case "NewStatus":
                        return string.IsNullOrWhiteSpace(NewStatus) ? "A status is required." : null;
                    case "NewStartDate":
                    case "NewDueDate":
                        return NewStartDate.HasValue && NewDueDate.HasValue && NewDueDate.Value.Date < NewStartDate.Value.Date
                            ? "The due date must not be before the start date."
                            : null;
                    default:
                        return null;
                }
            }
        }

        #endregion
    }
}
